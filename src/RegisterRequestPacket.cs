/// <summary>
/// Request holding acc and psw strings as fields, with no id constant.
/// </summary>
public class RegisterRequestPacket : BaseRequestPacket
{
	public string acc;
	public string psw;

	public RegisterRequestPacket () : base ()
	{
	}
}
