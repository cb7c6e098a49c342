using UnityEngine;

/// <summary>
/// Analytics: events go to the log.
/// </summary>
public class ViralManager : MonoBehaviour
{
    public static ViralManager instance;

    void Awake()
    {
        instance = this;
    }

    public void LogAchievedLevel(int level)
    {
        Debug.Log("Analytics: level_achieved " + level);
    }
}
