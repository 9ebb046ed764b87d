/// <summary>
/// Request with id 46 whose Data type has no fields at all.
/// </summary>
public class RewardRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 46;

	public RewardRequestPacket () : base ()
	{
	}

	public class Data
	{
		public Data ()
		{
		}
	}
}
