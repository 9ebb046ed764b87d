/// <summary>
/// Request with rid, acc and psw string fields and no id constant.
/// </summary>
public class LoginRequestPacket : BaseRequestPacket
{
	public string rid;
	public string acc;
	public string psw;

	public LoginRequestPacket () : base ()
	{
	}
}
