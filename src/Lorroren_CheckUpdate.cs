/*
 * Asks the server whether a client update exists and, if it does, shows a panel with the package
 * size and the notice text. The update button downloads the package with WWW, and Update mirrors
 * the download's progress on a text and a fill bar. The bytes are written to a fixed file under
 * persistentDataPath, and on Android that file is handed to the system installer. An error reply
 * from the check ends the flow and destroys this object, while the quit button records a statistic
 * and closes the app. downloadPath and PackageSize are filled by the success callback, so
 * OnUpdateButtonClick relies on it having run first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;

public class Lorroren_CheckUpdate : MonoBehaviour
{
    public GameObject UpdatePanel;
    public GameObject LoadingIcon;
    public GameObject Context;

    public Text ProgressText;
    public Text tipsText;
    public Text ConentText;
    public GameObject ProgressBG;
    public Image ProgressFG;
    public GameObject[] CheckUpdateObject;
    private WWW downloadOperation;

    private string downloadPath=string.Empty;
    private string PackageSize=string.Empty;

    void Start()
    {
        print("当前版本号===>" + Application.version);
        StartCoroutine(CheckUpdateWhithVersion());
    }

    IEnumerator CheckUpdateWhithVersion()
    {
        // The channel id sent is PlaceIndex plus one, as a string, and the platform id is fixed at
        // 1.
        RequestProtocol rp = new RequestProtocol((Lorroren_GameDataStatisticalAnalysis.PlaceIndex+ 1).ToString(), Application.version, 1);
        // The coroutine only issues the request; the success or error delegate runs later, when
        // the reply arrives.
        BaseController.GetInstance().GetHttpConnection((int)HttpMethodId.CLIENT_UPDATE, rp,
            delegate (BaseServerPacket packet)
            {
                ProtocolResponsePacket returnPacket = packet as ProtocolResponsePacket;
                Lorroren_GameDataStatisticalAnalysis._Instince.Update_DataStatisical(Lorroren_GameDataStatisticalAnalysis.M_CheckUpdateState.CheckUpdateSuccess);

                LoadingIcon.SetActive(false);
                Context.SetActive(false);

                // A package left from an older update or a failed download is not this one's.
                new FileInfo(Application.persistentDataPath + "/MagicCubeUpdata.apk").Delete();
                downloadPath = returnPacket.url.ToString();
                PackageSize = returnPacket.size.ToString();
                print("下载链接===>" + downloadPath + "|包大小===>" + PackageSize);
                tipsText.text ="建议在wifi下更新以节省流量,更新包 <color=red>"+ PackageSize+ "</color> MB";
                ConentText.text = returnPacket.notice.content.ToString();
                UpdatePanel.SetActive(true);
            }, delegate (int errorID)
            {
                // Code 1010 is handled as "no update". A leftover package is deleted, and the
                // statistic is logged only when that file existed.
                if (errorID == 1010)
                {
                    print("不更新APK");
                    FileInfo info = new FileInfo(Application.persistentDataPath + "/MagicCubeUpdata.apk");
                    if (info.Exists)
                    {
                        Lorroren_GameDataStatisticalAnalysis._Instince.Update_DataStatisical(Lorroren_GameDataStatisticalAnalysis.M_CheckUpdateState.NoUpDateGoHome);
                        info.Delete();
                    }
                    else
                        info = null;
                }
                else if (errorID == 1011)
                {
                    print("渠道号错误");
                }
                // No update to offer, or the check failed: the check closes and the login goes on.
                Destroy(gameObject, 0.2f);
            });

        yield return 0;

    }

    public void OnUpdateButtonClick()
    {
        ProgressBG.SetActive(true);
        ProgressText.gameObject.SetActive(true);
        for (int i = 0; i < CheckUpdateObject.Length; i++)
        {
            CheckUpdateObject[i].SetActive(false);
        }
        // The path is passed without its extension because DownloadAPK appends ".apk", which
        // yields the same file that the success callback deletes.
        StartCoroutine(DownloadAPK(downloadPath, Application.persistentDataPath + "/MagicCubeUpdata"));
    }

    public void OnQuitButtonClick()
    {
        Lorroren_GameDataStatisticalAnalysis._Instince.Update_DataStatisical(Lorroren_GameDataStatisticalAnalysis.M_CheckUpdateState.NoUpDateQuitGame);

        Invoke("waitQuitGame", 0.2f);
    }

    public void waitQuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Polls the running download each frame. For example, a progress of 0.42 shows "42%" and a
    /// fill of 0.42.
    /// </summary>
    void Update()
    {
        if (downloadOperation != null && !downloadOperation.isDone && ProgressText != null)
        {
            ProgressText.text = string.Format("下载进度:{0:D}%", (int)(downloadOperation.progress * 100d));
            ProgressFG.fillAmount = downloadOperation.progress * 1;
        }
    }

    public IEnumerator DownloadAPK(string url, string localPath)
    {
        FileInfo fi = new FileInfo(localPath + ".apk");
        // An existing file is installed directly, without downloading it again.
        if (fi.Exists)
        {
            ProgressText.text = string.Format("下载进度:{0:D}%", 100);
            ProgressFG.fillAmount = 1;
            print("文件存在");
            if (Application.platform == RuntimePlatform.Android)
            {
                // The plain intent is tried first; only if it throws is it retried with the
                // explicit installer activity.
                if (InstallAPK(localPath + ".apk", true) == false)
                    InstallAPK(localPath + ".apk", false);
            }
        }
        else {
            downloadOperation = new WWW(url);
            yield return downloadOperation;
            if (downloadOperation.error != null)
            {
                // Nothing is saved; the buttons come back to try again or quit.
                ProgressText.text = "下载失败,请重试";
                for (int i = 0; i < CheckUpdateObject.Length; i++)
                {
                    CheckUpdateObject[i].SetActive(true);
                }
                yield break;
            }
            ProgressText.text = "正在解压安装包...";
            ProgressFG.fillAmount = 1;
            yield return new WaitForSeconds(0.1f);
            byte[] apkBytes = downloadOperation.bytes;
            print(localPath + ".apk");
            // FileMode.Create overwrites any file already at that path.
            FileStream fs = new FileStream(localPath + ".apk", FileMode.Create);
            fs.Write(apkBytes, 0, apkBytes.Length);
            fs.Flush();
            fs.Close();
            fs.Dispose();
            apkBytes = null;
            // Clearing the WWW reference keeps Update from writing progress over the "ready to
            // install" text.
            downloadOperation = null;
            ProgressText.text = "准备安装...";
            if (Application.platform == RuntimePlatform.Android)
            {
                if (InstallAPK(localPath + ".apk", true) == false)
                    InstallAPK(localPath + ".apk", false);
            }
        }
    }

    /// <summary>
    /// Builds an ACTION_VIEW intent on a file URI with the APK MIME type and starts it from Unity's
    /// current activity. Any Java or JNI exception is logged and turned into false.
    /// </summary>
    public bool InstallAPK(string path, bool bReTry)
    {
        try
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

            string kACTIONVIEW = intentClass.GetStatic<string>("ACTION_VIEW");

            int kFLAGACTIVITYNEWTASK = intentClass.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");

            AndroidJavaObject intentObject =
                new AndroidJavaObject("android.content.Intent",
                                      new object[] { kACTIONVIEW });

            AndroidJavaObject fileObject =
                new AndroidJavaObject("java.io.File", new object[] { path });

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

            AndroidJavaObject uriObject =
                uriClass.CallStatic<AndroidJavaObject>("fromFile", new object[] { fileObject });

            intentObject.Call<AndroidJavaObject>("setDataAndType", new object[]{uriObject,
            "application/vnd.android.package-archive"});

            // The retry adds FLAG_ACTIVITY_NEW_TASK and targets the package installer's activity
            // by name.
            if (!bReTry)
            {
                intentObject.Call<AndroidJavaObject>("addFlags", new object[] { kFLAGACTIVITYNEWTASK });

                intentObject.Call<AndroidJavaObject>("setClassName", new object[] { "com.android.packageinstaller", "com.android.packageinstaller.PackageInstallerActivity" });
            }

            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObject);

            Debug.Log("Install New Apk Ok");

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("Error Install APK:" + e.Message + " -- " + e.StackTrace + "  bRetry=" + bReTry);
            return false;
        }
    }
}
