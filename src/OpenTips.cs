/*
 * Shows the cost of unlocking the next stage and unlocks it through a server request. OnEnable
 * must run before Open, because it looks up the next stage's template and the player's prompt
 * entry, and splits the cost list that Open reuses. Open sends the next stage ID. On success it
 * marks each returned stage and level as open, advances the current stage and level IDs, and
 * deducts the cost. It then saves the data, updates the stored maximum stage, rebuilds the map for
 * the current rank and loads MapScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class OpenTips : MonoBehaviour {

	public int proID;
	public PromptTemplateData pt;
	Stage sta;
	StageTemplateData stageTemp;
	Level lev;
	Prompt pro;
	string[] stagepro;

	public Text mText;

	void OnEnable () {
		// The next stage is currentStageID + 1, so the template shows what the following stage
		// costs, not the current one.
		stageTemp = LocalStaticData.StageTemplateDataArray[PLayerInfo.GetInstance().currentStageID+1];
		pt = LocalStaticData.PromptTemplateDataArray[proID];
		
		pro = PlayerData.GetInstance().promptList[proID.ToString()];
		// IsOpen is comma-separated, and element 1 is read as the number of prompts consumed, both
		// for the message here and for the deduction in Open.
		stagepro = stageTemp.IsOpen.Split(',');
		// Only the stage ID 12300040 gets the completion text instead of the cost message.
		if(PLayerInfo.GetInstance().currentStageID != 12300040){
			mText.text = "进入下一关将消耗\n"+pt.PromptName +stagepro[1] +"个";
		}else{
			mText.text = "恭喜完成所有关卡";
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Open(){

		OpenStageRequestPacket pp = new OpenStageRequestPacket();
		pp.data = new OpenStageRequestPacket.Data((PLayerInfo.GetInstance().currentStageID+1).ToString());
		BaseController.GetInstance().GetSocketConnection(OpenStageRequestPacket.id, pp, true, delegate(BaseServerPacket packet) {
			PLayerInfo.GetInstance().CloseLoadingPanel();
			OpenStageResponsePacket re = packet as OpenStageResponsePacket;

			// Each returned pair is a stage-ID key and a level-ID value, and every pair deducts
			// the full cost from the same prompt entry.
			foreach(KeyValuePair<string, string> item in re.level){
				sta = PlayerData.GetInstance().stageList[item.Key];
				sta.Open = 1;
				PLayerInfo.GetInstance().currentStageID += 1;
				// The row is rank minus one, and the column is the stage's number (the ID's low four
				// digits) minus one. For example, 11200003 maps to index 2 and 11200010 to 9.
				ButtonActionController.Click.myStageData[PLayerInfo.GetInstance().CurrentGameRank-1][sta.ID%10000-1].Open = 1;
				lev = PlayerData.GetInstance().levelList[item.Value];
				lev.Open = 1;
				PLayerInfo.GetInstance().currentLevelID += 1;
				pro.Num -= int.Parse(stagepro[1]);
			}
			
			// These saves store the values left by the loop's last iteration.
			DBController.GetInstance().SaveStageData(sta);
			DBController.GetInstance().SaveLevelData(lev);
			DBController.GetInstance().SavePromptData(pro);
			// Integer division keeps the leading digits, and they pick the slot. For example,
			// 11200005 / 100000 = 112, which writes MaxStageID[1].
			switch (PLayerInfo.GetInstance().currentStageID/100000)
			{
			case 111: PLayerInfo.GetInstance().MaxStageID[0] = PLayerInfo.GetInstance().currentStageID; break ;
			case 112: PLayerInfo.GetInstance().MaxStageID[1] = PLayerInfo.GetInstance().currentStageID; break ;
			case 113: PLayerInfo.GetInstance().MaxStageID[2] = PLayerInfo.GetInstance().currentStageID; break ;
			}
			PlayerData.GetInstance().player.MaxStageID = PLayerInfo.GetInstance().saveMaxStageID();
			MusicController.Music.BG_menu();
			MFGameController.controller.ShowPlayInfo(true);
			if(PLayerInfo.GetInstance().CurrentGameRank == 1){
				ButtonActionController.Click.SelectEasyMap((int)PLayerInfo.MODE, true);
			}else if(PLayerInfo.GetInstance().CurrentGameRank == 2){
				ButtonActionController.Click.SelectNormalMap((int)PLayerInfo.MODE, true);
			}else if(PLayerInfo.GetInstance().CurrentGameRank == 3){
				ButtonActionController.Click.SelectHardMap((int)PLayerInfo.MODE, true);
			}
			SceneManager.LoadScene("MapScene");
			// The usage is recorded with the prompt ID and the per-stage cost from the template.
			Lorroren_GameDataStatisticalAnalysis._Instince.Use(pro.ID.ToString(),int.Parse(stagepro[1]),0);
			DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
			},delegate(int errorID) {
			// For error 16 the handler closes the loading panel and shows a tip under the bag.
			if(errorID == 16){
				PLayerInfo.GetInstance().CloseLoadingPanel();
				PLayerInfo.GetInstance().InitDisappearTips("解锁条件不满足",PLayerInfo.GetInstance().Bag.transform, 2);
			}
		});
	}

	public void Close(){
		gameObject.SetActive(false);
	}


}
