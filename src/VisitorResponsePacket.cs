/*
 * Response packet keyed by HttpMethodId.CLIENT_VISITOR, the reply to the /login/visitor route in
 * NetworkSetting, carrying a role id, server address, port and server id, each set by LitJson from
 * its matching JSON key.
 */
using LitJson;


public class VisitorResponsePacket : BaseServerPacket {

    public const int opCode = (int)HttpMethodId.CLIENT_VISITOR;
    /// <summary>
    /// 生成的角色ID
    /// </summary>
    public string rid;
    /// <summary>
    /// server端服务器地址
    /// </summary>
    public string hostname;
    /// <summary>
    /// server端服务器传输端口
    /// </summary>
    public int port;
    /// <summary>
    /// 游戏中ServerId
    /// </summary>
    public int serverId;
    public VisitorResponsePacket() { }

    public override int GetOpcode() {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<VisitorResponsePacket>(json.ToJson());
    }

}
