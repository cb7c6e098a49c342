/*
 * Shows village level and XP in town and raises the level when the XP goal is met. It reads and
 * writes the same two keys that MissionManager uses for quest order and Fp, so mission progress
 * becomes town XP. The "Load" event restores both values, sizes the slider, levels up once if the
 * saved XP meets the goal, and may schedule a rating prompt; the "Save" event writes both values
 * back.
 */
using MoreMountains.Tools;
using SIS;
using UnityEngine;
using UnityEngine.UI;

public class TownManager : MonoBehaviour, MMEventListener<MMGameEvent>
{
    /// <summary>
    /// Defaults to 1 when no saved quest order exists.
    /// </summary>
    private int curLevel = 1;
    public Slider XpSlider;
    private int curXP;
    private int xpRequired;
    public Text txtLv;
    public GameObject levelupObj;
    public Text lvUpTxt;
    public static TownManager instance;
    /// <summary>
    /// Kept equal to MissionManager.FoodBase so both compute the same goal for the same level.
    /// </summary>
    private static int FoodBase = 12;


    #region event
    private void OnEnable()
    {
        instance = this;
        this.MMEventStartListening();
    }

    private void OnDisable()
    {
        this.MMEventStopListening();
    }

    public void OnMMEvent(MMGameEvent gameEvent)
    {
        if (gameEvent.EventName == "Save")
        {
            Save();
        }
        else if (gameEvent.EventName == "Load")
        {
            Load();
        }
    }
    #endregion

    private void Load()
    {
        if (ES2.Exists("non_del.txt?tag=CurrentQuestOrder"))
            curLevel = ES2.Load<int>("non_del.txt?tag=CurrentQuestOrder");

        // Same triangular goal as MissionManager: level 4 gives 4*5/2*12 = 120.
        xpRequired = (curLevel * (curLevel + 1)) / 2 * FoodBase;
        if (ES2.Exists("non_del.txt?tag=CurrentFp"))
            curXP = ES2.Load<int>("non_del.txt?tag=CurrentFp");

        XpSlider.maxValue = xpRequired;
        XpSlider.value = curXP;
        txtLv.text = "Village - lv." + curLevel;

        // One level-up at most per load, even if the saved XP covers more than one level.
        if (curXP >= xpRequired)
            LevelUp();

        // Prompt only from level 4 on and only while no "Rated" value is saved; it fires 8 seconds
        // later.
        if(!ES2.Exists("non_del.txt?tag=Rated") && curLevel >= 4)
        {
            Singleton<GameSettings>.Instance.player._playerDialog.Invoke("RatingTalk", 8f);
        }
    }
    

    void Save()
    {
        ES2.Save(curXP, "non_del.txt?tag=CurrentFp");
        ES2.Save(curLevel, "non_del.txt?tag=CurrentQuestOrder");
    }

    public void LevelUp()
    {
        // XP resets to zero, so any surplus over the goal does not carry into the next level.
        curXP = 0;
        curLevel++;
        xpRequired = (curLevel * (curLevel + 1)) / 2 * FoodBase;
        XpSlider.maxValue = xpRequired;
        XpSlider.value = curXP;
        txtLv.text = "Village - lv." + curLevel;
        levelupObj.SetActive(true);
        lvUpTxt.text = curLevel.ToString();
        // The level-up banner hides itself after 4 seconds.
        Invoke("CloseLeveUpPanel", 4f);
        InventoriesManager.IncreaseTechnic(GetTechnicPoint(curLevel));
        ViralManager.instance.LogAchievedLevel(curLevel);
    }

    private void CloseLeveUpPanel()
    {
        levelupObj.SetActive(false);
    }

    public int GetCurLv()
    {
        return curLevel;
    }

    public int GetCurXp()
    {
        return curXP;
    }

    private int GetTechnicPoint(int i)
    {
        float per = 0.0339f;
        int rate = 1;
        // Rounds 1 + (level - 1) * 0.0339: level 15 gives 1.47, so 1, and level 16 gives 1.51, so
        // 2.
        return Mathf.RoundToInt(rate + (i - 1) * per);
    }
}
