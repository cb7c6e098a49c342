using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The modal message box and the confirm box with its yes button.
/// </summary>
public class MessageManager : MonoBehaviour
{
    public static MessageManager instance;
    public GameObject messagePanel, confirmPanel, successObj;
    public Text titleTxt, messageTxt;
    public Text confirmTitleTxt, confirmMessageTxt, yesLabelTxt;
    public Button yesBtn;

    void Awake()
    {
        instance = this;
    }

    public void ShowMessage(string title, string message)
    {
        titleTxt.text = title;
        messageTxt.text = message;
        messagePanel.SetActive(true);
    }

    /// <summary>
    /// The caller adds its own listener to yesBtn, so the old ones are cleared here.
    /// </summary>
    public void ShowConfirmBox(string title, string message, string yesLabel)
    {
        confirmTitleTxt.text = title;
        confirmMessageTxt.text = message;
        yesLabelTxt.text = yesLabel;
        yesBtn.onClick.RemoveAllListeners();
        yesBtn.onClick.AddListener(() => confirmPanel.SetActive(false));
        confirmPanel.SetActive(true);
    }

    public void Success()
    {
        successObj.SetActive(true);
    }
}
