/*
 * Base for server response packets: each subclass reports its opcode through GetOpcode, and the
 * static helpers convert between objects and JSON text with LitJson's JsonMapper.
 */
using LitJson;
using UnityEngine;

public abstract class BaseServerPacket
{
    public abstract int GetOpcode();

    protected BaseServerPacket() { }
    public static string ToJson<T>(T a_params)
    {
        return JsonMapper.ToJson(a_params);
    }
    public static T CreateObject<T>(string str)
    {
        return JsonMapper.ToObject<T>(str);
    }
    public static int GetStaticID()
    {
        return 0;
    }
    public static BaseServerPacket CreateMe(LitJson.JsonData json)
    {
        return JsonMapper.ToObject<BaseServerPacket>(json.ToJson());
    }
}
