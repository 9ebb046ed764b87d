/*
 * Row for one stage from the StageTemplateData table; the Table attribute maps it to the SQLite
 * table of that name.
 */
using SQLite;

[Table("StageTemplateData")]
public class StageTemplateData
{
    public int ID { get; set; }//关卡唯一ID
    public string StageName { get; set; }//关卡名称
    public int Stars { get; set; }//获得星级（暂时不用）
    public int Rank { get; set; }//难度（暂时不用）
    public string IsOpen { get; set; }//关卡是否开启
    public int DefaultLevelID { get; set; }//默认关卡ID
    public int Limit { get; set; }//解锁条件
}
