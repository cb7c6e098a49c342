/*
 * Keeps one persistent translation table for the game. Awake restores the saved language code and
 * name from PlayerPrefs and loads the matching pack, and Start reapplies it a tenth of a second
 * later. getText looks keys up in the table, and updateGUILang asks every LangChild in the scene
 * to redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lang : MonoBehaviour 
{
    private Dictionary<string, string> words = new Dictionary<string, string>();

	public static Lang instance = null;

    public string currentLanguageCode = "en";

    public string currentLanguageName = "English";

	// Use this for initialization
	void Awake () 
	{
		// Only the first Lang keeps running; any later copy destroys its own GameObject at once
		// and returns before touching PlayerPrefs or the table.
		if (instance != null)
		{
			GameObject.DestroyImmediate (gameObject);
			return;
		}
		else
			instance = this;
		DontDestroyOnLoad (gameObject);

        currentLanguageCode = PlayerPrefs.GetString("currentLanguageCodeKey",  currentLanguageCode) ;
        currentLanguageName = PlayerPrefs.GetString("currentLanguageNameKey",  currentLanguageName) ;

        initLanguageWithCode(currentLanguageCode);
    }

    void Start()
    {
        StartCoroutine(loadLanguageData());
    }

    public void initLanguageWithCode(string code)
    {
        
        LangStore ls = null;
        // A code with no case, for example "ja", leaves ls null, so the table loaded before stays
        // in place; "ko" is served by LangKr.
        switch(code)
            {

            case "en":
                ls = new LangEn();
                break;

            case "fr":
                ls = new LangFr();
                break;

            case "pt":
                ls = new LangPt();
                break;

            case "ru":
                ls = new LangRu();
                break;

            case "th":
                ls = new LangTh();
                break;

            case "tr":
                ls = new LangTr();
                break;

            case "vi":
                ls = new LangVi();
                break;

            case "de":
                ls = new LangDe();
                break;

            case "es":
                ls = new LangEs();
                break;

            case "hu":
                ls = new LangHu();
                break;

            case "id":
                ls = new LangId();
                break;

            case "ko":
                ls = new LangKr();
                break;

            case "pl":
                ls = new LangPl();
                break;

        }

        if(ls!=null)
        {
            ls.initLang();

            words = new Dictionary<string, string>(ls.words);

        }

    }



    /// <summary>
    /// Saves only the code, then rebuilds the table; on-screen text changes only once updateGUILang
    /// runs, which LanguageOptionButton calls right after.
    /// </summary>
    public void setLanguage(string aCode)
    {
        currentLanguageCode = aCode;
        PlayerPrefs.SetString("currentLanguageCodeKey", currentLanguageCode);
        PlayerPrefs.Save();
        initLanguageWithCode(currentLanguageCode);

    }

    public void setLanguageNameAndCode( string aName, string aCode)
    {
        currentLanguageName = aName;
        PlayerPrefs.SetString("currentLanguageNameKey", currentLanguageName);
        PlayerPrefs.Save();
        setLanguage(aCode);
    }

    public string getText(string aKey)
    {
        if(words.ContainsKey(aKey))
        {
            return words[aKey];
        }
        // A missing key comes back unchanged, so getText("close") with no entry shows "close".
        return aKey;
    }


	
    void OnEnable()
    {
        StartCoroutine(updateEnLanguageNow(0.1f));
    }



    /// <summary>
    /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the refresh waits until time
    /// runs again.
    /// </summary>
    IEnumerator updateEnLanguageNow(float aWait)
    {
        yield return new WaitForSeconds(aWait);
        updateGUILang();

    }

    public void updateGUILang()
    {
        LangChild[] alls = GameObject.FindObjectsOfType<LangChild>();
        foreach (LangChild t in alls)
        {
            t.updateText();
        }
    }

    IEnumerator loadLanguageData()
    {
        Debug.Log("Start loading language");
        yield return  new WaitForSeconds (0.1f);
        setLanguage (currentLanguageCode);

    }



}
