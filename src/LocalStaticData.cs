/*
 * Loads the game's static tables and the player's starting data from binary files under
 * StreamingAssets and keeps them in static state. LoadLocalData and LoadPlayerData are coroutines:
 * each fetches its .bin file with WWW, then hands the bytes to ParseFile or ParsePlayDataFile,
 * which build objects from class names through reflection. Static table rows land in one
 * dictionary per type via AddToDictionary; player rows are merged into the shared PlayerData
 * instance via InitPlayerData, which is then written once as PlayerJson.txt in persistentDataPath.
 * The remaining helpers read, delete and roll back the JSON files kept there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using LitJson;

public class LocalStaticData : MonoBehaviour 
{
	
    private static string filePath = string.Empty;//存储路径
    /// <summary>
    /// LoadLocalData fetches these in this order; each name must match a .bin file under bin/, and
    /// the class names inside must be types AddToDictionary checks for, or their rows are dropped.
    /// </summary>
    private static string[] fileNames={"LevelTemplateData","StageTemplateData","PromptTemplateData","CurrencyTemplateData","DailyTemplateData"};//要读取的表
    private static string playerDataPath = string.Empty;//玩家数据存储路径
    private static string playerDataFile = "PlayerData";//玩家数据文件名称
    private static Hashtable conHashTabel=new Hashtable();
    //根据表名称将数据存储到相应的字典
    public static Dictionary<int, LevelTemplateData> LevelTemplateDataArray = new Dictionary<int, LevelTemplateData>();
    /// <summary>
    /// Keys come from each row's first column; nothing in this class clears these dictionaries, so
    /// they keep their rows for the life of the app.
    /// </summary>
    public static Dictionary<int, StageTemplateData> StageTemplateDataArray = new Dictionary<int, StageTemplateData>();
    public static Dictionary<int, PromptTemplateData> PromptTemplateDataArray = new Dictionary<int, PromptTemplateData>();
    public static Dictionary<int, CurrencyTemplateData> CurrencyTemplateDataArray = new Dictionary<int, CurrencyTemplateData>();
    public static Dictionary<int, DailyTemplateData> DailyTemplateDataArray = new Dictionary<int, DailyTemplateData>();

    /// <summary>
    /// Shared by every ParsePlayDataFile call; rows accumulate into it and CreatePlayJson
    /// serializes it.
    /// </summary>
    private static PlayerData pd = new PlayerData();//玩家数据类

    /// <summary>
    /// 根据类名存储字典数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="obj"></param>
    public static void AddToDictionary(object id,object obj)
    {
        // Each check compares the exact runtime type, so an object of any other type falls through
        // every branch and is dropped. The id must be a boxed int, because the (int) cast unboxes;
        // a boxed Int64 key from a long first column throws InvalidCastException. Dictionary.Add
        // also throws when a key repeats, e.g. two rows that both carry ID 5.
        if (obj.GetType() == typeof(LevelTemplateData))
        {
            LevelTemplateData ltdata = (LevelTemplateData)obj;
            LevelTemplateDataArray.Add((int)id, ltdata);
        }

        if (obj.GetType() == typeof(StageTemplateData))
        {
            StageTemplateData stdata = (StageTemplateData)obj;
            StageTemplateDataArray.Add((int)id, stdata);
        }
        if (obj.GetType() == typeof(PromptTemplateData))
        {
            PromptTemplateData ptdata = (PromptTemplateData)obj;
            PromptTemplateDataArray.Add((int)id, ptdata);
        }

        if (obj.GetType() == typeof(CurrencyTemplateData))
        {
            CurrencyTemplateData ctdata = (CurrencyTemplateData)obj;
            CurrencyTemplateDataArray.Add((int)id, ctdata);
        }
        if (obj.GetType() == typeof(DailyTemplateData))
        {
            DailyTemplateData dtdata = (DailyTemplateData)obj;
            DailyTemplateDataArray.Add((int)id, dtdata);
        }
        
    }
    /// <summary>
    /// 加载本地数据，将静态数据表转为二进制文件，读取后存储到字典
    /// </summary>
    /// <returns></returns>
    public static IEnumerator LoadLocalData()
    {
        filePath = GetStreamingAssetsPath()+ "bin/";

        // Rows are added with Dictionary.Add, so running this coroutine a second time throws on
        // the first ID already loaded.
        for (int i = 0; i < fileNames.Length; i++)
        {
            WWW www = new WWW(filePath + fileNames[i] + ".bin");

            // Suspends the coroutine until the download finishes, so files are parsed one after
            // another in fileNames order; the caller has to run it with StartCoroutine.
            yield return www;

            ParseFile(www.bytes, www.url);
            www.Dispose();
        }
    }
    /// <summary>
    /// 加载玩家数据
    /// </summary>
    /// <returns></returns>
    public static IEnumerator LoadPlayerData()
    {
        // Declared locally, so the static playerDataPath field stays empty.
        string playerDataPath = GetStreamingAssetsPath() + "playerData/";

        WWW www = new WWW(playerDataPath + playerDataFile + ".bin");

        yield return www;

        // Parsing also writes PlayerJson.txt when it is absent, so this coroutine is what creates
        // the save file on first launch.
        ParsePlayDataFile(www.bytes, www.url);
        www.Dispose();
    }
    /// <summary>
    /// 读取二进制文件，转到字典中
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="filePath"></param>
    public static void ParseFile(byte[] bytes, string filePath)
    {
        // Each block names its class as text; CreateInstance looks that name up in the running
        // assembly, so it must be the type's full name.
        Assembly asm = Assembly.GetExecutingAssembly();  //得到当前程序集   

        ByteArray ba = new ByteArray(bytes);


        // Layout read below: an int block count, then per block a UTF class name, an int row count
        // and an int column count, followed by each row's values in column order. E.g. one block
        // naming StageTemplateData with count 3 and paramendsLength 7 yields three objects of
        // seven values each.
        int collection = ba.readInt();

        for (int i = 0; i != collection; ++i)
        {
            string className = ba.readUTF();
            int count = ba.readInt();
            int paramendsLength = ba.readInt();

            for (int j = 0; j != count; ++j)
            {
                // One fresh instance per row; for an unknown class name CreateInstance returns
                // null and the break abandons the rest of that block's rows.
                object obj = asm.CreateInstance(className);//字典内容值

                if (null == obj)
                {
                    break;
                }

                // GetFields lists the type's public fields, and value l is assigned to fis[l]; a
                // column with no field at that index reads no bytes.
                FieldInfo[] fis = obj.GetType().GetFields();

                // Stays the boxed int 0 when the first field is neither int nor long.
                object k = 0; //字典key值
                for (int l = 0; l != paramendsLength; ++l)
                {
                    if (l < fis.Length)
                    {
                        // The first column is the key: only int and long are read here, and the
                        // value goes both into the field and into k.
                        if (l == 0)//确定字典key值 
                        {
                            if (fis[l].FieldType == typeof(int))
                            {
                                int tmp = ba.readInt();
                                if (l == 0)
                                {
                                    k = tmp;
                                }
                                fis[l].SetValue(obj, tmp);
                            }
                            else if (fis[l].FieldType == typeof(Int64))
                            {
                                Int64 tmp = ba.readLong();
                                if (l == 0)
                                {
                                    k = tmp;
                                }

                                fis[l].SetValue(obj, tmp);
                            }
                        }
                        else
                        {

                            // Each type has a fixed encoding: int and long as binary numbers,
                            // string as UTF, float and double as text; a field of any other type
                            // reads no bytes.
                            if (fis[l].FieldType == typeof(int))
                            {
                                int tmp = ba.readInt();
                                fis[l].SetValue(obj, tmp);
                            }
                            else if (fis[l].FieldType == typeof(string))
                            {
                                fis[l].SetValue(obj, ba.readUTF());
                            }
                            else if (fis[l].FieldType == typeof(float))
                            {
                                // Floats and doubles are stored as text with a decimal point,
                                // read in the invariant culture whatever the device's locale.
                                string tmp = ba.readUTF();
                                fis[l].SetValue(obj, float.Parse(tmp, CultureInfo.InvariantCulture));
                            }
                            else if (fis[l].FieldType == typeof(double))
                            {
                                string tmp = ba.readUTF();
                                fis[l].SetValue(obj, double.Parse(tmp, CultureInfo.InvariantCulture));
                            }
                            else if (fis[l].FieldType == typeof(Int64))
                            {
                                fis[l].SetValue(obj, ba.readLong());
                            }
                        }
                    }
                }
                // Also runs when no key was read, in which case the row is filed under 0.
                AddToDictionary(k, obj);//添加到相应数据表的字典中
                
            }
        }
    }
    /// <summary>
    /// 玩家二机制数据处理
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="filePath"></param>
    public static void ParsePlayDataFile(byte[] bytes, string filePath)
    {
        // Same block layout as ParseFile, but no column is treated as a key: column 0 goes through
        // the same type switch as the rest, and each finished row is passed to InitPlayerData
        // instead of a dictionary.
        Assembly asm = Assembly.GetExecutingAssembly();  //得到当前程序集   

        ByteArray ba = new ByteArray(bytes);


        int collection = ba.readInt();

        for (int i = 0; i != collection; ++i)
        {
            string className = ba.readUTF();
            int count = ba.readInt();
            int paramendsLength = ba.readInt();

            for (int j = 0; j != count; ++j)
            {
                object obj = asm.CreateInstance(className);//字典内容值

                if (null == obj)
                {
                    break;
                }

                FieldInfo[] fis = obj.GetType().GetFields();

                object k = 0; //字典key值
                for (int l = 0; l != paramendsLength; ++l)
                {
                    if (l < fis.Length)
                    {

                        if (fis[l].FieldType == typeof(int))
                        {
                            int tmp = ba.readInt();
                            fis[l].SetValue(obj, tmp);
                        }

                        else if (fis[l].FieldType == typeof(string))
                        {
                            fis[l].SetValue(obj, ba.readUTF());
                        }
                        else if (fis[l].FieldType == typeof(float))
                        {
                            string tmp = ba.readUTF();
                            fis[l].SetValue(obj, float.Parse(tmp, CultureInfo.InvariantCulture));
                        }
                        else if (fis[l].FieldType == typeof(double))
                        {
                            string tmp = ba.readUTF();
                            fis[l].SetValue(obj, double.Parse(tmp, CultureInfo.InvariantCulture));
                        }
                        else if (fis[l].FieldType == typeof(Int64))
                        {
                            fis[l].SetValue(obj, ba.readLong());
                        }
                    }
                }
                //玩家数据初始化
                InitPlayerData(obj);


            }
        }

        //创建玩家数据json文件
        CreatePlayJson(pd, Application.persistentDataPath, "PlayerJson.txt");
    }

    #region 判断用户操作系统
    public static bool IsEditor()
    {
        // Only the Windows and macOS editors count here.
        return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
    }

    /// <summary>
    /// Builds the base for WWW URLs, always ending in a slash.
    /// </summary>
    public static string GetStreamingAssetsPath()
    {
        string path = string.Empty;
        if (IsEditor())
        {
            path = "file://" + Application.streamingAssetsPath + "/";
            
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
        {
            path = "file://" + Application.streamingAssetsPath + "/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.streamingAssetsPath + "/";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = "file://" + Application.streamingAssetsPath + "/";
        }
        return path;
    }
    #endregion

    #region 文件操作
    /// <summary>
    /// 创建文件
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="name">文件名</param>
    /// <param name="info">内容</param>
    private static void CreateFile(string path, string name, string info)
    {
        StreamWriter sw;
        FileInfo t = new FileInfo(path + "//" + name);
        // Appends when the file exists, so each call adds one more line instead of replacing the
        // content.
        if (!t.Exists)
        {
            //如果此文件不存在则创建
            sw = t.CreateText();
        }
        else
        {
            //如果此文件存在则打开
            sw = t.AppendText();
        }
        //以行的形式写入信息
        sw.WriteLine(info);
        //关闭流
        sw.Close();
        //销毁流
        sw.Dispose();
    }
    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="name">文件名</param>
    private static void DeleteFile(string path, string name)
    {
        // File.Delete raises no error for a missing file, so the Delete*PlayerJson methods can run
        // whether or not their file exists.
        File.Delete(path + "//" + name);
    }
    /// <summary>
    /// 替换文件
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="sourceName">名字1</param>
    /// <param name="destinationName">名字2</param>
    /// <param name="backupName">名字3</param>
    private static void ReplaceFile(string path, string sourceName, string destinationName, string backupName)
    {
        // sourceName's content replaces destinationName, destinationName's previous content goes to
        // backupName, and then backupName is deleted.
        File.Replace(path + "//" + sourceName, path + "//" + destinationName, path + "//" + backupName);
        File.Delete(path + "//" + backupName);
    }
    /// <summary>
    /// 创建玩家数据的json文件，如果已经存在则不再重新创建
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    public static void CreatePlayJson(PlayerData pd, string path, string name)
    {

        FileInfo fi = new FileInfo(path + "//" + name);
        // Only the first run writes anything: if PlayerJson.txt already exists, the data is
        // neither serialized nor passed to PlayerData.GetSingle.
        if (!fi.Exists)
        {
            StreamWriter sr = fi.CreateText();
            // Replaces whatever player ID came from the binary data with the device identifier
            // before serialization.
            pd.player.ID = SystemInfo.deviceUniqueIdentifier;
            string info = JsonMapper.ToJson(pd);//将玩家数据json添加到文件中
            PlayerData.GetSingle(info);
            sr.WriteLine(info);
            sr.Close();
            sr.Dispose();
        }
    }
    /// <summary>
    /// 删除玩家数据
    /// </summary>
    public static void DeletePlayerJson()
    {
        DeleteFile(Application.persistentDataPath, "PlayerJson.txt");
    }
    /// <summary>
    /// 删除本地保存的玩家数据
    /// </summary>
    public static void DeleteLPlayerJson()
    {
        DeleteFile(Application.persistentDataPath, "LPlayerJson.txt");
    }
    public static void DeleteBackPlayerJson()
    {
        DeleteFile(Application.persistentDataPath, "BackPlayerJson.txt");
    }
    /// <summary>
    /// 数据回滚
    /// </summary>
    public static void RollPlayerJson()
    {
        // After this, BackPlayerJson.txt and LPlayerJson.txt are both gone, so LoadLdata returns
        // null and a second roll throws unless a new BackPlayerJson.txt has been written;
        // File.Replace also throws if PlayerJson.txt is missing.
        ReplaceFile(Application.persistentDataPath, "BackPlayerJson.txt", "PlayerJson.txt", "LPlayerJson.txt");
    }

    /// <summary>
    /// json数据序列化
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="filePath"></param>
    private static void SaveJsonFile(string filePath, byte[] bytes)
    {
        // FileMode.Create truncates an existing file, so the Seek to End lands at 0 and the bytes
        // replace the old content; e.g. a 40-byte file rewritten with 10 bytes ends up 10 bytes
        // long.
        FileStream playerfs = new FileStream(filePath, FileMode.Create);
        playerfs.Seek(0, SeekOrigin.End);
        playerfs.Write(bytes, 0, bytes.Length);
        playerfs.Close();

    }
    /// <summary>
    /// 读取json数据
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static string ReadJsonFile(string filePath)
    {
        string jsonstr;
        StreamReader sr = new StreamReader(filePath, false);
        // Returns only the first line, matching the single WriteLine in CreatePlayJson; on an
        // empty file ReadLine returns null and the ToString call throws NullReferenceException.
        jsonstr = sr.ReadLine().ToString();
        sr.Close();
        return jsonstr;
    }
    /// <summary>
    /// 读取json数据2
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static string ReadJsonFileToEnd(string filePath)
    {
        string jsonstr;
        StreamReader sr = new StreamReader(filePath, false);
        // Keeps every line, for files holding more than one, such as those CreateFile appends to.
        jsonstr = sr.ReadToEnd();
        sr.Close();
        return jsonstr;
    }
    /// <summary>
    /// 将数据写入到玩家数据类中
    /// </summary>
    /// <param name="obj"></param>
    public static void InitPlayerData(object obj)
    {
        // Exact type checks route each row: Player fields are copied one by one into the existing
        // pd.player, leaving Energy and FullTime untouched, while Stage, Level and Prompt rows are
        // stored whole under their ID as text, e.g. level 12 under "12". Rows of any other type
        // are ignored.
        if (obj.GetType() == typeof(Player))
        {

            Player player = (Player)obj;
            pd.player.ID = player.ID;
            pd.player.Gold = player.Gold;
            pd.player.Diamond = player.Diamond;
            pd.player.Stars = player.Stars;
            pd.player.MaxStageID = player.MaxStageID;
            pd.player.HelpStep = player.HelpStep;
        }
        else if (obj.GetType() == typeof(Stage))
        {

            Stage stage = (Stage)obj;
            pd.stageList.Add(stage.ID.ToString(), stage);
        }
        else if (obj.GetType() == typeof(Level))
        {

            Level level = (Level)obj;
            pd.levelList.Add(level.ID.ToString(), level);
        }
        else if (obj.GetType() == typeof(Prompt))
        {

            Prompt prompt = (Prompt)obj;
            pd.promptList.Add(prompt.ID.ToString(), prompt);
        }
    }
    /// <summary>
    /// 加载本地玩家道具
    /// </summary>
    public static void LoadLocalPlayerData()
    {
    }
    /// <summary>
    /// 加载本地玩家道具
    /// </summary>
    /// <returns></returns>
    public static string LoadLdata()
    {
        string data = null;     //存储Json数据
        // Returns null when LPlayerJson.txt is absent; readFile also yields null if opening fails.
        if (File.Exists(Application.persistentDataPath + "/LPlayerJson.txt"))//判断文件是否存在
        {
            data = readFile(Application.persistentDataPath, "LPlayerJson.txt");
        }
        return data;
    }
    private static string readFile(string path, string name)
    {
        //使用流的形式读取
        StreamReader sr = null;
        // Only opening is inside the try; an error while reading still propagates to the caller.
        try { sr = File.OpenText(path + "//" + name); }
        catch (Exception)
        {
            //路径与名称未找到文件则直接返回空
            return null;
        }
        string str = sr.ReadToEnd();
        sr.Close();
        return str;
    }
    #endregion
}
