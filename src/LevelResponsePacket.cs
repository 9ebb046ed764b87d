using LitJson;

using System.Collections.Generic;

/// <summary>
/// Response packet for opcode 31 whose list holds one N_level per level: id, type, time, star
/// count, score and three reward flags, each mapped by LitJson from its matching JSON key.
/// </summary>
public class LevelResponsePacket : BaseServerPacket
{
    public const int opCode = 31;

    public class N_level
    {
        public string id;
        public int type;
        public int time;
        public int star;
        public int score;
        public int isRewGet1;
        public int isRewGet2;
        public int isRewGet3;
    }

    /// <summary>
    /// Stays null when the JSON has no list key, since the field has no initializer.
    /// </summary>
    public List<N_level> list;

    public LevelResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<LevelResponsePacket>(json.ToJson());
    }



    public Dictionary<string, Level> getList(System.Collections.IDictionary idic) {
        return new Dictionary<string, Level>();
    }

}
