/*
 * Logs in by HTTP with the device ID, account and password, then opens the socket connection to
 * the returned host. Next it loads the player's data. If loading succeeds, it sends the enter-game
 * request and copies gold, diamonds and energy. If loading fails with code 3, it creates a new
 * player instead. Both paths finish by hiding this panel and calling LoadWaiting's Login.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoginUI : MonoBehaviour
{

    public GameObject login;
    public GameObject tips;
    public InputField username;
    public InputField password;
    /// <summary>
    /// Kept so that LoadPlayerDataError, which receives only an error code, can send the create
    /// request for the same player.
    /// </summary>
    string rid;
    public void EnterGame()
    {
    }
    public void Login()
    {
        LoginRequestPacket packet = new LoginRequestPacket();
        packet.rid = SystemInfo.deviceUniqueIdentifier;
        packet.acc = username.text;
        packet.psw = password.text;
        BaseController.GetInstance().GetHttpConnection((int)HttpMethodId.CLIENT_LOGIN, packet,
            delegate(BaseServerPacket serverPacket)
            {
                LoginResponsePacket loginResponsePacket = (LoginResponsePacket)serverPacket;
                StartCoroutine(LoginBySocket(loginResponsePacket));
            }
            , (int errorID) => { this.LoginError(errorID); });

    }

    IEnumerator LoginBySocket(LoginResponsePacket lurp)
    {
        // The socket must be open before any socket request, so LoadPlayerData runs only after
        // this coroutine finishes.
        yield return StartCoroutine(BaseController.GetInstance().SetWebSocketConnecction(lurp.hostname, lurp.port));
        PlayerData.GetInstance().player.ID = lurp.rid;
        rid = lurp.rid;
        LoadPlayerData(lurp.rid);
    }
    void LoginError(int error)
    {
        // Codes 1004 and 1005 both show the same wrong-account-or-password tip. Other codes show
        // nothing.
        if (error == 1004)
        {
            tips.SetActive(true);
            tips.GetComponent<TipsUI>().SetTeps("帐号或密码错误", 0);
            
        }
        if (error == 1005)
        {
            tips.SetActive(true);
            tips.GetComponent<TipsUI>().SetTeps("帐号或密码错误", 0);
            
        }
        
    }

    //加载玩家数据
    void LoadPlayerData(string mrid)
    {
        LoadPlayerDataRequestPacket packet = new LoadPlayerDataRequestPacket();
        packet.data = new LoadPlayerDataRequestPacket.Data(mrid);
        BaseController.GetInstance().GetSocketConnection(LoadPlayerDataRequestPacket.id, packet, true,
            delegate(BaseServerPacket serverPacket)
            {
                // Player data loaded successfully, so the enter-game request follows; its reply
                // supplies the currency values.
                EnterGameRequestPacket enter = new EnterGameRequestPacket();
                enter.data = new EnterGameRequestPacket.Data();
                BaseController.GetInstance().GetSocketConnection(EnterGameRequestPacket.id, enter, true,
                    delegate(BaseServerPacket enterPacket) { OldEnterGame(enterPacket as EnterGameResponsePacket); },
                    ErrorOldEnterGame);
            }, LoadPlayerDataError);
    }
    //获取玩家数据，进入游戏
    public void OldEnterGame(EnterGameResponsePacket egrp)
    {
        Debug.Log("进入游戏");
        PlayerData.GetInstance().player.Gold = egrp.gold;
        PlayerData.GetInstance().player.Diamond = egrp.jewel;
        PlayerData.GetInstance().player.Energy = egrp.power;
        PLayerInfo.GetInstance().freshen();
        this.gameObject.SetActive(false);
        LoadWaiting.getSingle().Login();
    }

    //老玩家获取数据失败
   public void ErrorOldEnterGame(int error)
   {
   }

    //获取数据失败，加载数据
    private void LoadPlayerDataError(int error)
    {
        // Only error 3 leads to creating a new player. Other load errors leave the login panel as
        // it is.
        if (error == 3)
        {
            CreatePlayerRequestPacket packet = new CreatePlayerRequestPacket();
            packet.data = new CreatePlayerRequestPacket.Data(rid);
            PLayerInfo.GetInstance().ShowLoadingPanel();
            BaseController.GetInstance().GetSocketConnection(CreatePlayerRequestPacket.id, packet, false,
                delegate(BaseServerPacket serverPacket)
                {
                    PLayerInfo.GetInstance().CloseLoadingPanel();
                    CreatePlayerResponsePacket cp=serverPacket as CreatePlayerResponsePacket;
                    NewEnterGame(cp);
                }
                , (int errorID) =>
                    {
                        PLayerInfo.GetInstance().CloseLoadingPanel();
                    });
        }
    }
    /// <summary>
    /// The create-player reply is not read; the new player goes straight to loading.
    /// </summary>
    public void NewEnterGame(CreatePlayerResponsePacket cprp)
    {
        this.gameObject.SetActive(false);
        LoadWaiting.getSingle().Login();
        Debug.Log("进入游戏");
    }


    public void Close()
    {
        gameObject.SetActive(false);
    }
}
