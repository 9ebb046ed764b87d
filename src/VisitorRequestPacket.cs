/// <summary>
/// Request with one rid string field and no id constant or Data.
/// </summary>
public class VisitorRequestPacket : BaseRequestPacket
{
	public string rid;

	public VisitorRequestPacket () : base ()
	{
	}
}
