/*
 * Defines the request sent for the client update check and the packet its reply is mapped into.
 * The reply's field names must match the JSON keys.
 */
using UnityEngine;

using LitJson;

public class RequestProtocol : BaseRequestPacket
{
    public int terraceID;
    public string channelId = string.Empty;
    public string appVersion = string.Empty;

    public RequestProtocol(string cId, string version, int terraceid)
    {
        channelId = cId;
        appVersion = version;
        terraceID = terraceid;
    }
}

public class ProtocolResponsePacket : BaseServerPacket
{

    public const int opCode = 3;

    public class Notice
    {
        public int type;
        public string title;
        public string from;
        public string to;
        public string content;
    }

    public string url;
    public int size;
    public string version;
    public Notice notice;

    public ProtocolResponsePacket()
    {
    }

    public override int GetOpcode()
    {
        return opCode;
    }

    /// <summary>
    /// The `new` keyword hides the base class's static method, so the reply's id is found through
    /// this type.
    /// </summary>
    public static new int GetStaticID()
    {
        return opCode;
    }

    public static BaseServerPacket CreateMe(JsonData json)
    {
        // Serializes the JsonData back to text so LitJson can map it onto the fields by name.
        return JsonMapper.ToObject<ProtocolResponsePacket>(json.ToJson());
    }

}
