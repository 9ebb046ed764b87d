/*
 * Filters the player's saved stages the same way: three Load methods keep entries of
 * PlayerData.GetInstance().stageList whose template Rank is 1, 2 or 3. Stage1 is a serializable
 * stage record with a comma-joined save string.
 */
using System;
using System.Collections.Generic;

public class StageUtils
{
    private string EASYKEY_DATA = "EASYSTAGEDATA";
    private string NORMALKEY_DATA = "NORMALSTAGEDATA";
    private string HARDKEY_DATA = "HARDSTAGEDATA";
    private string[] dataSplit;
    private string easydata = string.Empty;
    private string normaldata = string.Empty;
    private string harddata = string.Empty;
    public void Save(List<Stage> easyStages, List<Stage> normalStages, List<Stage> hardStages)
    {
        
    }
    public List<Stage> easyLoad()
    {
        List<Stage> stageList = new List<Stage>();
        foreach (KeyValuePair<string, Stage> item in PlayerData.GetInstance().stageList)
        {
            // Keys are parsed with Convert.ToInt32 to index StageTemplateDataArray. A key that is
            // not an integer throws FormatException and ends the whole load.
            if (LocalStaticData.StageTemplateDataArray[System.Convert.ToInt32(item.Key)].Rank == 1)
                stageList.Add(item.Value);

        }
        return stageList;
        
    }
    public List<Stage> normalLoad()
    {
        List<Stage> stageList = new List<Stage>();
        foreach (KeyValuePair<string, Stage> item in PlayerData.GetInstance().stageList)
        {
            if (LocalStaticData.StageTemplateDataArray[System.Convert.ToInt32(item.Key)].Rank == 2)
                stageList.Add(item.Value);

        }
        return stageList;
    }
    public List<Stage> hardLoad()
    {
        List<Stage> stageList = new List<Stage>();
        foreach (KeyValuePair<string, Stage> item in PlayerData.GetInstance().stageList)
        {
            if (LocalStaticData.StageTemplateDataArray[System.Convert.ToInt32(item.Key)].Rank == 3)
                stageList.Add(item.Value);

        }
        return stageList;
    }
}
[Serializable]
public class Stage1
{
    public int ID;
    public string Name;
    public bool islock;
    public int stars;
    public int rank; 
    /// <summary>
    /// Writes islock, stars and rank, each followed by a comma, so false, 3, 2 gives "False,3,2,".
    /// ID and Name are not written.
    /// </summary>
    public string ToSaveString()
    {
        return islock + "," + stars + "," + rank + ",";
    }

}
