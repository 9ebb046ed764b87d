/*
 * Request with id 21 for a finished game: id, result, star, time and score from the constructor,
 * plus a list of Citem iid and num pairs.
 */
using System.Collections.Generic;

public class WinGameRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 21;

	public WinGameRequestPacket () : base ()
	{
	}

	public class Data
	{

		public string id;

		public int result;

		public int star;

		public int time;

		public int score;

		public List<Citem> list;

		public Data (string mid, int mres, int mstar, int mtime, int mscore)
		{
			this.id = mid;
			this.result = mres;
			this.star = mstar;
			this.time = mtime;
			this.score = mscore;

			// Starts empty, so callers can add Citem entries straight after construction.
			this.list = new List<WinGameRequestPacket.Citem> ();
		}
	}

	public class Citem
	{
		public int iid;

		public int num;

		public Citem (int miid, int mnum)
		{
			this.iid = miid;
			this.num = mnum;
		}
		
	}
}
