/*
 * Options panel that publishes itself as a static instance and re-enables every cached
 * LanguageOptionButton child before closing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageOptionUI : UIController {

	public static LanguageOptionUI instance = null;

    private LanguageOptionButton[] normalButtons;

	// Use this for initialization
	public override void Awake () {
		instance = this;
	}



    public void enableAllButtons()
    {
        // Children are collected once, so options added later are never re-enabled.
        if (normalButtons == null)
        {
            normalButtons = GetComponentsInChildren<LanguageOptionButton>();
        }


        foreach(LanguageOptionButton t in normalButtons)
        {
            t.setEnable();

        }

    }

    override public void ClickCloseMe()
    {
        enableAllButtons();
        base.ClickCloseMe();

    }

}
