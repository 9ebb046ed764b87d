/*
 * Abstract scene component that stores itself in a static field when Unity awakes it, and declares
 * the HTTP and socket request entry points that subclasses implement; callers reach it through
 * GetInstance.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseController : MonoBehaviour
{
    protected GameConnection iConnection = null;
    protected GameConnection iGameConnection = null;
    protected static BaseController Single = null;
    

    /// <summary>
    /// Each Awake overwrites Single, so with several controllers the last one awakened wins; before
    /// any Awake, GetInstance returns null.
    /// </summary>
    void Awake()
    {
        Single = this;
    }

    public static BaseController GetInstance()
    {
        return Single;
    }

    public abstract void SetWebConnection(string url = "");
    public abstract void GetHttpConnection(int requestId, BaseRequestPacket a_params, BaseConnection.CompleteFunction rCompletFunc, BaseConnection.ErrorFunction rErrorFunc = null);
    /// <summary>
    /// Returns an IEnumerator, so it can be run as a Unity coroutine across frames.
    /// </summary>
    public abstract IEnumerator SetWebSocketConnecction(string ip, int port);
    public abstract void GetSocketConnection(int requestId, BaseRequestPacket a_params, bool iswait = true, BaseConnection.CompleteFunction rCompletFunc = null, BaseConnection.ErrorFunction rErrorFunc = null);
    public abstract void GetSocketConnection(int requestId, string a_paramstr, BaseConnection.CompleteFunction rCompletFunc, BaseConnection.ErrorFunction rErrorFunc = null);
}
