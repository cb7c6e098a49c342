using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label that shows its key's text in the active language.
/// </summary>
public class LangChild : MonoBehaviour
{
    public string key;

    void Start()
    {
        updateText();
    }

    public void updateText()
    {
        GetComponent<Text>().text = Lang.instance.getText(key);
    }
}
