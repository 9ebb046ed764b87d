/// <summary>
/// Request with id 11 whose Data carries one rid string, set through its constructor.
/// </summary>
public class CreatePlayerRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 11;

	public CreatePlayerRequestPacket () : base ()
	{
	}

	public class Data
	{
		public string rid;

		public Data (string mrid)
		{
			this.rid = mrid;
		}
	}
}
