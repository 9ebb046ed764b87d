/// <summary>
/// Request with id 20; its Data stores the constructor's mlid argument in id.
/// </summary>
public class StartGameRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 20;

	public StartGameRequestPacket () : base ()
	{
	}

	public class Data
	{
		public string id;

		public Data (string mlid)
		{
			this.id = mlid;
		}
	}
}
