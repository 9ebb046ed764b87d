/// <summary>
/// Response packet with opcode 11 and no payload fields; GetStaticID gives the opcode by type name,
/// and CreateMe rebuilds this type by turning the JsonData back into text and mapping it.
/// </summary>
public class CreatePlayerResponsePacket : BaseServerPacket
{
    const int opCode = 11;
    public CreatePlayerResponsePacket() { }

    public override int GetOpcode()
    {
        return opCode;
    }

    public new static int GetStaticID() {
        return opCode;
    }

    public static new CreatePlayerResponsePacket CreateMe(LitJson.JsonData json) {
        return LitJson.JsonMapper.ToObject<CreatePlayerResponsePacket>(json.ToJson());
    }

}
