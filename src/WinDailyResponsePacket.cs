/// <summary>
/// Response packet for opcode 23 with drops, an array of item id strings and integer counts, and an
/// int time; its N_drop has the same shape as RewardResponsePacket's but is a separate nested type.
/// </summary>
public class WinDailyResponsePacket : BaseServerPacket
{
    public const int opCode = 23;

    public class N_drop {
        public string iid;
        public int num;
    }
    public N_drop[] drops;
    public int time;
    public WinDailyResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<WinDailyResponsePacket>(json.ToJson());
    }

}
