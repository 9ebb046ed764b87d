/// <summary>
/// Plain data holder pairing an integer ID with a count.
/// </summary>
public class Prompt1
{
    public int ID;
    public int count;

}
