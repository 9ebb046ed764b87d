/*
 * Response packet for opcode 10 carrying only rid, copied by LitJson from the JSON key rid;
 * CreateMe rebuilds it from JsonData through its text form.
 */
using LitJson;


public class LoadPlayerDataResponsePacket : BaseServerPacket
{
    const int opCode = 10;

    public string rid;

    public LoadPlayerDataResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<LoadPlayerDataResponsePacket>(json.ToJson());
    }

}
