/// <summary>
/// Request with id 54; data starts as an empty, fieldless Data instance.
/// </summary>
public class SignInDataRequestPacket : BaseRequestPacket
{
	public new Data data = new Data();
	public const int id = 54;

	public SignInDataRequestPacket () : base ()
	{
	}

	public class Data
	{

		public Data ()
		{
		}


	}
}
