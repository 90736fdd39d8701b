/*
 * Shows and hides the in-game panel, and starting a round goes through its Display. Transitions
 * run through the UIAnimator on this object, and the panel is pushed onto and popped from
 * UIController's UI stack. Display starts the world unless RestartGame is set, then resets the
 * save data for a new game and shows a score of zero. It also bumps the play counters and the
 * rate-game and feedback counters that later prompts read. It shows the tutorial last and sends an
 * analytics event.
 */
using TMPro;
using UnityEngine;

[DisallowMultipleComponent]
public class UIGame : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UITutorial _uiTutorial;
    private UIAnimator _uiAnimator;
    private UIViewScore _uiViewScore;

    #region Awake / Start

    private void Awake()
    {
        // Lookups happen in Awake so the references are set before Display or Hide can be called;
        // UIAnimator must sit on this same GameObject, while the other three are found anywhere in
        // the scene.
        _uiController = FindObjectOfType<UIController>();
        _uiTutorial = FindObjectOfType<UITutorial>();
        _uiAnimator = GetComponent<UIAnimator>();
        _uiViewScore = FindObjectOfType<UIViewScore>();
    }

    private void Start()
    {

    }

    #endregion

    #region Display / Hide

    public void Display(bool displayUIBackground)
    {
        // Display background and animation
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        // Push this ui onto ui stack
        _uiController.PushUI(UIController.UIType.Game);

        // World - Start of game
        if (!SaveGameController.Instance.SaveGameData.RestartGame)
        {
            // RestartGame is read before NewGameReset runs below, so the check sees the value from
            // before the reset; a restart skips StartOfGame.
            WorldController.Instance.StartOfGame();
        }

        // Restart Game reset
        SaveGameController.Instance.SaveGameData.NewGameReset();

        // Update score text
        _uiViewScore.UpdateScoreText(0);

        // Gameplay counter
        GameController.Instance.IncrementGamePlayCounter();

        // UI rate game
        if (SaveGameController.Instance.SaveGameData.UIRateGameOn)
        {
            // Saved at once; UIRateGame.Display reads this counter and only appears once it
            // reaches 5.
            SaveGameController.Instance.SaveGameData.GamePlayUIRateGameCounter++;
            SaveGameController.Instance.SaveGame();
        }

        // UI Feedback PopUp
        if (SaveGameController.Instance.SaveGameData.UIFeedbackPopUpOn)
        {
            SaveGameController.Instance.SaveGameData.GamePlayUIFeedbackCounter++;
            SaveGameController.Instance.SaveGame();
        }

        // UI tutorial - Needs to be done at the end
        _uiTutorial.DisplayTutorial();

        // Unity Analytics
        if(GameController.Instance.GamePlayCounter == 1)
        {
            // First Time Gameplay
            UnityAnalyticsController.Instance.TriggerEvent("GamePlay");
        }
        else
        {
            // GamePlayCounter was incremented just above, so a value of 1 marks the first play and
            // any later play sends this event.
            UnityAnalyticsController.Instance.TriggerEvent("GamePlayMultiple");
        }
    }

    public void Hide(bool hideUIBackground)
    {
        if (hideUIBackground)
        {
            _uiAnimator.HideBackgroundAnimation();
        }
        else
        {
            // When the background stays up, it is handed back to the UI below this one on the
            // stack instead of being hidden.
            _uiController.SetUIBackgroundToPreviousUI();
        }

        _uiAnimator.HideAnimation();

        // Pop ui from ui stack
        _uiController.PopUI();
    }

    #endregion
}
