/*
 * Player's count of one prompt, keyed by ID; InitPlayerData stores it whole.
 */
using System;
using SQLite;
[Serializable]
public class Prompt
{
    [PrimaryKey]
    public int ID { get; set; }//道具ID
    public int Num { get; set; }//道具数目
}
