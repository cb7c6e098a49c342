/*
 * Shows or hides a rewarded-ad button. For paid users the object is deactivated in Awake. For
 * everyone else, each InventoryOpens event makes the button's CanvasGroup visible and clickable at
 * level 9 or higher, and hidden and unclickable below that. ShowRewardedAd plays the
 * "rewardedVideo" placement when it is ready, and the button is hidden again when no ad is ready
 * or when the ad finishes.
 */
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsButton : MonoBehaviour, MMEventListener<MMInventoryEvent>
{
    private CanvasGroup _canvasGroup;
    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        bool paidUser = InventoriesManager.GetPaidUser();
        // An object deactivated in Awake never gets OnEnable, so a paid user's button never
        // subscribes to inventory events.
        gameObject.SetActive(!paidUser);
    }
    
    public virtual void OnMMEvent(MMInventoryEvent inventoryEvent)
    {
        switch (inventoryEvent.InventoryEventType)
        {
            case MMInventoryEventType.InventoryOpens:
                CheckAds();
                break;
            default:
                
                break;
        }
    }

    protected virtual void OnEnable()
    {
        this.MMEventStartListening<MMInventoryEvent>();
    }

    protected virtual void OnDisable()
    {
        this.MMEventStopListening<MMInventoryEvent>();
    }


    void CheckAds()
    {
        if (Singleton<GameSettings>.Instance.player._levelStat.GetCurLevel() >= 9)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
        }
        else
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }
    }
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            return;
        }

        // When no ad is ready, the button is hidden and no ad is shown.
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad hides the button; other results such as Skipped or Failed leave
            // it as it was.
            case ShowResult.Finished:
                _canvasGroup.alpha = 0;
                _canvasGroup.blocksRaycasts = false;
                break;
        }
    }
}
