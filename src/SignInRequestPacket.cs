/// <summary>
/// Request with id 55; data starts as an empty, fieldless Data instance.
/// </summary>
public class SignInRequestPacket : BaseRequestPacket
{
	public new Data data = new Data();
	public const int id = 55;

	public SignInRequestPacket () : base ()
	{
	}

	public class Data
	{

		public Data ()
		{
		}


	}
}
