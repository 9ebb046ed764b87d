/// <summary>
/// Request with id 30 whose Data carries a single type string from the constructor.
/// </summary>
public class StageRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 30;

	public StageRequestPacket () : base ()
	{
	}

	public class Data
	{
		public string type;

		public Data (string mtype)
		{
			this.type = mtype;
		}
	}
}
