/// <summary>
/// Request with id 10000 whose Data type has no fields at all.
/// </summary>
public class GameConnectionTickRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 10000;

	public GameConnectionTickRequestPacket () : base ()
	{
	}

	public class Data
	{
		public Data ()
		{
		}
	}
}
