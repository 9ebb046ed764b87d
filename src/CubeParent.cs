/*
 * Holds one group of cubes that are cleared together and drives its removal. ShowVanishEffect
 * plays the vanish effects and sound for each cube, counts down the uses of attached props and
 * sets isCanDestroy. Update then runs timer down from 0.6 seconds, after which DestroyCube adds
 * the score, spawns the star effect and destroys the group. reset restarts that delay.
 */
using UnityEngine;

using System.Collections.Generic;
//记录被消除的cube信息
using DG.Tweening;

public class CubeParent : MonoBehaviour
{
    public bool isSelect;
    public bool isCanDestroy;
    private int basicsocre;
    public int CubeType;
    public int wannengcount=0;
   
    public List<CubeObj> CubeList = new List<CubeObj>();

    public List<GameObject> PropList = new List<GameObject>();

    public float timer = 0.6f;

    void Start()
    {
       
    }
    void Update()
    {
        // The countdown starts only after ShowVanishEffect has set the flag, and DestroyCube runs
        // on the first frame that timer drops below zero.
        if (isCanDestroy)
        {
            timer -= Time.deltaTime;
            if (timer < 0) {
				DestroyCube();
			}
        }
    }

    public void ShowVanishEffect()
    {
		// The last-color flag overrides the size check, so every cube gets LastCubeVanish whatever
		// the group size.
		if (PLayerInfo.GetInstance().isLastColorCube) {
				for (int i=0; i<CubeList.Count; i++) {
					if (CubeList[i] != null) {
					CubeList[i].LastCubeVanish();
					StartCoroutine(CubeList[i].SetFlase(CubeList[i].box, CubeList[i].boxCollider.gameObject));

					}
				}
				SoundController.Sound.CommonEliminate ();
		}else {
			if (CubeList.Count == MFGameController.controller.link)
			{
				for (int i = 0; i < CubeList.Count; i++)
				{
					if (CubeList[i] != null)
					{
						CubeList[i].CubeVanish();
					StartCoroutine(CubeList[i].SetFlase(CubeList[i].box, CubeList[i].boxCollider.gameObject));
					}
				}
				SoundController.Sound.CommonEliminate();
			}
			else if (CubeList.Count > MFGameController.controller.link)
			{
				for (int i = 0; i < CubeList.Count; i++)
				{
					if (CubeList[i] != null)
					{
						CubeList[i].CubeVanish();
						StartCoroutine(CubeList[i].SetFlase(CubeList[i].box, CubeList[i].boxCollider.gameObject));
						StartCoroutine(CubeList[i].ContinuityVanish(0.3f));
					}
				}
				SoundController.Sound.BoomEliminate();
			}
		}
        ReducePropTimes();
        isCanDestroy = true;
    }
	void DestroyCube()
	{  
		CalculateScore();
        EffectSpawner.effect.SorceStar(transform.position);
        Destroy(this.gameObject);
	}
    public void reset() {
        timer = 0.6f;
    }
    //计算得分
    public void CalculateScore()
    {
        TopUI topui = Timer.timer.TopUI.GetComponent<TopUI>();
        PLayerInfo.GetInstance().Score += GetSorce(transform);
        topui.SetScore(PLayerInfo.GetInstance().Score);
        // Uses the child count of the group's transform, not CubeList.Count.
        topui.SetCondition(CubeType, transform.childCount);
    }

    int GetSorce(Transform group)
    {
        int extra = 0;
        int link = MFGameController.controller.link;
        if (PLayerInfo.MODE == 1)
        {
            extra=MFGameController.controller.currentLevelTemp.BasicSocre;
        }
        // Example: with link 3 and 5 children this gives 200 extra, plus BasicSocre in mode 1.
        extra += (group.childCount - link) * 100;
        return extra;
    }
    //消除结束，道具减一次次数
    void ReducePropTimes()
    {
        for (int i = 0; i < PropList.Count; i++)
        {
            if (PropList[i] != null)
            {
                // Expects every prop object to carry a Frozen component.
                PropList[i].GetComponent<Frozen>().times--;
            }
        }
    }
}
