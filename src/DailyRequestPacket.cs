/// <summary>
/// Request with id 22; its Data holds a single id string taken from the constructor.
/// </summary>
public class DailyRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 22;

	public DailyRequestPacket () : base ()
	{
	}

	public class Data
	{
		public string id;

		public Data (string mid)
		{
			this.id = mid;
		}
	}
}
