using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

/// <summary>
/// The player's speech bubble.
/// </summary>
public class PlayerDialogue : MonoBehaviour
{
    public GameObject bubble;
    public Text messageTxt;

    /// <summary>
    /// Shows the message; with a duration it hides after that many seconds (realtime), and with
    /// pauseGame the game waits paused until someone resumes it.
    /// </summary>
    public IEnumerator StartMess(string message, float duration, bool pauseGame = false)
    {
        messageTxt.text = message;
        bubble.SetActive(true);
        if (pauseGame)
        {
            Singleton<GameSettings>.Instance.PauseGame();
        }
        if (duration > 0)
        {
            yield return new WaitForSecondsRealtime(duration);
            if (messageTxt.text == message)
            {
                bubble.SetActive(false);
            }
        }
    }

    public void VictoryTalk()
    {
        StartCoroutine(StartMess(Lang.instance.getText("victory_" + Random.Range(0, 4)), 2f));
    }

    public void RatingTalk()
    {
        StartCoroutine(StartMess(Lang.instance.getText("rating_" + Random.Range(0, 3)), 3f));
    }
}
