using System;
using SQLite;

/// <summary>
/// Kept in PlayerData.stageList under its ID as a string.
/// </summary>
[Serializable]
public class Stage
{
    [PrimaryKey]
    public int ID { get; set; }//关卡大类ID
    public int Open { get; set; }//章节是否开启（0未开启 1开启）
    public int Stars { get; set; }//章节获得的星星数目
    public int Socre { get; set; }//章节总分数
    public int MaxLevelID { get; set; }//记录进入过的最大关卡
}
