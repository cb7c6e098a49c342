using UnityEngine;

/// <summary>
/// Base of the popups; closing hides the popup.
/// </summary>
public class UIController : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void ClickCloseMe()
    {
        gameObject.SetActive(false);
    }
}
