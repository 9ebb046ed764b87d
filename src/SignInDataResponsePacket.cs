/*
 * Response packet for opcode 54 whose list field is a string-to-string dictionary, mapped by
 * LitJson from the JSON object under the key list.
 */
using LitJson;

using System.Collections.Generic;

public class SignInDataResponsePacket : BaseServerPacket
{
    const int opCode = 54;

    public Dictionary<string, string> list;
    public SignInDataResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new BaseServerPacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<SignInDataResponsePacket>(json.ToJson());
    }

}
