using System;
using SQLite;
/// <summary>
/// Kept in PlayerData.levelList under its ID as a string.
/// </summary>
[Serializable]
public class Level
{
    [PrimaryKey]
    public int ID { get; set; }//关卡ID
    public int Open { get; set; }//是否开启（0未开启 1开启）
    public int Stars { get; set; }//获得星级
    public int Time { get; set; }//花费时间
    public int Sorce { get; set; }//分数
    public string FirstStar { get; set; }//每颗星的条件是否完成（例：10000代表第一颗星已完成 00100代表第三颗星已经完成）
}
