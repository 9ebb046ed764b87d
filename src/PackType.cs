/// <summary>
/// Socket request ids named by their callers.
/// </summary>
public class PackType
{
    public const int SIGNIN_REQUEST = 55;
}
