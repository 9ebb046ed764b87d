/*
 * Runs the level-won screen. Start loads the current stage and level records, works out the stars
 * and the final score, and sends a win request to the server. On success, the callback applies the
 * server's drops to the player's data, shows them in up to four award slots, and plays the star
 * animation. SaveData_n then writes level, stage and player records, and the next and restart
 * buttons accept clicks only after it runs. The score display counts up through a DOTween tween,
 * which Update mirrors into the text. NextStep decides what the next button does.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using static Umeng.GA;

public class WinUI : MonoBehaviour {
	public GameObject[] Stargold;//星星
	public Text Score;
	private int currentScore;
	bool isStartChange = false;
	/// <summary>
	/// Reward slots are filled in order from slot 0. An ID of 0 marks an empty slot, which
	/// setAwards skips.
	/// </summary>
	public int[] awardID = new int[4]{0,0,0,0};
	public int[] awardNum = new int[4]{0,0,0,0};
	public GameObject awardpre;
	public Transform awardparent;
	public GameObject []awards;//道具图标及数量
  	public string[] playerfirstgold= new string[3];//该星级是否第一次获得了,默认为0，第一次获得为1
	
	//私有变量
	int playerscore;//玩家得分
	int star;//玩家获得星级
	int playergold;//玩家获得金币数
	int stageStar;//该章玩家获得星级数，传给下章
	int totalStar;//玩家总共获得星级
	
	Stage currstage;//玩家当前关卡，通过pLayerInfo.GetInstance().currentStageID;获得
	StageTemplateData currstageTemp;//关卡模板，通过LocalStaticData.StageTemplateDataArray[PLayerInfo.GetInstance().currentStageID];获得
	Level currlevel;//玩家当前等级，
	LevelTemplateData currlevelTemp;
	
	public GameObject nextButton;
	public GameObject restartButton;
	public GameObject backButton;
  public GameObject leftTips;
  public GameObject rightTips;
  public GameObject OpenTips;
  public GameObject NoOpenTips;
  public GameObject GoToTips;
	private static BaseConnection.ErrorFunction mq;

	
	void Start () {
		//玩家数据记录
		Lorroren_GameDataStatisticalAnalysis._Instince.FinishLevel(PLayerInfo.GetInstance().currentLevelID.ToString());
		
		restartButton.SetActive(true);
		nextButton.SetActive(true);
		leftTips.SetActive(false);
		rightTips.SetActive(false);
		currstage = PlayerData.GetInstance().stageList[PLayerInfo.GetInstance().currentStageID.ToString()];
		//当前关
		currstageTemp = LocalStaticData.StageTemplateDataArray[PLayerInfo.GetInstance().currentStageID];
		//当前关卡模板
		currlevel = PlayerData.GetInstance().levelList[PLayerInfo.GetInstance().currentLevelID.ToString()];
		//当前关卡
		currlevelTemp = LocalStaticData.LevelTemplateDataArray[PLayerInfo.GetInstance().currentLevelID];
		//当前关卡模板
			
		playerfirstgold = currlevel.FirstStar.Split(',');//根据XML读取，获得该关卡1，2，3星使用状态，根据使用状态获得第二桶金和第一桶金
		
		// getGameStar must run before the stage sum on the next line, because it raises
		// currlevel.Stars, which that sum reads.
		star = getGameStar(Timer.timer.GameTime);
		// The stage's stars: the best stars of each of its levels, this one's included.
		stageStar = PlayerData.GetInstance().levelList.Values.Where(l => LocalStaticData.LevelTemplateDataArray[l.ID].StageID == currstage.ID).Sum(l => l.Stars);
		playerscore = getGameScore(PLayerInfo.GetInstance().Score,Timer.timer.GameTime);
		
		//add begin
		WinGameRequestPacket packet_regame = new WinGameRequestPacket();
		// The fields sent are the level ID, a literal 1, the stars, AllTime minus GameTime
		// (Convert.ToInt32 rounds to the nearest integer), and the final score.
		packet_regame.data = new WinGameRequestPacket.Data(PLayerInfo.GetInstance().currentLevelID.ToString(),
		                                                   1, star, currlevelTemp.AllTime - Convert.ToInt32(Timer.timer.GameTime), playerscore);
		
		// The loading panel is closed in both the success and the error callback.
		PLayerInfo.GetInstance().ShowLoadingPanel();
		BaseController.GetInstance().GetSocketConnection(BaseConnection.ActionID.CGAME_WINGAME, packet_regame, true, delegate(BaseServerPacket packet) {
			// Clicks are blocked until SaveData_n has stored the results.
			SetButtonActive(false);
			WinGameResponsePacket packet_winga = packet as WinGameResponsePacket;

            // Only level IDs whose last four digits are 0040 reach this; CurrentGameRank 1 or 2
            // picks which stage record is opened.
            if (PLayerInfo.GetInstance().currentLevelID % 10000 == 40)
            {
                if (PLayerInfo.GetInstance().CurrentGameRank == 1)
                {
                    PlayerData.GetInstance().stageList["11200001"].Open = 1;
                }
                else if (PLayerInfo.GetInstance().CurrentGameRank == 2)
                {
                    PlayerData.GetInstance().stageList["11300001"].Open = 1;
                }
            }
			// Drops must be applied first, since setAwards reads the slots they fill, and
			// SaveData_n persists the gold and energy they add.
			getAwards_n(packet_winga);
			setAwards(awardID,awardNum);
			
			StartCoroutine(StarAnimation(star));
			
			StartCoroutine(SaveData_n(packet_winga));
			PLayerInfo.GetInstance().CloseLoadingPanel();

			
		}, delegate(int errorID) {
			PLayerInfo.GetInstance().CloseLoadingPanel();
			
		});
		//add end
		
	}

	/// <summary>
	/// 弃用
	/// </summary>
	/// <returns>The curr level star.</returns>
	/// <param name="time">Time.</param>
	int getCurrnetLevelStar(float time)
	{
		//根据时间来判断获得星级
		if (time >= MFGameController.controller.currentLevelTemp.ThreeStarTime)
		{
			// Uses >= on the raw thresholds and leaves saved stars untouched, unlike getGameStar.
			return 3;
		}
		else if (time >= MFGameController.controller.currentLevelTemp.TwoStarTime)
		{
			return 2;
		}
		else
		{
			return 1;
		}
		
	}

	/// <summary>
	/// 去掉了该判断，如果不最佳，服务端判断
	/// </summary>
	/// <returns>The best score.</returns>
	/// <param name="score">Score.</param>
	int getBestScore(int score)
	{
		// Keeps the larger of the stored and the new score.
		if (score > currlevel.Sorce)
		{
			currlevel.Sorce = score;
		}
		return currlevel.Sorce;
	}
	
	int getGameScore(int playerscore,float gametime)
	{
		// (int) applies to Mathf.Abs before the ×10. Example: score 1200 and time 37.8 give 1200 +
		// 37 × 10 = 1570. The tween starts from currentScore, not from min.
		StartCoroutine(ShowSorce(playerscore,playerscore+(int)Mathf.Abs(gametime) * 10));

		// The stored score is overwritten even when it is lower than the previous one.
		currlevel.Sorce = (playerscore+(int)Mathf.Abs(gametime)*10);
		return (playerscore+(int)Mathf.Abs(gametime)*10);
	}
	
	/// <summary>
	/// Uses a strict &gt; against each threshold minus 1. For example, ThreeStarTime 30 gives 3
	/// stars for any time above 29. As a side effect, it adds the gain over the saved stars to
	/// StageStarNum[Rank - 1] and raises currlevel.Stars.
	/// </summary>
	int getGameStar(float time)
	{
		//根据时间来判断获得星级
		if (time > MFGameController.controller.currentLevelTemp.ThreeStarTime - 1)
		{
			// No check is needed here because Stars is at most 3. Example: a saved 1 plus a new 3
			// adds 2.
			PLayerInfo.GetInstance().StageStarNum[MFGameController.controller.currentLevelTemp.Rank - 1] += 3 - currlevel.Stars;
			currlevel.Stars = 3;
			return 3;
		}
		else if (time > MFGameController.controller.currentLevelTemp.TwoStarTime - 1)
		{
	  	// Saved stars only ever rise. A saved 3 with a new 2 changes nothing, but 2 is still
	  	// returned.
	  	if(currlevel.Stars <= 2)
			{
				 PLayerInfo.GetInstance().StageStarNum[MFGameController.controller.currentLevelTemp.Rank - 1] += 2 - currlevel.Stars;
				currlevel.Stars = 2;
			}
			return 2;
		}
		else
		{
			if (currlevel.Stars <= 1)
			{
				PLayerInfo.GetInstance().StageStarNum[MFGameController.controller.currentLevelTemp.Rank - 1] += 1 - currlevel.Stars;
				currlevel.Stars = 1;
			}
			return 1;
		}
		
	}
	
	/// <summary>
	/// 获得奖励，得到的奖励ID为List<int> awardID,奖励数量为List<int> awardNum,
	/// 同时读取并保存玩家数据（金币，钻石，体力，其它的碎片和用户强化后物品有待讨论）
	/// </summary>
	/// <param name="ltemp"></param>
	void getAwards(LevelTemplateData ltemp)
	{
		
		//获得金币数
		string[] GoldIDNum = ltemp.GoldID.Split(':');//XML分割,如果是两个，则有钻石，一个则没有
		
		// awardID[0] is overwritten on each pass, so it ends as the last ':' part, while gold is
		// credited only for the first.
		for(int i=0;i<GoldIDNum.Length;i++)
		{
			awardID[0] = Convert.ToInt32(GoldIDNum[i]);
			if(i==0)//XML表示00则为金币
			{
				awardNum[0] = getGameGold(star,Timer.timer.GameTime);
				PlayerData.GetInstance().player.Gold += awardNum[0];
				DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
			}
		}
		
		// An empty string means no fragment dropped; otherwise the string is "id,amount".
		string str = getDebris(ltemp);
		if(str != string.Empty)
		{
			string[] dbGetNum = str.Split(',');
			awardID[1] = Convert.ToInt32(dbGetNum[0]);//获得碎片ID
			awardNum[1] = Convert.ToInt32(dbGetNum[1]);//获得碎片数量
			Prompt currprompt = PlayerData.GetInstance().promptList[awardID[1].ToString()];
			currprompt.Num+=awardNum[1];
			
		}
	}
	
	/// <summary>
	/// 新的获取奖励方法
	/// </summary>
	/// <param name="packet">Packet.</param>
	void getAwards_n(WinGameResponsePacket packet)
	{
		int count = 0;

		for(int i=0;i <packet.drops.Length;i++)
		{
			// The category is the item ID integer-divided by 1,000,000, and the suffix is the ID
			// modulo 10,000.
			switch(Convert.ToInt32((packet.drops[i].iid))/1000000)
			{
			case ItemConstant.ItemMoneny:
				// Suffix 1 adds gold and suffix 3 adds energy. Any other suffix in this category
				// takes no slot.
				if(Convert.ToInt32((packet.drops[i].iid))%10000==1)
				{
					PlayerData.GetInstance().player.Gold += packet.drops[i].num ;
					awardID[count] = Convert.ToInt32(packet.drops[i].iid);
					awardNum[count] =packet.drops[i].num;
					count++;
				}
				else if(Convert.ToInt32((packet.drops[i].iid))%10000==3)
				{
                    PlayerData.GetInstance().player.Energy += packet.drops[i].num;
                    // At 6 or more energy, the energy timer is reset to 0.
                    if (PlayerData.GetInstance().player.Energy >= 6)
                    {
                        PLayerInfo.GetInstance().energyTime = 0;
                    }
					awardID[count] = Convert.ToInt32(packet.drops[i].iid);
					awardNum[count] =packet.drops[i].num;
					count++;
				}
				break;
			case ItemConstant.HighPromptKeyword:
				// Prompt items are saved to the database at once, while gold and energy wait for
				// SavePlayerData in SaveData_n.
				Prompt prompt = PlayerData.GetInstance().promptList[packet.drops[i].iid];
				awardID[count] = Convert.ToInt32(packet.drops[i].iid);
				awardNum[count] =packet.drops[i].num;
				prompt.Num+=packet.drops[i].num;
				DBController.GetInstance().SavePromptData(prompt);
				count++;
				break;
            case ItemConstant.DropItemKeyword:
                Prompt dropItem = PlayerData.GetInstance().dropitemList[packet.drops[i].iid];
				awardID[count] = Convert.ToInt32(packet.drops[i].iid);
				awardNum[count] =packet.drops[i].num;
                dropItem.Num += packet.drops[i].num;
				DBController.GetInstance().SavePromptData(dropItem);
				count++;
				break;
			}
		
		}
		
	}
	
	/// <summary>
	/// The awards array needs at least as many entries as awid. Each shown reward is also reported
	/// to the statistics tracker.
	/// </summary>
	void setAwards(int[] awid,int[] awnum)
	{
		for(int i=0;i<awid.Length;i++)
		{
			if(awid[i] != 0)
			{
				awards[i].SetActive(true);
				awards[i].GetComponent<AwardUI>().AwardInit(awid[i],awnum[i]);
				Lorroren_GameDataStatisticalAnalysis._Instince.GetRewards(awid[i].ToString(),awnum[i],BonusSource.通关奖励);
			}
		}
		
	}

	/// <summary>
	/// 弃用，方法提出正常
	/// </summary>
	/// <param name="awid">Awid.</param>
	/// <param name="awnum">Awnum.</param>
	List<N_rew> set_N_rew(int[] awid, int[] awnum){
		// Packs the non-empty slots into N_rew entries, with IDs converted to strings.
		List<N_rew> list = new List<N_rew> ();
		for (int i = 0; i < awid.Length; i++) {
			if(awid[i] != 0){
			list.Add(new N_rew(awid[i].ToString(), awnum[i]));
			}
		}
		return list;
	}
	
	/// <summary>
	/// 判断是否是第一次获得该星级奖励
	/// </summary>
	/// <returns>The game gold.</returns>
	/// <param name="star">Star.</param>
	/// <param name="time">Time.</param>
	int getGameGold(int star,float time)
	{
		//金币数，读取XML获得调用新获得方法
		//第一桶金
		string[] goldplstar = currlevelTemp.WinGold.Split(':');
		//再次获得的金币
		string[] currgoldstar = currlevelTemp.BasicGold.Split(':');
		//第一次获得的金币
		string[] playergoldplstar = goldplstar[0].Split(',');
		//再次获得的金币
		string[] playercurrgoldplstar = currgoldstar[0].Split(',');
		//判断是否是第一次获得
		if(Convert.ToInt32(playerfirstgold[star-1]) == 0)
		{
			playerfirstgold[star-1] = "1";
			return Convert.ToInt32(playergoldplstar[star-1]);
		}
		else
		{
			return Convert.ToInt32(playercurrgoldplstar[star-1]);
		}
	}
	
	//钻石获得方法变了
	int getGameDiamond( )
	{
		//读取XML获得金币奖励
		int result = 0;
		// Always returns 0. The split parts are not used.
		string[] gold = currlevelTemp.WinGold.Split(':');
		if(gold.Length == 2)//表示有钻石奖励，读取XML获得方法变了
		{
			string[] diamond = gold[0].Split(',');

		}
		return result;
	}
	
	/// <summary>
	/// 返回碎片的ID和碎片数量
	/// </summary>
	/// <returns>The debris.</returns>
	/// <param name="ltemp">Ltemp.</param>
	string getDebris(LevelTemplateData ltemp)
	{
		//读取XML数据否有碎片，有则判断是否随机碎片
		//读取XML数据获得碎片的ID和数量区间随机数量
		
		
		string str = string.Empty;
		// A Debris value of "0" means the level has no fragments.
		if(ltemp.Debris != "0")
		{
			string[] debrisID = ltemp.Debris.Split(':');
			string[] debrisNum = ltemp.Debris_Num.Split(':');
			
			// Debris and Debris_Num are ':' lists that correspond by index. Each Debris_Num entry
			// is "min,max,chance", with chance out of 10000, and the first entry whose roll
			// succeeds is the only one used.
			for(int i=0;i<debrisID.Length;i++)
			{
				//获得数量的随机数和概率
				string[] bribrisNum = debrisNum[i].Split(',');
				//产生0-10000之间的随机数
				
				int roll = UnityEngine.Random.Range(0,10000);
				// Random.Range(int, int) excludes its upper bound, so the roll is 0–9999. A chance
				// of 3000 therefore succeeds 30% of the time.
				if(roll < Convert.ToInt32(bribrisNum[2]))
				{
					
					// Adding 1 makes max inclusive; "2,5,…" yields 2 to 5.
					int currnum = UnityEngine.Random.Range(Convert.ToInt32(bribrisNum[0]), Convert.ToInt32(bribrisNum[1]) + 1);
					
					str = debrisID[i] + "," + currnum.ToString();
					break;
				}	
			}
		}
		return str;
	}

	IEnumerator StarAnimation(int star)
	{
		
        // The fight music stops first. A 3-star win plays the star sound and any other win plays
        // the win sound.
        MusicController.Music.BG_FightStop();
        if (star == 3)
        {
            SoundController.Sound.Star();
        }
        else
        {
            SoundController.Sound.Win();
        }
		// One star appears every 0.7 s, so Stargold needs at least star entries.
		for (int i = 0; i < star; i++)
		{
			Stargold[i].SetActive(true);
			yield return new WaitForSeconds(0.7f);
		}
	}
	
	/// <summary>
	/// 保存数据到数据库
	/// </summary>
	/// <returns>The data.</returns>
	IEnumerator SaveData()
	{
		// The short wait moves the saving to a later frame.
		yield return new WaitForSeconds(0.001f);
		//playerdate
		PlayerData.GetInstance().player.Stars = PLayerInfo.GetInstance().toStringTotalStar();
		// Saved stars never drop below an earlier best.
		currlevel.Stars = currlevel.Stars>star?currlevel.Stars:star;
		
		currlevel.Time = Convert.ToInt32(Timer.timer.GameTime);
		currlevel.Sorce = playerscore;//本关得分
		currlevel.FirstStar = getfirststar(playerfirstgold);
		//echapter
		currstage.Stars = stageStar;
		// IsLock is a comma list of IDs to unlock. An ID divided by 1,000,000 gives 11 for a
		// stage, which opens the stage and its default first level, or 12 for a level.
		string[] unlock = currlevelTemp.IsLock.Split(',');
		
		for(int i=0;i<unlock.Length;i++)
		{
			//interger判断解锁的是关卡还是新的章节
		
			switch(Convert.ToInt32(unlock[i])/1000000)
			{
			case 11://如果是章节
				Stage nextChapter = PlayerData.GetInstance().stageList[unlock[i]];
				nextChapter.Open = 1;

              //保存当前解锁的章节ID
                if (nextChapter.ID / 100000 == 112)
                {
                    PLayerInfo.GetInstance().MaxStageID[1] = nextChapter.ID;
                }
                else if (nextChapter.ID / 100000 == 113)
                {
                    PLayerInfo.GetInstance().MaxStageID[2] = nextChapter.ID;
                }
                
				StageTemplateData nextStageTemp = LocalStaticData.StageTemplateDataArray[Convert.ToInt32(unlock[i])];
				
				Level nextChapterFirtLevel = PlayerData.GetInstance().levelList[nextStageTemp.DefaultLevelID.ToString()];
				nextChapterFirtLevel.Open = 1;
				
				DBController.GetInstance().SaveStageData(nextChapter);
				DBController.GetInstance().SaveLevelData(nextChapterFirtLevel);
				
				break;
			case 12://如果是解锁下一关
				//判断下个关卡是本章节的第几关或者模板是否限制有一概念
				//仙境的第1章时，通关后解锁下1才（第2关为该解锁ID）
				//仙境的第2章，3章时，还没解锁，无条件解锁第1关
				//HideComand:正式后，永远无条件解锁第1关
				int prevStageID=PLayerInfo.GetInstance().currentStageID-1;
				
				// When the previous stage ID ends in 00000, the current stage is the first of its
				// series. The next level then opens without any check.
				if(prevStageID %100000 != 0)
				{
					Stage prevStage = PlayerData.GetInstance().stageList[prevStageID.ToString()];//HideComand:默认本章开启
					if(prevStage.Open ==1)
					{
						//已解锁则不判断限制
						Level nextLevel = PlayerData.GetInstance().levelList[unlock[i]];
						nextLevel.Open = 1;
						currstage.MaxLevelID = nextLevel.ID;

						DBController.GetInstance().SaveLevelData(nextLevel);
					}
					else//未解锁需要判断限制
					{
						// Example: level 12100003 has last digit 3. It opens only if 3 ≤ the
						// current stage's Limit.
						int lastDigit = Convert.ToInt32(unlock[i])%10;
						//获得当前普通关卡的限制
						if(lastDigit<=currstageTemp.Limit)
						{
							Level nextLevel = PlayerData.GetInstance().levelList[unlock[i]];
							nextLevel.Open = 1;
							currstage.MaxLevelID = nextLevel.ID;
							DBController.GetInstance().SaveLevelData(nextLevel);
						}
					}
				}
				else
				{
					Level nextLevel = PlayerData.GetInstance().levelList[unlock[i]];
					nextLevel.Open = 1;
					currstage.MaxLevelID = nextLevel.ID;
					DBController.GetInstance().SaveLevelData(nextLevel);
				}
				break;
			default:
				break;
			}
		}
		
		// Buttons become active here before the database writes below.
		SetButtonActive(true);
		
		PlayerData.GetInstance().player.MaxStageID = PLayerInfo.GetInstance().saveMaxStageID();
		
		DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
		DBController.GetInstance().SaveStageData(currstage);
		DBController.GetInstance().SaveLevelData(currlevel);
	}
	string getfirststar(string[] playerfirstgold)
	{
		string result = string.Empty;
		// The input comes from Split, so it has at least one element. Example: ["1","0","0"]
		// becomes "1,0,0".
		for(int i=0;i<playerfirstgold.Length;i++)
		{
			result += playerfirstgold[i]+",";
		}
		return result.Substring(0,result.Length-1);
	}
	//add begin
	IEnumerator SaveData_n(WinGameResponsePacket packet)
	{
		yield return new WaitForSeconds(0.001f);
		//playerdate
		PlayerData.GetInstance().player.Stars = PLayerInfo.GetInstance().toStringTotalStar();
		currlevel.Stars = currlevel.Stars>star?currlevel.Stars:star;
		
		currlevel.Time = Convert.ToInt32(Timer.timer.GameTime);
		currlevel.Sorce = playerscore;//本关得分
		
		//echapter
		
		currstage.Stars = stageStar;
		
		// Each entry maps a stage ID to be opened (Key) to that stage's first level ID (Value),
		// and both are saved.
		foreach(KeyValuePair<string,string> kvp in packet.level)
		{
			Stage nextChapter = PlayerData.GetInstance().stageList[kvp.Key];
			nextChapter.Open = 1;

            if (nextChapter.ID / 100000 == 112)
            {
                PLayerInfo.GetInstance().MaxStageID[1] = nextChapter.ID;
            }
            else if (nextChapter.ID / 100000 == 113)
            {
                PLayerInfo.GetInstance().MaxStageID[2] = nextChapter.ID;
            }

			Level nextChapterFirtLevel = PlayerData.GetInstance().levelList[kvp.Value];
			nextChapterFirtLevel.Open = 1;
			
			DBController.GetInstance().SaveStageData(nextChapter);
			DBController.GetInstance().SaveLevelData(nextChapterFirtLevel);
			
		}
		
		PlayerData.GetInstance().player.MaxStageID = PLayerInfo.GetInstance().saveMaxStageID();
	
		
		// The current stage and level are written last, after any unlocked ones. Only then do the
		// buttons accept clicks.
		DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
		DBController.GetInstance().SaveStageData(currstage);
		DBController.GetInstance().SaveLevelData(currlevel);
		SetButtonActive(true);
	}
	//add end
	void Update()
	{
		// While the tween runs, the text is refreshed each frame.
		if(isStartChange)
		{
			Score.text = currentScore.ToString();
		}
	}

	IEnumerator ShowSorce(int min, int max)
	{
		isStartChange = true;

		// currentScore starts at 0, so the first call counts up from 0 to max over 2 s.
		// CloseChange writes the exact final value.
		DOTween.To(()=>currentScore,x=>currentScore = x,max,2.0f).OnComplete(CloseChange);

		yield return 0;

	}
	public void CloseChange()
	{
		isStartChange = false;
		Score.text = currentScore.ToString();
	}
	void SetButtonActive(bool active)
	{
		// Only the Button components are toggled. The objects stay visible but ignore clicks.
		nextButton.GetComponent<Button>().enabled = active;
		restartButton.GetComponent<Button>().enabled = active;
	}
	//下一关
	public void NextStep() { 
		// An open next level starts; the first level of a locked stage asks for the stage's
		// fragments (OpenTips) or says where they drop (NoOpenTips); otherwise back to the map.
		int next = PLayerInfo.GetInstance().currentLevelID + 1;
		StageTemplateData nextStage;
		Level nextLevel;
		// next is the current level ID plus 1; for example, 12100010 becomes 12100011. The first
		// branch requires that level to exist and be open.
		if (PlayerData.GetInstance().levelList.TryGetValue(next.ToString(), out nextLevel) && nextLevel.Open == 1)
		{
			MFGameController.StartGame(next);
		}
		else if (next % 10 == 1 && LocalStaticData.StageTemplateDataArray.TryGetValue(PLayerInfo.GetInstance().currentStageID + 1, out nextStage) && nextStage.IsOpen.Split(',').Length == 2)
		{
			// IsOpen is "itemID,amount". The next stage's first level is gated by having at least
			// that many of the prompt item.
			string[] cost = nextStage.IsOpen.Split(',');
			bool enough = PlayerData.GetInstance().promptList[cost[0]].Num >= Convert.ToInt32(cost[1]);
			// Both panels receive the item ID, so whichever one is shown can use it.
			OpenTips.GetComponent<OpenTips>().proID = Convert.ToInt32(cost[0]);
			NoOpenTips.GetComponent<NoOpenTips>().proID = Convert.ToInt32(cost[0]);
			(enough ? OpenTips : NoOpenTips).SetActive(true);
		}
		else
		{
			MFGameController.controller.Back();
		}
	}
}
