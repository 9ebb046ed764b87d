/*
 * Response packet for opcode 55 listing reward drops in rew; unlike the other drop classes here,
 * each N_drop keeps num as a string rather than an int.
 */
using LitJson;


public class SignInResponsePacket : BaseServerPacket
{
    const int opCode = 55;

	public N_drop[] rew;
	public class N_drop {
		public string iid;
		public string num;
	}

    public SignInResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<SignInResponsePacket>(json.ToJson());
    }

}
