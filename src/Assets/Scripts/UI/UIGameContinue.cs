/*
 * Shows a countdown offering the player a rewarded ad to continue, with a progress bar that fills
 * or drains in unscaled time while the game is paused. If time runs out, or the panel closes
 * without Yes, the game-over UI is shown instead. Display falls back to game over immediately when
 * offline or when no ad is loaded.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIGameContinue : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIAnimator _uiAnimator;

    // Components UI
    [SerializeField] private Image _progressBarImage;
    
    // Private instance variables
    [SerializeField][Range(0f, 10f)] private float _maxTime = 5f;
    /// <summary>
    /// Picks the bar direction: filling from 0 to 1, or draining from 1 to 0.
    /// </summary>
    [SerializeField] private bool _countUp;
    [ReadOnly][SerializeField] private bool _timerEnabled;
    [ReadOnly][SerializeField] private float _timer;
    [ReadOnly][SerializeField][Range(0f, 1f)] private float _amount;
    /// <summary>
    /// Set only when Yes starts the ad, and read and cleared by Hide to choose between continuing
    /// and game over.
    /// </summary>
    private bool _selectedYes;
    
    #region Awake / Start / Update

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
    }

    private void Start()
    {

    }
    
    /// <summary>
    /// Runs only between Display and Hide or Yes, which toggle _timerEnabled.
    /// </summary>
    private void Update()
    {
        if (!_timerEnabled)
        {
            return;
        }

        // Clamped at zero and driven by unscaled time, because Display pauses the game.
        _timer = Mathf.Max(_timer - Time.unscaledDeltaTime, 0f);

        if(_timer >= 0f)
        {
            if (_countUp)
            {
                _amount = 1 - _timer / _maxTime;

                SetProgressBarAmount(_amount);

                // The panel closes slightly before the bar ends. With _maxTime 5, 1 - timer / 5
                // reaches 0.992 once the timer is 0.04 s or less.
                if (_amount >= 0.992f)
                {
                    _uiController.UIHide();
                }
            }
            else
            {
                _amount = _timer / _maxTime;

                SetProgressBarAmount(_amount);

                // Same 0.04 s margin when draining: 0.04 / 5 is 0.008.
                if (_amount <= 0.008f)
                {
                    _uiController.UIHide();
                }
            }
        }
    }

    #endregion

    #region Display / Hide

    /// <summary>
    /// The timer is armed after the checks pass, so the fallback path never starts the countdown.
    /// </summary>
    public void Display(bool displayUIBackground)
    {
        // Check if internet connection is available
        if (!GameController.Instance.CheckInternetAvailability())
        {
            _uiController.UIGameOver();
            return;
        }

        // Check reward ad is ready to show
        if (!AdController.Instance.IsRewardBasedVideoAdLoaded())
        {
            // Display game over
            _uiController.UIGameOver();
            return;
        }

        // Display background and animation
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        // Push this ui onto ui stack
        _uiController.PushUI(UIController.UIType.GameContinue);

        // Reset timer
        _timer = _maxTime;
        _timerEnabled = true;

        // Pause game
        GameController.Instance.PauseGame();        
    }

    public void Hide(bool hideUIBackground)
    {
        if (hideUIBackground)
        {
            _uiAnimator.HideBackgroundAnimation();
        }
        else
        {
            _uiController.SetUIBackgroundToPreviousUI();
        }

        _uiAnimator.HideAnimation();

        // Pop ui from ui stack
        _uiController.PopUI();

        // Resume game
        GameController.Instance.ResumeGame();

        // Disable timer
        _timerEnabled = false;

        // Anything other than a Yes that launched the ad, such as a timeout, leads to game over.
        // The flag is reset so the next showing starts clean.
        if (!_selectedYes)
        {
            _uiController.UIGameOver();
        }
        _selectedYes = false;
    }

    #endregion

    #region Button Clicks

    public void Yes()
    {
        // Audio
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Disable timer
        _timerEnabled = false;

        // In the Windows editor, the panel closes without an ad. The flag stays false there, so
        // Hide goes on to show game over.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            _uiController.UIHide();
        }
        else
        {
            _selectedYes = true;
            AdController.Instance.DisplayRewardBasedVideo(AdController.RewardBasedVideoAdType.GameContinue);
        }
    }

    #endregion

    #region Progress Bar

    public void SetProgressBarAmount(float amount)
    {
        _progressBarImage.fillAmount = amount;
    }

    #endregion
}
