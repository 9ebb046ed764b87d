/// <summary>
/// Row shape for one entry of the DailyTemplateData table; ParseFile creates it by class name and
/// AddToDictionary files it in DailyTemplateDataArray under its first column's value. AwardID,
/// AwardNum, WinCondition, ColorType, ColorWeight and UseItem are strings, so they are read as UTF
/// text.
/// </summary>
public class DailyTemplateData
{
    public int ID { get; set; }
    public string LevelName { get; set; }
    public string JsonName { get; set; }
    public int Rank { get; set; }
    public int Weight { get; set; }
    public string AwardID { get; set; }
    public string AwardNum { get; set; }
    public string JsonPath { get; set; }
    public int AllTime { get; set; }
    public int OneStarTime { get; set; }
    public int TwoStarTime { get; set; }
    public int ThreeStarTime { get; set; }
    public int Link { get; set; }
    public int Angle { get; set; }
    public int Distance { get; set; }
    public int UserEnergy { get; set; }
    public int WinType { get; set; }
    public string WinCondition { get; set; }
    public string ColorType { get; set; }
    public string ColorWeight { get; set; }
    public string UseItem { get; set; }
}
