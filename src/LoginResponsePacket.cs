/*
 * Response packet whose opcode is HttpMethodId.CLIENT_LOGIN, carrying a hostname, port and rid;
 * NetworkSetting pairs that id with the /login/enter_game route.
 */
using LitJson;


public class LoginResponsePacket : BaseServerPacket
{
    private const int opCode = (int)HttpMethodId.CLIENT_LOGIN;

    public string hostname;
    public int port;
    public string rid;

    public LoginResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<LoginResponsePacket>(json.ToJson());
    }

}
