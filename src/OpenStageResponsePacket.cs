/*
 * Response packet for opcode 32 whose level field is a string-to-string dictionary, filled by
 * LitJson from the JSON object under the key level.
 */
using LitJson;

using System.Collections.Generic;

public class OpenStageResponsePacket : BaseServerPacket
{
    public const int opCode = 32;

    public Dictionary<string, string> level;


    public OpenStageResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<OpenStageResponsePacket>(json.ToJson());
    }

}
