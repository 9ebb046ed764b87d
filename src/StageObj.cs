/*
 * Stage button in the stage list. Init stores the stage, picks its sprite from the open state and
 * caches the RectTransform. For an open stage, GetLevel clears DataLoader's current data, copies
 * server results from DataLoader.lrsp into the matching local Level rows and saves them, then adds
 * the stage's ten levels and shows them. GetCurrentLevel adds the ten levels of
 * PLayerInfo.currentStageID without the server merge.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageObj : MonoBehaviour {
    public Image image;
    public Stage stage;
    public RectTransform recttransform;
    public int index;
    public void Init(Stage s)
    {
        stage = s;
        // The last digit of the ID picks the sprite file. For example, ID 11100003 loads suffix 3,
        // taken from the weikaiqi set when Open is 0.
        image.sprite = s.Open == 0 ? Resources.Load("Textrues/UI/自然/weikaiqi" + s.ID%10, typeof(Sprite)) as Sprite : 
            Resources.Load("Textrues/UI/自然/xingqiu" + s.ID%10, typeof(Sprite)) as Sprite;
        recttransform = image.GetComponent<RectTransform>();
    }
    public void GetLevel()
    {
        StageTemplateData st = LocalStaticData.StageTemplateDataArray[stage.ID];
        if (stage.Open == 1)
        {
            DataLoader.Data.ClearCurrent();
            // The start index is the last four digits minus one, times ten, so ID 11100003 gives
            // 20. The loop runs to the end of the rank's list, but an entry updates only when the
            // server record at i % 10 has the same id.
            for (int i = (stage.ID % 10000 - 1) * 10; i < ButtonActionController.Click.myLevelData[PLayerInfo.GetInstance().CurrentGameRank - 1].Count; i++)
            {
                string ds_id = ButtonActionController.Click.myLevelData[PLayerInfo.GetInstance().CurrentGameRank - 1][i].ID.ToString();
                if ((i % 10) < DataLoader.lrsp.list.Count)
                {
                    if (DataLoader.lrsp.list[i % 10].id == ButtonActionController.Click.myLevelData[PLayerInfo.GetInstance().CurrentGameRank - 1][i].ID.ToString())
                    {
                            LevelTemplateData lt = LocalStaticData.LevelTemplateDataArray[Convert.ToInt32(ds_id)];
                            Level l = PlayerData.GetInstance().levelList[ds_id];
                            // Marks the local row open and copies the stars, time, reward flags
                            // and score before saving it.
                            l.Open = 1;
                            l.Stars = DataLoader.lrsp.list[i % 10].star;
                            l.Time = DataLoader.lrsp.list[i % 10].time;
                            l.FirstStar = DataLoader.lrsp.list[i % 10].isRewGet1 + "," + DataLoader.lrsp.list[i % 10].isRewGet2 +
                                          "," + DataLoader.lrsp.list[i % 10].isRewGet3;
                            l.Sorce = DataLoader.lrsp.list[i % 10].score;
                            ButtonActionController.Click.myLevelData[PLayerInfo.GetInstance().CurrentGameRank - 1][i].Open = 1;
                            DBController.GetInstance().SaveLevelData(l);
                    }
                }
            }
            // Adds the ten indices of this stage, skipping any that fall past the end of the list.
            for (int i = (stage.ID % 10000 - 1) * 10; i < (stage.ID % 10000 - 1) * 10 + 10; i++)//小于不算最后一级
            {
                if (i < ButtonActionController.Click.myLevelData[PLayerInfo.GetInstance().CurrentGameRank - 1].Count)
                {
                    DataLoader.Data.insLevel(i, (PLayerInfo.GetInstance().CurrentGameRank));
                }
            }
            DataLoader.Data.GetLevelByStage(stage);
        }
    }
    public void GetCurrentLevel()
    {
        SoundController.Sound.Click();
        DataLoader.Data.ClearCurrent();
        StageTemplateData st = LocalStaticData.StageTemplateDataArray[PLayerInfo.GetInstance().currentStageID];
        for (int i = (PLayerInfo.GetInstance().currentStageID % 10000 - 1) * 10; i < (PLayerInfo.GetInstance().currentStageID % 10000 - 1) * 10 + 10; i++)
        {
            // Rank chooses which of the three level lists to use; any other rank adds nothing.
            if (st.Rank == 1)
            {
                if (i < ButtonActionController.Click.myLevelData[0].Count)
                {
                    DataLoader.Data.insLevel(i, (1));
                }
            }
            else if (st.Rank == 2)
            {
                if (i < ButtonActionController.Click.myLevelData[1].Count)
                {
                    DataLoader.Data.insLevel(i, (2));
                }
            }
            else if (st.Rank == 3)
            {
                if (i < ButtonActionController.Click.myLevelData[2].Count)
                {
                    DataLoader.Data.insLevel(i, (3));
                }
            }
        }
        DataLoader.Data.GetLevelByStage(stage);
    }
}
