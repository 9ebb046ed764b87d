/// <summary>
/// Request with id 32; its Data holds one sid string from the constructor.
/// </summary>
public class OpenStageRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 32;

	public OpenStageRequestPacket () : base ()
	{
	}

	public class Data
	{
		public string sid;

		public Data (string mid)
		{
			this.sid = mid;
		}
	}
}
