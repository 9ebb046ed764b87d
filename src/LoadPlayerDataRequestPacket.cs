/// <summary>
/// Request with id 10 whose Data carries one rid string, set by its constructor.
/// </summary>
public class LoadPlayerDataRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 10;

	public LoadPlayerDataRequestPacket () : base ()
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
