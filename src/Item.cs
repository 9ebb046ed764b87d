/// <summary>
/// One bag entry, as ItemUtils parses it from PlayerPrefs.
/// </summary>
public class Item
{
    public int ID;
    public string Name;
    public string Icon;
    public int Count;
    public bool IsFight;
    public int Type;
    public bool IsUse;
    public string Illustrate;
}

/// <summary>
/// Item kinds: an item id divided by 1000000 gives its kind.
/// </summary>
public class ItemConstant
{
    public const int ItemMoneny = 10;        //货币 10xxxxxx
    public const int HighPromptKeyword = 13; //高级道具碎片 13xxxxxx
    public const int DropItemKeyword = 14;   //游戏掉落道具 14xxxxxx
}
