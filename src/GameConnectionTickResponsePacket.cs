/*
 * Empty response packet for opcode 10000, the reply to the tick TickController sends every five
 * seconds; its arrival resets the disconnect timer there.
 */
using LitJson;


public class GameConnectionTickResponsePacket : BaseServerPacket
{
    public const int opCode = 10000;
    public GameConnectionTickResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<GameConnectionTickResponsePacket>(json.ToJson());
    }

}
