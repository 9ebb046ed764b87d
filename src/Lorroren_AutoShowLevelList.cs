/*
 * After a 0.1 s delay, pages the slide panel on the same object to the level the player should
 * see. That level is the last open one in the data loader's list, or, if the list is empty, the
 * position of the player's current level within its stage of ten.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Lorroren_AutoShowLevelList : MonoBehaviour
{
    public DataLoader myData;

    void OnEnable()
    {
        HorizontalLayoutGroup layoutGroup = gameObject.GetComponent<HorizontalLayoutGroup>();
    }
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        int currentMaxID = FindOpenLevel();
        GetComponent<Lorroren_SlidePanel>().ChangePage(currentMaxID - 1);
    }

    /// <summary>
    /// Returns the index of the first locked level, which equals the count of open levels before
    /// it. For example, with levels 0 and 1 open and level 2 locked it returns 2, and Start pages
    /// to 1. If every level is open it returns the list count. The fallback applies only to an
    /// empty list: current level 23 gives 3, and 30 gives 10.
    /// </summary>
    int FindOpenLevel()
    {
        int showId = 0;

        for (int i = 0; i < myData.LevelObjList.Count; i++)
        {
            if (myData.LevelObjList[i].GetComponent<LevelObj>().level.Open == 1)
            {
                showId = i + 1;
            }
            else
            {
                return i;
            }
        }
        if (showId == 0)
        {
            showId = PLayerInfo.GetInstance().currentLevelID;
            int levelInStage = showId % 10;
            if (levelInStage == 0)
            {
                showId = 10;
            }
            else
            {
                return levelInStage;
            }
        }
        return showId;
    }
}
