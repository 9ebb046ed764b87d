using SQLite;

/// <summary>
/// 可以序列化的玩家类，数据同步用
/// </summary>
public class Player
{
    /// <summary>
    /// ID is replaced with the device identifier when the save is first created.
    /// </summary>
    [PrimaryKey]
    public string ID { get; set; }//用户ID
    public int Energy { get; set; }//用户能量
    public int Gold { get; set; }//用户金币
    public int Diamond { get; set; }//用户钻石
    /// <summary>
    /// Stars and MaxStageID are held as strings, unlike the int counters.
    /// </summary>
    public string Stars { get; set; }//用户星星
    public string MaxStageID { get; set; }//用户最大关卡
    public int HelpStep { get; set; }//引导步骤
    public long FullTime { get; set; }//恢复倒计时
}
