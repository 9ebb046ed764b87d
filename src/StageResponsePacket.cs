/*
 * Response packet for opcode 30 carrying sid, a string array LitJson fills from the JSON array
 * under the same key.
 */
using LitJson;


public class StageResponsePacket : BaseServerPacket
{
    public const int opCode = 30;

    public string[] sid;

    public StageResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<StageResponsePacket>(json.ToJson());
    }

}
