/// <summary>
/// Abstract, memberless base that each request packet class here extends.
/// </summary>
public abstract class BaseRequestPacket
{
	protected BaseRequestPacket ()
	{
	}
}
