/*
 * Response packet for opcode 46, read by PLayerInfo.getReward: drop lists item ids as strings with
 * integer counts, and resetTime becomes the next reward countdown in milliseconds.
 */
using LitJson;


public class RewardResponsePacket : BaseServerPacket
{
    public const int opCode = 46;
    public int resetTime;
    public N_drop[] drop;

    public class N_drop {
        public string iid;
        public int num;
    }

    public RewardResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<RewardResponsePacket>(json.ToJson());
    }

}
