/*
 * Loads and shows interstitial and rewarded ads as a persistent singleton, and requests new ones
 * only when GameController reports the internet as reachable. Awake finds the UI scripts and hooks
 * the Rewarded event, and Start makes the first request; CheckInternetConnectionAndRequest can be
 * called again to reload. Showing a rewarded video first records which reward is pending. When
 * Rewarded fires, the handler grants it: for GameContinue it closes the top UI and restarts the
 * world.
 */
using AdNetwork;
using UnityEngine;

[DisallowMultipleComponent]
public class AdController : MonoBehaviour
{
    #region Variables
    public static AdController Instance;

    private UIController _uiController;
    private UIInfo _uiInfo;
    private InterstitialAd _interstitialAd = new InterstitialAd();
    private RewardedVideoAd _rewardedVideoAd = new RewardedVideoAd();
    private RewardBasedVideoAdType _rewardBasedVideoAdType;
    #endregion

    #region Enums
    public enum RewardBasedVideoAdType
    {
        GameContinue // Revives the run.
    }
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
            // A duplicate stops here, so it neither looks up the UI nor subscribes a second reward
            // handler.
            return;
        }

        _uiController = FindObjectOfType<UIController>();
        _uiInfo = FindObjectOfType<UIInfo>();
        _rewardedVideoAd.Rewarded += RewardBasedVideoRewarded;
    }

    private void Start()
    {
        CheckInternetConnectionAndRequest();
    }
    #endregion

    #region Ads
    /// <summary>
    /// Requests an interstitial and a reward based video when the internet is reachable and none is loaded.
    /// </summary>
    public void CheckInternetConnectionAndRequest()
    {
        if (!GameController.Instance.CheckInternetAvailability())
        {
            return;
        }

        if (!_interstitialAd.IsLoaded)
        {
            _interstitialAd.Request();
        }

        if (!_rewardedVideoAd.IsLoaded)
        {
            _rewardedVideoAd.Request();
        }
    }

    public bool IsRewardBasedVideoAdLoaded()
    {
        return _rewardedVideoAd.IsLoaded;
    }

    public void DisplayInterstitial()
    {
        if (_interstitialAd.IsLoaded)
        {
            _interstitialAd.Show();
        }
    }

    public void DisplayRewardBasedVideo(RewardBasedVideoAdType rewardBasedVideoAdType)
    {
        if (!_rewardedVideoAd.IsLoaded)
        {
            // Nothing is stored or shown; the info pop-up reports the failure.
            _uiInfo.FailedToLoadRewardBasedVideoAd();
            return;
        }

        // Stored before Show so the Rewarded handler knows which reward to grant.
        _rewardBasedVideoAdType = rewardBasedVideoAdType;
        _rewardedVideoAd.Show();
    }

    /// <summary>
    /// The reward of the reward based video just watched.
    /// </summary>
    private void RewardBasedVideoRewarded()
    {
        switch (_rewardBasedVideoAdType)
        {
            case RewardBasedVideoAdType.GameContinue:
                // Hide ui game continue, which sees that yes was chosen, then revive
                _uiController.UIHide();
                WorldController.Instance.RestartGame();
                break;
        }
    }
    #endregion
}
