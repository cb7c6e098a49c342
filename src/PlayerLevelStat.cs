using UnityEngine;

/// <summary>
/// The player's level from its experience, kept between runs, and what this mission added.
/// </summary>
[System.Serializable]
public class PlayerLevelStat
{
    const string SaveKey = "non_del.txt?tag=PlayerExp";
    public int exp;
    private int startLevel = 1;
    private int expGain;
    private bool isTutor;

    /// <summary>
    /// Experience needed to reach level n from level 1: 50 x n(n-1)/2.
    /// </summary>
    public static int ExpForLevel(int level)
    {
        return 50 * level * (level - 1) / 2;
    }

    public void Load()
    {
        if (ES2.Exists(SaveKey))
        {
            exp = ES2.Load<int>(SaveKey);
        }
        startLevel = GetCurLevel();
        expGain = 0;
    }

    public void Save()
    {
        if (!isTutor)
        {
            ES2.Save(exp, SaveKey);
        }
    }

    public void AddExp(int amount)
    {
        exp += amount;
        expGain += amount;
    }

    public int GetCurLevel()
    {
        int level = 1;
        while (exp >= ExpForLevel(level + 1))
        {
            level++;
        }
        return level;
    }

    public int GetLvUpCount()
    {
        return GetCurLevel() - startLevel;
    }

    public int GetExpGain()
    {
        return expGain;
    }

    /// <summary>
    /// The tutorial starts from level 1 and keeps nothing.
    /// </summary>
    public void SetupTutor()
    {
        isTutor = true;
        exp = 0;
        expGain = 0;
        startLevel = 1;
    }

    /// <summary>
    /// Base stats grow with the level: 100 HP and 10 damage at level 1.
    /// </summary>
    public LevelStruct GetLevelStruct()
    {
        int level = GetCurLevel();
        return new LevelStruct { maxHealth = 100 + (level - 1) * 20, damage = 10 + (level - 1) * 2 };
    }
}
