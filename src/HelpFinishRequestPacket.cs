/// <summary>
/// Request with id 40; its Data stores the constructor's mstep argument in isEndGuide.
/// </summary>
public class HelpFinishRequestPacket : BaseRequestPacket
{
	public new Data data;
	public const int id = 40;

	public HelpFinishRequestPacket () : base ()
	{
	}

	public class Data
	{
		public int isEndGuide;

		public Data (int mstep)
		{
			this.isEndGuide = mstep;
		}
	}
}
