/// <summary>
/// Request with id 31; its Data pairs an sid string with a type string, both from the constructor.
/// </summary>
public class LevelRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 31;

	public LevelRequestPacket () : base ()
	{
	}

	public class Data
	{
		public string sid;
		public string type;

		public Data (string msid, string mtype)
		{
			this.sid = msid;
			this.type = mtype;
		}
	}
}
