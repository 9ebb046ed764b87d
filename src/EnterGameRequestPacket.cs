/*
 * Request with id 12 whose data holds an isEndGuide integer, a list of N_cost iid and num pairs,
 * and stages. stages is a two-level string map ending in lists of N_llevel records, each with
 * time, star, score and its own N_rew list. Data.GetSingle parses JSON text into a Data with
 * LitJson's JsonMapper.
 */
using System.Collections.Generic;
using LitJson;

public class EnterGameRequestPacket : BaseRequestPacket
{
	public new Data data = new Data ();
	public const int id = 12;

	private static EnterGameRequestPacket nldata;

	public EnterGameRequestPacket () : base ()
	{
	}

	/// <summary>
	/// Created on the first call; later calls return that same instance, so its data is shared.
	/// </summary>
	public static EnterGameRequestPacket GetInstance ()
	{
		if (nldata == null) {
			nldata = new EnterGameRequestPacket ();
		}
		return nldata;
	}

	public class Data
	{
		public int isEndGuide;
		public List<N_cost> cost = new List<N_cost> ();

		public Dictionary<string, Dictionary<string, List<N_llevel>>> stages = new Dictionary<string, Dictionary<string, List<N_llevel>>> ();

		public Data ()
		{
			
		}

		public static void GetSingle (string str)
		{
			EnterGameRequestPacket.Data data1 = JsonMapper.ToObject<EnterGameRequestPacket.Data> (str);
		}
	}
}

public class N_cost
{
	public string iid;
	public int num;

	public N_cost (string miid, int mnum)
	{
		this.iid = miid;
		this.num = mnum;
	}
}

public class N_llevel
{
	public int time;
	public int star;
	public int score;
	public List<N_rew> rew = new List<N_rew> ();

	public N_llevel (int mtime, int mstar, int mscore)
	{
		this.time = mtime;
		this.star = mstar;
		this.score = mscore;
	}
}

public class N_rew
{
	public string iid;
	public int num;

	public N_rew (string miid, int mnum)
	{
		this.iid = miid;
		this.num = mnum;
	}
}
