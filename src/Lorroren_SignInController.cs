/*
 * Drives the sign-in panel. At start it shows the panel once the help step reaches 3 and sign-in
 * is allowed; buttons toggle or close it and send a sign-in request to the server. On a response,
 * each reward is credited by item-id category to gold, element shards or drop items and saved. The
 * current day's item is then marked with the first reward, the done button appears, and a fading
 * tip lists everything gained.
 */
using UnityEngine;
using System;
using RenriRen;

public class Lorroren_SignInController : MonoBehaviour
{
    public GameObject SignInPanel;

    public GameObject[] SignInItems;
    public GameObject SingInDont_Button;
    public int currentIndex;

    public bool isCanSignIn;

    // Use this for initialization
    void Start()
    {
        if (HelpInfo.help.step >= 3)
        {
            // Before help step 3 the panel keeps the state set in the scene; from step 3 on, it is
            // shown only when isCanSignIn is true.
            SignInPanel.SetActive(isCanSignIn);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 打开签到面板
    /// </summary>
    public void OnSignInButtonClick()
    {
        // GameObject.active reads the object's own active flag, so each click flips the panel.
        SignInPanel.SetActive(!SignInPanel.active);
    }

    /// <summary>
    /// 关闭签到面板
    /// </summary>
    public void OnCloseSignInPanelButtonClick()
    {
        SignInPanel.SetActive(false);
    }

    public void SignInButtonClick_ToServer()
    {
        SignInRequestPacket ask = new SignInRequestPacket();
        BaseController.GetInstance().GetSocketConnection
            (PackType.SIGNIN_REQUEST,
            ask,
            true,
            (BaseServerPacket packet) =>
            {
                string LogStr = string.Empty;
                SignInResponsePacket tempPacket = packet as SignInResponsePacket;
                // At least one reward is required, because rew[0] is read here and again for the
                // sign-in item.
                print("签到奖励Log======>" + tempPacket.rew[0].iid + ":::" + tempPacket.rew[0].num);
                for (int i = 0; i < tempPacket.rew.Length; i++)
                {
                    // The category is the item id divided by one million using integer division;
                    // for example, 13000005 gives 13, an element shard. Ids in any other category
                    // are skipped.
                    switch (Convert.ToInt32(tempPacket.rew[i].iid) / 1000000)
                    {
                        case 10://gold
                            // The count arrives as a string; int.Parse throws if it is not a whole
                            // number.
                            PlayerData.GetInstance().player.Gold += int.Parse(tempPacket.rew[i].num);
                            LogStr += "得到金币 * " + tempPacket.rew[i].num + "\n";
                            DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
                            break;
                        // Element shards are found by their full item id in promptList; the lookup
                        // throws if the id is missing.
                        case 13://emlent
                            Prompt shard = PlayerData.GetInstance().promptList[tempPacket.rew[i].iid];
                            shard.Num += int.Parse(tempPacket.rew[i].num);
                            LogStr += "得到元素碎片 * " + tempPacket.rew[i].num + "\n";
                            DBController.GetInstance().SavePromptData(shard);
                            break;
                        case 14://dropitem
                            Prompt dropItem = PlayerData.GetInstance().dropitemList[tempPacket.rew[i].iid];
                            dropItem.Num += int.Parse(tempPacket.rew[i].num);
                            LogStr += "游戏道具 * " + tempPacket.rew[i].num + "\n";
                            DBController.GetInstance().SavePromptData(dropItem);
                            break;
                    }
                }
                // Only the first reward's icon and count go on the day's item; the icon sprite is
                // loaded from Resources using the item id as its name.
                SignInItems[currentIndex].GetComponent<Lorroren_SignInItem>().Status = true;
                SignInItems[currentIndex].GetComponent<Lorroren_SignInItem>().Init(Resources.Load("Textrues/UI/自然/Icon/" + tempPacket.rew[0].iid, typeof(Sprite)) as Sprite, int.Parse(tempPacket.rew[0].num));
                SingInDont_Button.SetActive(true);
                PLayerInfo.GetInstance().InitDisappearTips(LogStr, gameObject.transform.parent, 0);
                PLayerInfo.GetInstance().freshen();
                DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
            },
            (int Error) =>
            {
                // On error, the loading panel closes; nothing is credited and the day's item stays
                // unmarked.
                PLayerInfo.GetInstance().CloseLoadingPanel();
            });
    }

}
