/*
 * Picks daily level templates of one rank from LocalStaticData, and defines dailylevel, a
 * serializable record of id, name, type and data path.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyUtils
{
    private string KEY_DATA = "DAILYDATA";
    private string[] dataSplit;
    private dailylevel dailyLev;
    private string data = string.Empty;
    /// <summary>
    /// Scans every template and keeps those whose Rank equals rank, in the order Values yields
    /// them. If none match, the result is an empty list.
    /// </summary>
    public List<DailyTemplateData> Load(int rank)
    {
        List<DailyTemplateData> lvList = new List<DailyTemplateData>();
        foreach (DailyTemplateData item in LocalStaticData.DailyTemplateDataArray.Values)
        {
            if (item.Rank == rank)
                lvList.Add(item);

        }
        return lvList;
    }
}
[System.Serializable]
public class dailylevel
{
    public int ID;
    public string Name;
    public int Type;
    public string datapath;         //文件名
}
