/// <summary>
/// Base stats of one player level, handed to CharacterStats.Initialize.
/// </summary>
[System.Serializable]
public struct LevelStruct
{
    public float maxHealth;
    public float damage;
}
