/*
 * Response packet for opcode 12 that LitJson fills with the player's account state: currency
 * amounts, star counts, items keyed by string, sign-in entries and several timers. The nested
 * signItems, N_stars and N_item classes give the shapes of the nested JSON objects, and every
 * field name must match its JSON key, since JsonMapper maps public fields by name.
 */
using LitJson;

using System.Collections.Generic;

public class EnterGameResponsePacket : BaseServerPacket
{
    const int opCode = 12;

    public string rid;
    public string acc;
    public string name;
    public int gold;
    public int jewel;
    public int power;
    public N_stars stars;
    public Dictionary<string, N_item> items;
    public int day_pve_time;
    public int drop_reset_time;
    public long restore_power_time;
    public int isEndGuide;
    public int isCheat;

    public Dictionary<string, signItems> sign;

    public class signItems {
        public int isSign;
        public int isLose;
        public int isCanSign;
        public int isCanLose;
    }

    public class N_stars
    {
        public int oneStar;
        public int twoStar;
        public int threeStar;
    }

    public class N_item
    {
        public string rid;
        public string iid;
        public int num;
    }

    public EnterGameResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<EnterGameResponsePacket>(json.ToJson());
    }

}
