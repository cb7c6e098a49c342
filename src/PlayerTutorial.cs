/*
 * Runs a scripted tutorial on the player. It hides every action button, then reveals the attack,
 * step-forward, look-left, look-right and ultimate controls one at a time, each with a guide
 * marker and a localized dialog line. Each stage is a coroutine that waits for inputPlayer.target
 * to become null or non-null, spawns enemies and shows the next control. Most stages are handed on
 * by a button click or flick handler, and each of those handlers calls ResumeGame. Update heals
 * the player at low health and clears isPause every frame.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using MoreMountains.Tools;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

public class PlayerTutorial : MonoBehaviour
{
    public Enemy enemyPref;
    public RectTransform guideElement;
    public GameObject circleGuide, arrowGuide;
    public GameObject swipeLeft;
    public FlickGesture gesture;
    private string[] dialogs = { };

    private Player inputPlayer;
    private PlayerDialogue playerDialog;
    private CanvasGroup chargeBtn;
    private CanvasGroup pushBackBtn;
    private CanvasGroup attackBtn;
    private CanvasGroup stepForwardBtn;
    private CanvasGroup leftBtn;
    private CanvasGroup rightBtn;
    private CanvasGroup ultimateBtn;
    // Start is called before the first frame update
    void Start()
    {
        // The coroutines below use indices 0 to 6 in stage order, so the keys and their count must
        // match them.
        dialogs = new string[7] {
            Lang.instance.getText("tutor_0"),
            Lang.instance.getText("tutor_1"),
            Lang.instance.getText("tutor_2"),
            Lang.instance.getText("tutor_3"),
            Lang.instance.getText("tutor_4"),
            Lang.instance.getText("tutor_5"),
            Lang.instance.getText("tutor_6")
        };

        inputPlayer = GetComponent<Player>();
        inputPlayer._characterStat.HealFull();
        playerDialog = GetComponent<PlayerDialogue>();

        chargeBtn = inputPlayer.ChargeBtn.GetComponent<CanvasGroup>();
        pushBackBtn = inputPlayer.HeadPunchBtn.GetComponent<CanvasGroup>();
        attackBtn = inputPlayer.AttackBtn.GetComponent<CanvasGroup>();
        stepForwardBtn = inputPlayer.ForwadStepBtn.GetComponent<CanvasGroup>();
        leftBtn = inputPlayer.LeftBtn;
        rightBtn = inputPlayer.RightBtn;
        ultimateBtn = inputPlayer.DownStrikeBtn.GetComponent<CanvasGroup>();
        chargeBtn.gameObject.SetActive(false);
        pushBackBtn.gameObject.SetActive(false);
        attackBtn.gameObject.SetActive(false);
        stepForwardBtn.gameObject.SetActive(false);
        leftBtn.gameObject.SetActive(false);
        rightBtn.gameObject.SetActive(false);
        ultimateBtn.gameObject.SetActive(false);
        SpawnEnemy(new Vector2(15, 0), 5, 1);
        StartCoroutine(StartSetupTutor());
    }
    

    IEnumerator StartSetupTutor()
    {
        yield return new WaitForSeconds(1f);
        MissionManager.instance.SetupTutorial();
        Singleton<LootManager>.Instance.SetupTutorial();
        inputPlayer._levelStat.SetupTutor();
        yield return new WaitForSeconds(1.5f);
        
        // Passing false keeps the marker's local values rather than its world position; its
        // position is then reset to the centre of the attack button.
        guideElement.SetParent(attackBtn.transform, false);
        guideElement.localPosition = Vector3.zero;
        circleGuide.SetActive(true);
        attackBtn.gameObject.SetActive(true);
        StartCoroutine(playerDialog.StartMess(dialogs[0], 0, true));

        // This step is hooked both to the player's attack-button callback and to an added UI
        // Button, so whichever fires first calls AttDown.
        inputPlayer.AttackButton.ButtonDownMethod += AttDown;
        
        attackBtn.gameObject.AddComponent<Button>().onClick.AddListener(()=>AttDown());
    }

    public void AttDown()
    {
        Singleton<GameSettings>.Instance.ResumeGame();
        circleGuide.SetActive(false);
        attackBtn.gameObject.GetComponent<Button>().enabled = false;
        // Unsubscribing stops later attacks from starting the next stage again; the added Button
        // is disabled for the same reason.
        inputPlayer.AttackButton.ButtonDownMethod -= AttDown;
        StartCoroutine(AfterKillFirstEnemy());
    }

    IEnumerator AfterKillFirstEnemy()
    {
        // Waits until the player has no target; if it has none already, the next stage starts at
        // once.
        while (inputPlayer.target != null)
        {
            yield return null;
        }
        StartCoroutine(playerDialog.StartMess(dialogs[1],2.5f));
        StartCoroutine(DashGuide());
        yield return true;
    }

    IEnumerator DashGuide()
    {
        SpawnEnemy(new Vector2(25f, 0f), 0.5f, 0);
        SpawnEnemy(new Vector2(25.5f, 0f), 0.5f, 0);
        SpawnEnemy(new Vector2(25.5f, 0f), 0.5f, 0);
        // Waits until a target appears, then pauses 0.8 seconds before showing the step-forward
        // guide.
        while (inputPlayer.target == null)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(playerDialog.StartMess(dialogs[2], 0, true));
        stepForwardBtn.gameObject.SetActive(true);
        guideElement.SetParent(stepForwardBtn.transform);
        guideElement.localPosition = Vector3.zero;
        circleGuide.SetActive(true);
        // The step-forward stage advances only through this added Button, which DashBtnDown leaves
        // on the object but disabled.
        stepForwardBtn.gameObject.AddComponent<Button>().onClick.AddListener(() => DashBtnDown());
        yield return true;
    }

    void DashBtnDown()
    {
        Singleton<GameSettings>.Instance.ResumeGame();
        circleGuide.SetActive(false);
        stepForwardBtn.gameObject.GetComponent<Button>().enabled = false;
        StartCoroutine(LookLeftGuide());
    }
    
    IEnumerator LookLeftGuide()
    {
        while (inputPlayer.target != null)
        {
            yield return null;
        }
        
        StartCoroutine(playerDialog.StartMess(dialogs[3],0,true));
        leftBtn.gameObject.SetActive(true);
        guideElement.SetParent(leftBtn.transform);
        // The marker is placed 100 units right of the left button's anchor instead of at its
        // centre.
        guideElement.anchoredPosition = new Vector3(100,0,0);
        swipeLeft.SetActive(true);
        // A real-time wait keeps counting even when Time.timeScale is 0, unlike WaitForSeconds.
        yield return new WaitForSecondsRealtime(1);
        gesture.Flicked += LookLeft;
        yield return true;
    }
    
    IEnumerator LookRightGuide()
    {
        yield return new WaitForSeconds(1.5f);
        while (inputPlayer.target != null)
        {
            yield return null;
        }
        yield return new WaitForSeconds(2.5f);
        SpawnEnemy(new Vector2(50f, 0f), 1f, 0);
        SpawnEnemy(new Vector2(51f, 0f), 1f, 0);
        SpawnEnemy(new Vector2(52f, 0f), 1f, 0);
        SpawnEnemy(new Vector2(53f, 0f), 1f, 1);
        StartCoroutine(playerDialog.StartMess(dialogs[4], 0, true));
        rightBtn.gameObject.SetActive(true);
        guideElement.SetParent(rightBtn.transform);
        guideElement.localPosition = Vector3.zero;
        swipeLeft.SetActive(true);
        // Flipping the x scale mirrors the left-swipe hint so it points right.
        swipeLeft.transform.localScale = new Vector3(-1, 1, 1);
        yield return new WaitForSecondsRealtime(1);
        gesture.Flicked += LookRight;
        StartCoroutine(StartIncreaseRage());
        // Rage filling and the cyclone stage run at the same time as the look-right stage, which
        // finishes on its own in LookRight.
        StartCoroutine(TargetCycloneEnemy());
        yield return true;
    }
    
    IEnumerator TargetCycloneEnemy()
    {
        // Hides the step-forward button until CycloneBtn shows it again along with the charge and
        // push-back buttons.
        stepForwardBtn.gameObject.SetActive(false);
        while (inputPlayer.target == null)
        {
            yield return null;
        }
        
        CycloneGuide();
        yield return true;
    }

    void Update()
    {
        // Heals whenever health falls below 5 and forces isPause to false on every frame.
        if (inputPlayer.Hp < 5)
        {
            inputPlayer._health.Heal();
        }
        inputPlayer.isPause = false;
    }
    
    IEnumerator StartIncreaseRage()
    {
        while (inputPlayer.GetRage() < 100)
        {
            inputPlayer.IncreaseRage();
            yield return new WaitForSeconds(0.03f);
        }
        
        inputPlayer.rageFlashObj.SetActive(true);
        StartCoroutine(playerDialog.StartMess(dialogs[5], 2));
    }

    public void CycloneGuide()
    {
        ultimateBtn.gameObject.SetActive(true);
        guideElement.SetParent(ultimateBtn.transform, false);
        guideElement.localPosition = Vector3.zero;
        circleGuide.SetActive(true);
        ultimateBtn.gameObject.AddComponent<Button>().onClick.AddListener(()=>CycloneBtn());
        StartCoroutine(playerDialog.StartMess(dialogs[6], 0, true));
    }

    private void LookLeft(object sender, System.EventArgs e)
    {
        bool flicked = false;
        // A flick to the right is ignored here and the handler stays subscribed, so this stage
        // waits for a left flick.
        if (gesture.ScreenFlickVector.x < 0)
        {
            flicked = true;
            inputPlayer.DoLookLeft();
        }
        if (flicked)
        {
            swipeLeft.SetActive(false);
            Singleton<GameSettings>.Instance.ResumeGame();
            gesture.Flicked -= LookLeft;
            StartCoroutine(LookRightGuide());
        }            
    }

    private void LookRight(object sender, System.EventArgs e)
    {
        bool flicked = false;
        if (gesture.ScreenFlickVector.x > 0)
        {
            flicked = true;
            inputPlayer.DoLookRight();
        }
        if (flicked)
        {
            swipeLeft.SetActive(false);
            Singleton<GameSettings>.Instance.ResumeGame();
            gesture.Flicked -= LookRight;
        }
    }

    /// <summary>
    /// Final step: shows the step-forward, charge and push-back buttons again, hides the hints and
    /// disables the ultimate's added Button.
    /// </summary>
    public void CycloneBtn()
    {
        stepForwardBtn.gameObject.SetActive(true);
        chargeBtn.gameObject.SetActive(true);
        pushBackBtn.gameObject.SetActive(true);
        swipeLeft.SetActive(false);
        circleGuide.SetActive(false);
        ultimateBtn.gameObject.GetComponent<Button>().enabled = false;
        Singleton<GameSettings>.Instance.ResumeGame();
    }

    public void PassTutorial()
    {
        // Stores true under the TutorialPass tag in non_del.txt through ES2.
        ES2.Save(true, "non_del.txt?tag=TutorialPass");
        Singleton<GameSettings>.Instance.SetEmbrakStatus(false);
    }

    void SpawnEnemy(Vector2 pos, float overalPoint, int fp)
    {
        var monster = Instantiate(enemyPref, Singleton<FightManager>.Instance.transform).GetComponent<Enemy>();
        monster.transform.position = pos;
        // Enemy strength comes from overalPoint, and the second argument is always 0 here. fp is 1
        // for the first enemy and for the last enemy of the four-enemy wave, and 0 for all others.
        monster.SetUpEnemy(overalPoint, 0, fp);
    }
}
