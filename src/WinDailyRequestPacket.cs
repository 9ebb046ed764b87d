/// <summary>
/// Request with id 23 whose Data records an id string plus result, star, time and score integers,
/// assigned in that order from the constructor arguments.
/// </summary>
public class WinDailyRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 23;

	public WinDailyRequestPacket () : base ()
	{
	}

	public class Data
	{

		public string id;

		public int result;

		public int star;

		public int time;

		public int score;

		public Data (string mid, int mres, int mstar, int mtime, int mscore)
		{
			this.id = mid;
			this.result = mres;
			this.star = mstar;
			this.time = mtime;
			this.score = mscore;
		}
	}
}
