/*
 * Drives one entry in a level-select list. Awake registers it in DataLoader.Data.LevelObjList.
 * Init binds it to a Level, sets its number digits and its star, lock and score visuals, and
 * routes its preview camera into a new RenderTexture shown on mrawImage. ShowPapop acts only on
 * open levels: it records this entry as the current level in DataLoader and PLayerInfo and asks
 * CameraMovement to show the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelObj : MonoBehaviour
{
    public Level level;
    private LevelTemplateData levelTemp;
    public Camera mcamera;
    public RawImage mrawImage;
    public RenderTexture renderTexture;
    public LevelPreviewLoader nbs;

    public GameObject kaiqi;
    public GameObject xinxi;
    public Image[] star = new Image[3];
    public Image[] text;
    public Text time;
    public Image Icon;
    private int lid;
    private void Awake()
    {
        DataLoader.Data.LevelObjList.Add(this);
    }
    internal void Init(Level l)
    {

        level = l;
        // levelTemp has to be set before SetLevelName runs, because that method reads
        // levelTemp.Rank.
        levelTemp = LocalStaticData.LevelTemplateDataArray[l.ID];
        SetLevelName(l);
        renderTexture = new RenderTexture(256, 256, 1);
        mcamera.targetTexture = renderTexture;
        mrawImage.texture = renderTexture;
        // Open == 1 marks an unlocked level. Only then is the icon loaded from JsonPath + "Icon/"
        // + JsonName and the info panel shown, and the frame sprite also chooses between the
        // locked and unlocked image by Open.
        if (l.Open == 1)
        {
            Icon.gameObject.SetActive(true);
            string path = levelTemp.JsonPath + "Icon/";
            string name = levelTemp.JsonName;
            Icon.sprite = Resources.Load(path + name, typeof(Sprite)) as Sprite;
            Icon.SetNativeSize();
        }
     
        for (int i = 0; i < star.Length; i++)
        {
            xinxi.SetActive(l.Open == 1);
        }
        // The first l.Stars star images get the earned-star sprite, and the rest keep whatever
        // sprite they already had.
        for (int i = 0; i < l.Stars; i++)
        {
            star[i].sprite = Resources.Load("Textrues/UI/自然/ic_guanqia_star_01", typeof(Sprite)) as Sprite;

        }
        kaiqi.GetComponent<Image>().sprite = l.Open == 0 ? Resources.Load("Textrues/UI/自然/lweikaiqi", typeof(Sprite)) as Sprite : Resources.Load("Textrues/UI/自然/lkaiqi", typeof(Sprite)) as Sprite;
        time.text = l.Sorce.ToString();

    }

    public void ShowPapop()
    {
        if (level.Open == 1)
        {
            SoundController.Sound.Click();
            DataLoader.Data.currentLevel = this;
            PLayerInfo.GetInstance().currentLevelID = level.ID;
            CameraMovement.mcamera.PopUpShow(level);
        }
    }
    
    public void SetLevelName(Level l)
    {
        // IDs whose last four digits are 40 or less get an offset of 0, 40 or 80 by rank, so the
        // numbering continues across ranks. For example, ID 10005 with rank 2 gives lid 10045,
        // drawn as digits 0, 4, 5. Other IDs keep only their last digit.
        if (l.ID % 10000 <= 40)
        {
            switch (levelTemp.Rank)
            {
                case 1:
                    lid = l.ID;
                    break;
                case 2:
                    lid = l.ID + 40;
                    break;
                case 3:
                    lid = l.ID + 80;
                    break;
            }
        }
        else
        {
            lid = l.ID % 10;
        }
        // Each digit picks a locked or unlocked numeral sprite by l.Open. The three lines take the
        // hundreds, tens and units of lid's last four digits.
        text[0].sprite = l.Open == 0 ? Resources.Load("Textrues/UI/自然/num_lock_" + (lid % 10000 /100).ToString(), typeof(Sprite)) as Sprite : Resources.Load("Textrues/UI/自然/num_" + (lid % 10000 / 100).ToString(), typeof(Sprite)) as Sprite;
        text[1].sprite = l.Open == 0 ? Resources.Load("Textrues/UI/自然/num_lock_" + (lid % 10000  % 100 / 10).ToString(), typeof(Sprite)) as Sprite : Resources.Load("Textrues/UI/自然/num_" + (lid % 10000 % 100 / 10).ToString(), typeof(Sprite)) as Sprite;
        text[2].sprite = l.Open == 0 ? Resources.Load("Textrues/UI/自然/num_lock_" + (lid % 10000  % 10).ToString(), typeof(Sprite)) as Sprite : Resources.Load("Textrues/UI/自然/num_" + (lid % 10000  % 10).ToString(), typeof(Sprite)) as Sprite;
        
    }
}
