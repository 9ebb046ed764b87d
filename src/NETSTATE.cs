/// <summary>
/// 网络状态: offline until LoadWaiting finds a reachable network.
/// </summary>
public enum NETSTATE
{
    offline,
    WIFI,
    CARRIERDATA,
    NOTINTERNET,
}
