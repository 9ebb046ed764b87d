/*
 * Response packet keyed by HttpMethodId.CLIENT_REGISTER carrying the new rid; NetworkSetting maps
 * the /login/register route to this opcode through GetStaticID.
 */
using LitJson;


public class RegisterResponsePacket : BaseServerPacket
{
    private const int opCode = (int)HttpMethodId.CLIENT_REGISTER;

    public string rid;

    public RegisterResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<RegisterResponsePacket>(json.ToJson());
    }

}
