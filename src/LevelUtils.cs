/*
 * Splits the player's saved levels by rank. Each Load method walks
 * PlayerData.GetInstance().levelList, converts each string key to an int id, looks up its
 * template, and keeps levels of Rank 1 (easyLoad), 2 (normalLoad) or 3 (hardLoad). Level1 is a
 * separate record with a comma-joined save format.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUtils
{
    private string KEY_EASYDATA = "EASYDATA";
    private string KEY_NORMALDATA = "NORMALDATA";
    private string KEY_HARDDATA = "HARDDATA";
    private string[] dataSplit;
    private Level1 lev;
    private string easydata = string.Empty;
    private string normaldata = string.Empty;
    private string harddata = string.Empty;

    public void Save(List<Level> easyLevels, List<Level> normalLevels, List<Level> hardLevel)
    {

    }

    public List<Level> easyLoad()
    {
        List<Level> lvList = new List<Level>();
        foreach (KeyValuePair<string, Level> item in PlayerData.GetInstance().levelList)
        {
            // Convert.ToInt32 throws FormatException on a non-numeric key, so every key must be an
            // integer id. The result follows levelList's enumeration order.
            if (LocalStaticData.LevelTemplateDataArray[System.Convert.ToInt32(item.Key)].Rank == 1)
                lvList.Add(item.Value);

        }
        return lvList;
        
    }
    public List<Level> hardLoad()
    {
        List<Level> lvList = new List<Level>();
        foreach (KeyValuePair<string,Level> item in PlayerData.GetInstance().levelList)
        {
            if(LocalStaticData.LevelTemplateDataArray[System.Convert.ToInt32(item.Key)].Rank == 3)
                lvList.Add(item.Value);
            
        }
        return lvList;
    }
    public List<Level> normalLoad()
    {
        List<Level> lvList = new List<Level>();
        foreach (KeyValuePair<string, Level> item in PlayerData.GetInstance().levelList)
        {
            if (LocalStaticData.LevelTemplateDataArray[System.Convert.ToInt32(item.Key)].Rank == 2)
                lvList.Add(item.Value);

        }
        return lvList;
    }
}
public class Level1
{
    public int ID;
    public int stageID;
    public string Name;
    public bool islock;
    public int stars;
    public int highscore;
    public string datapath;
    public int rank;      //简单，普通，困难
    public float alltime;              //通过总时间
    public float onestar;          //1星完成时间
    public float twostar;         //2星完成时间
    public float threestar;       //3星完成时间
    /// <summary>
    /// Joins islock, stars, highscore and datapath, each followed by a comma. For example, true, 2,
    /// 500 and "a" give "True,2,500,a,", since a bool prints as True or False. The other fields are
    /// not written.
    /// </summary>
    public string ToSaveString()
    {
        return islock + "," + stars + "," + highscore + "," + datapath + ",";
    }

}
