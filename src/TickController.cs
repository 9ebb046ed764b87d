/*
 * Detects a lost connection: after a five-second delay it sends a tick request every five seconds,
 * and FixedUpdate adds elapsed time to Connectiontime while isConnecct is set. A tick reply resets
 * the time to 0; once it passes 30 seconds without one, a lost-connection tip is shown and
 * isConnecct is cleared, which stops both the counting and the check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class TickController : MonoBehaviour
{
    public static float Connectiontime;//总计时
    public static bool isWait = false;
    /// <summary>
    /// Besides resetting the timer, setting isConnecct again means a reply arriving after the
    /// lost-connection tip restarts the timing.
    /// </summary>
    BaseConnection.CompleteFunction OnConnectionComplete = (BaseServerPacket packet) => {
        PLayerInfo.GetInstance().CloseLoadingPanel();
        GameConnectionTickResponsePacket p = (GameConnectionTickResponsePacket)packet;
        Connectiontime = 0; isConnecct = true;
    };
    /// <summary>
    /// An error only closes the loading panel and leaves Connectiontime running, so failed ticks
    /// still lead to the tip after 30 seconds.
    /// </summary>
    BaseConnection.ErrorFunction OnConnectionError = (int errorID) => {
        PLayerInfo.GetInstance().CloseLoadingPanel();
    };
    //判断是否具有连接的标记
    public static bool isConnecct = true;
	public static bool isWait1 = true;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(5);
        //掉线检测时间设置
        InvokeRepeating("GameTick", 0, 5);
    }
    public void GameTick()
    {
        // While isWait is set no tick is sent; the timeout check in FixedUpdate still runs.
        if (!isWait) {
            GameConnectionTickRequestPacket tick = new GameConnectionTickRequestPacket();
            tick.data = new GameConnectionTickRequestPacket.Data();
            BaseController.GetInstance().GetSocketConnection(GameConnectionTickResponsePacket.opCode, tick, true, OnConnectionComplete, OnConnectionError);
        }
    }
    public void FixedUpdate()
    {
        {
            if (isConnecct)
            {
                // Time.deltaTime read inside FixedUpdate is the fixed step, so the total tracks
                // seconds.
                Connectiontime += Time.deltaTime;
            }
            //显示连接丢失界面
            if (Connectiontime > 30 && isConnecct)
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
                //丢失过连接后 不再判断
                PLayerInfo.GetInstance().InitTips("已失去连接,请退出并连接网络后重试", null, 1);
                isConnecct = false;
            }
        }
    }
}
