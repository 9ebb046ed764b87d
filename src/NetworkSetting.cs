/// <summary>
/// Holds static connection settings: a server base URL, a server id that starts at -1, an empty
/// session id, and the URL_METHODS table. Each UrlMethod pairs a route path and method name with an
/// HttpMethodId value and the opcode of its response packet, read from that packet's static
/// GetStaticID. The three-argument constructor leaves url null.
/// </summary>
public class NetworkSetting
{
    public static string mServerUrl = "http://203.0.113.10:3000";
    public static int mServerId = -1;
    public static string mSessionId = string.Empty;

    public class UrlMethod
    {
        public string url;
        public string method;
        public int id;
        public int opCode;

        public UrlMethod(string murl, string mmethod, int mid, int mopCode)
        {
            url = murl;
            method = mmethod;
            id = mid;
            opCode = mopCode;
        }

        public UrlMethod(string mmethod, int mid, int mopCode)
        {
            method = mmethod;
            id = mid;
            opCode = mopCode;
        }
    }

	public static readonly UrlMethod[] URL_METHODS = new UrlMethod[]{
        new UrlMethod("/login/register", "register", (int)HttpMethodId.CLIENT_REGISTER, RegisterResponsePacket.GetStaticID()),
        new UrlMethod("/login/enter_game", "enter_game", (int)HttpMethodId.CLIENT_LOGIN, LoginResponsePacket.GetStaticID()),
        new UrlMethod("/login/visitor", "visitor", (int)HttpMethodId.CLIENT_VISITOR, VisitorResponsePacket.GetStaticID()),
        new UrlMethod("/update/apk","update",(int)HttpMethodId.CLIENT_UPDATE,ProtocolResponsePacket.GetStaticID())
	};
}
