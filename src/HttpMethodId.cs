/// <summary>
/// Request ids of the HTTP calls: each is the index of its entry in NetworkSetting.URL_METHODS.
/// </summary>
public enum HttpMethodId
{
    CLIENT_REGISTER = 0,
    CLIENT_LOGIN = 1,
    CLIENT_VISITOR = 2,
    CLIENT_UPDATE = 3,
}
