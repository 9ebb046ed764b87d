/*
 * Response packet for opcode 20 with one int, isBat, the same field DailyResponsePacket carries;
 * LitJson sets it from the JSON key isBat.
 */
using LitJson;


public class StartGameResponsePacket : BaseServerPacket
{
    public const int opCode = 20;
    public int isBat;
    public StartGameResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<StartGameResponsePacket>(json.ToJson());
    }

}
