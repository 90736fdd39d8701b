/*
 * Shows the rate-the-game prompt once enough rounds have been played. Display returns early unless
 * UIRateGameOn is set and GamePlayUIRateGameCounter, which UIGame.Display increments, has reached
 * 5. When shown, it resets the counter and saves, pushes the panel, logs an event and clears the
 * toggle. Yes opens the platform's store URL, turns the prompt off and hides the panel through
 * UIController.UIHide. SwitchRateGame copies the "don't show again" toggle into UIRateGameOn and
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIRateGame : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIAnimator _uiAnimator;

    // Components UI
    [SerializeField] private Toggle _dontShowThisAgainToggle;
    
    #region Awake / Start

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
    }

    private void Start()
    {

    }

    #endregion

    #region Display / Hide

    public void Display(bool displayUIBackground)
    {
        if (!SaveGameController.Instance.SaveGameData.UIRateGameOn)
        {
            return;
        }

        // For example, a counter of 4 returns with nothing shown. A counter of 5 resets to 0 and
        // shows the prompt, so it next appears after five more plays. Either early return leaves
        // the UI stack untouched.
        if(SaveGameController.Instance.SaveGameData.GamePlayUIRateGameCounter < 5)
        {
            return;
        }

        // Reset game play rate game counter
        SaveGameController.Instance.SaveGameData.GamePlayUIRateGameCounter = 0;
        // The counter is saved before the panel appears, so the reset holds even if the prompt is
        // closed without an answer.
        SaveGameController.Instance.SaveGame();

        // Display background and animation
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        // Push this ui onto ui stack
        _uiController.PushUI(UIController.UIType.RateGame);

        // Unity Analytics
        UnityAnalyticsController.Instance.TriggerEvent("UIRateGame");

        // Reset toggle
        _dontShowThisAgainToggle.isOn = false;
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
    }

    #endregion

    #region Rate Game

    public void Yes()
    {
        // Audio
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Unity Analytics
        UnityAnalyticsController.Instance.TriggerEvent("UIRateGameButtonYes");
        
        // Open
        if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
        {
            // Android
            Application.OpenURL(GameController.Instance.AndroidURL);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // IOS
            Application.OpenURL(GameController.Instance.IOSURL);
        }
        else
        {
            // WindowsEditor shares the Android branch, so running in the editor opens the Android
            // URL; any other platform only logs this error.
            Debug.LogError("Rate Game - Platform not supported!");
        }

        // Stop rate game
        SaveGameController.Instance.SaveGameData.UIRateGameOn = false;
        // The prompt is turned off on every branch, including the unsupported-platform one, and is
        // saved immediately.
        SaveGameController.Instance.SaveGame();

        // Hide ui rate game
        _uiController.UIHide();
    }

    public void SwitchRateGame()
    {
        // Audio
        AudioController.Instance.PlayButtonClickSoundEffect();
        
        // A checked toggle means "don't show again" and sets UIRateGameOn to false. Unchecking it
        // turns the prompt back on, and either state is saved at once.
        if (_dontShowThisAgainToggle.isOn)
        {
            SaveGameController.Instance.SaveGameData.UIRateGameOn = false;
        }
        else
        {
            SaveGameController.Instance.SaveGameData.UIRateGameOn = true;
        }
        SaveGameController.Instance.SaveGame();
    }

    #endregion
}
