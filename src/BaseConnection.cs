/*
 * Declares the callback delegate types and abstract request methods that a concrete connection
 * component implements: it sends a request packet over HTTP or a socket and reports either a
 * server packet or an error id.
 */
using UnityEngine;


public abstract class BaseConnection : MonoBehaviour {

    public delegate void CompleteFunction(BaseServerPacket  packet);
    public delegate void ErrorFunction(int errorID);
    public class ActionID
    {
        public const int CGAME_WINGAME = 21;
    }
    public abstract void GetHttpRequest(int requestId, BaseRequestPacket a_params, BaseConnection.CompleteFunction completFunc, BaseConnection.ErrorFunction errorFunc);
    /// <summary>
    /// Socket requests come in two overloads: one takes a request packet and an iswait flag, the
    /// other a raw parameter string.
    /// </summary>
    public abstract void GetSocketRequest(int requestId, BaseRequestPacket a_params, bool iswait, BaseConnection.CompleteFunction comletFunc, BaseConnection.ErrorFunction errorFunc);
    public abstract void GetSocketRequest(int requestId, string a_paramstr, BaseConnection.CompleteFunction comletFunc, BaseConnection.ErrorFunction errorFunc);
}
