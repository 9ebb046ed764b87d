/*
 * Response packet for opcode 40 whose single int, isEndGuide, is set from the JSON key of the same
 * name; EnterGameResponsePacket carries the same field.
 */
using LitJson;


public class HelpFinishResponsePacket : BaseServerPacket
{
    public const int opCode = 40;
    public int isEndGuide;
    public HelpFinishResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<HelpFinishResponsePacket>(json.ToJson());
    }

}
