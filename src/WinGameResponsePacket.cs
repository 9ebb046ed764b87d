/*
 * Response packet for opcode 21 carrying item drops and a level dictionary of strings. Because
 * level is initialised, it stays an empty dictionary rather than null when the JSON has no level
 * key.
 */
using LitJson;

using System.Collections.Generic;

public class WinGameResponsePacket : BaseServerPacket
{
    public const int opCode = 21;

    /// <summary>
    /// 掉落的道具
    /// </summary>
    public N_drop[] drops;

    /// <summary>
    /// 闯关的信息
    /// </summary>
    public Dictionary<string, string> level = new Dictionary<string, string>();

    public class N_drop {
        public string iid;
        public int num;
    }

    public WinGameResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<WinGameResponsePacket>(json.ToJson());
    }

}
