/*
 * Response packet for opcode 22 carrying one int, isBat, set by LitJson from the JSON key of the
 * same name; CreateMe returns it typed as the base packet.
 */
using LitJson;


public class DailyResponsePacket : BaseServerPacket
{
    public const int opCode = 22;
    public int isBat;
    public DailyResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<DailyResponsePacket>(json.ToJson());
    }

}
