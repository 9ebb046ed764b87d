using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;


public class PopupUI : MonoBehaviour
{
    public Text LevelName;              //关卡名字
    public GameObject HelpAward;
    public GameObject HelpPaihang;
    public GameObject HelpPlay;

    public GameObject Boxcollider;

    public GameObject[] items;

    void OnEnable()
    {
        
        // Fills the level popup from the current level's template and sets up its item slots.
        LevelTemplateData level = LocalStaticData.LevelTemplateDataArray[DataLoader.Data.currentLevel.level.ID];   //查关卡id
        LevelName.text = level.LevelName;                                                     //名字   
        // UseItem is colon-separated integers. For example, "3:0:5" becomes [3, 0, 5], so items
        // must have at least as many entries as there are values.
        int[] useItem = Array.ConvertAll(level.UseItem.Split(':'), int.Parse);

        // Each slot i gets the value at position i, and a 0 initializes the slot with 0.
        for (int i = 0; i < useItem.Length; i++)
        {
            if (useItem[i] != 0)
            {
                items[i].GetComponent<UserItemUI>().InitItem(useItem[i]);
            }
            else
            {
                items[i].GetComponent<UserItemUI>().InitItem(0);
            }
        }

        // While the help step is below 3, opening this popup advances the tutorial using HelpPlay
        // under the shared help parent.
        if (HelpInfo.help.step < 3)
        {
            HelpInfo.help.Next(1, HelpPlay, DataLoader.Data.helpParent, null);
        }
    }
}
