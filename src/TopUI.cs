/*
 * Drives the in-game top bar: the score text, three star markers placed along a bar by proportion,
 * item slots and win-condition panels. Start waits 0.1 s. Then, if the tutorial is at step 1, 3 or
 * 8 on its matching level, it pauses the game, spawns the shared click blocker from
 * MFGameController and hands it to HelpInfo. NextStep then moves the tutorial on from step 2, 3, 4
 * or 9. Outside the DropItem mode, the win conditions are built from the current level template.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TopUI : MonoBehaviour
{

    public Text Score;//得分

    public Transform OneStar;
    public Transform TwoStar;
    public Transform ThreeStar;
    public RectTransform rect;
    public GameObject PauseButton;
    public GameObject TimeBar;
    public GameObject ui3d;
    public GameObject[] items;
    public GameObject[] winConditions;
    /// <summary>
    /// Start is a coroutine, so the checks below run 0.1 s after this component starts rather than
    /// in its first frame.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        // Each branch pairs one tutorial step with one level ID and does the same work: it pauses,
        // which also stops TimerUpdate ticking the timer, creates the blocker under this UI,
        // routes its click to NextStep, and has HelpInfo move on (1→2, 3→4, 8→9).
        if (HelpInfo.help.step == 1 && PLayerInfo.GetInstance().currentLevelID == 12100001)
        {
            MFGameController.controller.GameState = (int)PublicDefineType.GameState.PAUSE;
            MFGameController.controller.Boxcollider = Instantiate(MFGameController.controller.colliderObj);
            MFGameController.controller.Boxcollider.transform.SetParent(transform, false);
            MFGameController.controller.Boxcollider.GetComponent<Button>().onClick.AddListener(() =>
            {
                NextStep();
            });
            HelpInfo.help.Next(2, ui3d, transform.parent, MFGameController.controller.Boxcollider);
        }
        else if (HelpInfo.help.step == 3 && PLayerInfo.GetInstance().currentLevelID == 12100002)
        {
            MFGameController.controller.GameState = (int)PublicDefineType.GameState.PAUSE;
            MFGameController.controller.Boxcollider = Instantiate(MFGameController.controller.colliderObj);
            MFGameController.controller.Boxcollider.transform.SetParent(transform, false);
            MFGameController.controller.Boxcollider.GetComponent<Button>().onClick.AddListener(() =>
            {
                NextStep();
            });
            HelpInfo.help.Next(4, ui3d, transform.parent, MFGameController.controller.Boxcollider);
        }
        else if(HelpInfo.help.step == 8&&PLayerInfo.GetInstance().currentLevelID==12100015)
        {
            MFGameController.controller.GameState = (int)PublicDefineType.GameState.PAUSE;
            MFGameController.controller.Boxcollider = Instantiate(MFGameController.controller.colliderObj);
            MFGameController.controller.Boxcollider.transform.SetParent(transform, false);
            MFGameController.controller.Boxcollider.GetComponent<Button>().onClick.AddListener(() =>
            {
                NextStep();
            });
            HelpInfo.help.Next(9, ui3d, transform.parent, MFGameController.controller.Boxcollider);
        }
        // In the DropItem mode, item slots and win panels are left as they are.
        if (PLayerInfo.MODE != PublicDefineType.SpecialMode.DropItem)
        {
            GetWinCondition();
             
        }
    }

    /// <summary>
    /// Turns on one item slot per fight item, then sets up the win panels by WinType. Type a hides
    /// the whole panel group; type b shows the group with only as many entries as the condition
    /// string has parts.
    /// </summary>
    private void GetWinCondition()
    {
        // Needs items to have at least as many slots as Fightitems has entries; extra slots keep
        // their current state.
        for (int i = 0; i < PLayerInfo.GetInstance().Fightitems.Count; i++)
        {
            items[i].SetActive(true);
        }
        if (MFGameController.controller.currentLevelTemp.WinType == (int)PublicDefineType.WinType.a)
        {
            winConditions[0].transform.parent.gameObject.SetActive(false);
        }
        else if (MFGameController.controller.currentLevelTemp.WinType == (int)PublicDefineType.WinType.b)
        {
            // Every entry is hidden and given isOK true first, so entries the condition string
            // does not fill stay hidden with isOK set.
            winConditions[0].SetActive(false);
            winConditions[0].GetComponent<WinConditonUI>().isOK = true;
            winConditions[1].SetActive(false);
            winConditions[1].GetComponent<WinConditonUI>().isOK = true;
            winConditions[2].SetActive(false);
            winConditions[2].GetComponent<WinConditonUI>().isOK = true;
            winConditions[0].transform.parent.gameObject.SetActive(true);

            // Entries are separated by ':' and fields by ','. For example, "3,10:5,20" fills
            // entries 0 and 1, with Init getting {"3","10"} and {"5","20"}. At most three entries
            // fit, since only indices 0 to 2 were reset above.
            string[] conditions = MFGameController.controller.currentLevelTemp.WinCondition.Split(':');
            for (int i = 0; i < conditions.Length; i++)
            {
                winConditions[i].SetActive(true);
                winConditions[i].GetComponent<WinConditonUI>().Init(conditions[i].Split(','));
            }
        }
    }
    public void SetScore(int score)
    {
        Score.text = score.ToString();
    }

    

    /// <summary>
    /// Maps a proportion across the bar width to a local x centred on the bar. With width 400 and
    /// proportion 0.75, x = 300 - 200 = 100, while y and z are kept.
    /// </summary>
    public void SetOneStar(float proportion)
    {
        OneStar.localPosition = new Vector3(rect.rect.width * proportion - rect.rect.width / 2, OneStar.localPosition.y, OneStar.localPosition.z);
    }

    /// <summary>
    /// Passes the cube type and count to every win-condition entry, including hidden ones.
    /// </summary>
    internal void SetCondition(int cubeType, int childCount)
    {
        for (int i = 0; i < winConditions.Length; i++)
        {
            winConditions[i].GetComponent<WinConditonUI>().SetNum(cubeType,childCount);
        }
    }

    /// <summary>
    /// Same centred mapping as SetOneStar, for the second marker.
    /// </summary>
    public void SetTwoStar(float proportion)
    {
        TwoStar.localPosition = new Vector3(rect.rect.width * proportion - rect.rect.width / 2, TwoStar.localPosition.y, TwoStar.localPosition.z);
    }

    /// <summary>
    /// Same centred mapping as SetOneStar, for the third marker.
    /// </summary>
    public void SetThreeStar(float proportion)
    {
        ThreeStar.localPosition = new Vector3(rect.rect.width * proportion - rect.rect.width / 2, ThreeStar.localPosition.y, ThreeStar.localPosition.z);
    }

    /// <summary>
    /// Reached from the blocker's click; the current tutorial step picks the action, and steps
    /// other than 2, 3, 4 and 9 do nothing.
    /// </summary>
    public void NextStep()
    {
        if(HelpInfo.help.step == 2)
        {
            HelpInfo.help.Next(3, TimeBar, transform.parent, MFGameController.controller.Boxcollider);
            // At step 2, every cube in the group at cubeIndex gets ShowSanEffect, while every
            // other non-empty group gets ShowTrig(false).
            for (int i = 0; i < CubeSpawner.spawn.CubeList.Count; i++)
            {
                if(MFGameController.controller.cubeIndex == i)
                {
                    List<CubeObj> cubes = CubeSpawner.spawn.CubeList[MFGameController.controller.cubeIndex].transform.GetChild(0).GetComponent<CubeParent>().CubeList;
                    for (int j = 0; j < cubes.Count; j++)
                    {
                        cubes[j].ShowSanEffect();
                    }
                }
                else if(CubeSpawner.spawn.CubeList[i].transform.childCount > 0)
                {
                    List<CubeObj> cubes = CubeSpawner.spawn.CubeList[i].transform.GetChild(0).GetComponent<CubeParent>().CubeList;
                    for (int j = 0; j < cubes.Count; j++)
                    {
                        cubes[j].ShowTrig(false);
                    }
                }
            }
            // The blocker's BoxCollider is switched off here and at steps 4 and 9, but not at step
            // 3.
            MFGameController.controller.Boxcollider.GetComponent<BoxCollider>().enabled = false;
        }
        else if(HelpInfo.help.step == 3)
        {
            // Step 3 calls ShowTrig(true) on every non-empty group, reversing step 2, then calls
            // Finish(3, false).
            for (int i = 0; i < CubeSpawner.spawn.CubeList.Count; i++)
            {
                if (CubeSpawner.spawn.CubeList[i].transform.childCount > 0)
                {
                    List<CubeObj> cubes = CubeSpawner.spawn.CubeList[i].transform.GetChild(0).GetComponent<CubeParent>().CubeList;
                    for (int j = 0; j < cubes.Count; j++)
                    {
                        cubes[j].ShowTrig(true);
                    }
                }
            }
            HelpInfo.help.Finish(3, false);
        }
        else if (HelpInfo.help.step == 4)
        {
            MFGameController.controller.Boxcollider.GetComponent<BoxCollider>().enabled = false;
            // Step 4 moves to step 5, passing only a parent transform and no highlight target or
            // blocker.
            HelpInfo.help.Next(5, transform.parent);
        }
        else if(HelpInfo.help.step == 9)
        {
            MFGameController.controller.Boxcollider.GetComponent<BoxCollider>().enabled = false;
            // Step 9 moves to step 10 and takes the parent of the TopUI held by Timer, not this
            // object's parent.
            HelpInfo.help.Next(10, Timer.timer.TopUI.transform.parent);
        }
    }
    
}
