using UnityEngine;

/// <summary>
/// 数据模板类转载，每个数据模板类都有相应的模板类
/// </summary>
public class LevelTemplateData:MonoBehaviour
{
    /// <summary>
    /// ID is the key in LevelTemplateDataArray and must be unique, because Dictionary.Add throws on
    /// a duplicate key. StageID links this level to a StageTemplateData row.
    /// </summary>
    public int ID { get; set; }//关卡唯一ID 
    public int StageID { get; set; }//章节ID
    public string LevelName { get; set; }//关卡名称
    public string JsonName { get; set; }//json文件名称
    public string IsLock { get; set; }//是否加锁（如果是加锁可以查看关卡信息，不能进入挑战）
    public int BestTime { get; set; }//最佳时间
    public int BasicSocre { get; set; }//基础分数
    public int Stars { get; set; }//获得星级
    public int Rank { get; set; }//难度等级
    public int Energy { get; set; }//体力消耗
    public string GoldID { get; set; }//金币类型
    public string WinGold { get; set; }//过关奖励金币
    public string BasicGold { get; set; }//基础金币
    public string Debris{get;set;}//碎片Id
    public string Debris_Num{get;set;}//碎片数量
    public string Drops { get; set; }//掉落道具ID
    public string Drops_Num { get; set; }//掉落道具数量
    public string JsonPath { get; set; }//json文件路径
    public int AllTime { get; set; }//通关时间
    public int OneStarTime { get; set; }//一星级时间

    public int TwoStarTime { get; set; }//二星级时间
    public int ThreeStarTime { get; set; }//三星级时间
    public int Link { get; set; }//障碍物
    public int Angle { get; set; }//角度
    public int Distance { get; set; }//手机摇动速度
    public int UserEnergy { get; set; }//能源消耗
    public int WinType { get; set; }//过关方式
    public string WinCondition { get; set; }//过关条件
    public string ColorType { get; set; }//图形颜色
    public string ColorWeight { get; set; }//图形颜色权重
    public string UseItem { get; set; }//道具
    public string LevelType { get; set; }//关卡类型
}
