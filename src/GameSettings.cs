using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;

/// <summary>
/// The scene's game state: the player, pause and resume, fades, and going to town. It raises
/// "Load" then "AfterLoad" when the scene starts, and "BeforeSave" then "Save" before it leaves.
/// </summary>
public class GameSettings : Singleton<GameSettings>
{
    public Player player;
    public CanvasGroup fadePanel;
    public CanvasGroup uiControl;
    public string townScene = "Town";
    public float fadeDuration = 0.5f;

    /// <summary>
    /// Set when a mission ends, so the town restocks the shops and settles the loot; it outlives
    /// the scene.
    /// </summary>
    private static bool embrakStatus;

    void Start()
    {
        MMEventManager.TriggerEvent(new MMGameEvent("Load"));
        MMEventManager.TriggerEvent(new MMGameEvent("AfterLoad"));
    }

    public void SaveGame()
    {
        MMEventManager.TriggerEvent(new MMGameEvent("BeforeSave"));
        MMEventManager.TriggerEvent(new MMGameEvent("Save"));
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Shows the fade panel and fades it out again.
    /// </summary>
    public void FadeIn()
    {
        fadePanel.alpha = 1;
        StartCoroutine(MMFade.FadeCanvasGroup(fadePanel, fadeDuration, 0f));
    }

    public void FadeUIControl(float alpha)
    {
        uiControl.blocksRaycasts = alpha > 0;
        StartCoroutine(MMFade.FadeCanvasGroup(uiControl, fadeDuration, alpha));
    }

    public void GoTown()
    {
        SetEmbrakStatus(true);
        ResumeGame();
        SaveGame();
        SceneManager.LoadScene(townScene);
    }

    public bool GetEmbrakStatus()
    {
        return embrakStatus;
    }

    public void SetEmbrakStatus(bool status)
    {
        embrakStatus = status;
    }

    void OnApplicationQuit()
    {
        SaveGame();
    }
}
