/*
 * Shows the game-over panel and closes out a round. Display pushes the panel, stores a new high
 * score if the score beats it, fills both score texts and bumps the game-over counter. It also
 * clears RestartGame, sends analytics, requests and shows an interstitial ad, pauses the game and
 * saves. Hide pops the panel and resumes the game, pairing with the PauseGame call in Display.
 */
using TMPro;
using UnityEngine;

[DisallowMultipleComponent]
public class UIGameOver : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIAnimator _uiAnimator;

    // Components UI
    [SerializeField] private TextMeshProUGUI _scoreText;
    [SerializeField] private TextMeshProUGUI _highScoreText;
    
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
        // Display background and animation
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        // Push this ui onto ui stack
        _uiController.PushUI(UIController.UIType.GameOver);

        // New High Score
        if(SaveGameController.Instance.SaveGameData.Score > SaveGameController.Instance.SaveGameData.HighScore)
        {
            // The comparison is strict, so an equal score neither changes HighScore nor saves
            // here. For example, Score 1200 against HighScore 1000 makes HighScore 1200, and the
            // text set below shows 1200.
            SaveGameController.Instance.SaveGameData.HighScore = SaveGameController.Instance.SaveGameData.Score;
            SaveGameController.Instance.SaveGame();
        }

        // Score
        SetScoreText();

        // High Score
        SetHighScoreText();
        
        // Gameover counter
        GameController.Instance.IncrementGameOverCounter();

        // Clearing this flag means the next UIGame.Display calls WorldController.StartOfGame
        // instead of skipping it.
        SaveGameController.Instance.SaveGameData.RestartGame = false;

        // Unity Analytics
        if (GameController.Instance.GameOverCounter == 1)
        {
            // First Time Gameplay
            UnityAnalyticsController.Instance.TriggerEvent("GameOver");
        }
        else
        {
            // GameOverCounter was incremented just above, so a value of 1 marks the first game
            // over.
            UnityAnalyticsController.Instance.TriggerEvent("GameOverMultiple");
        }

        // Ad - Game Over Interstitial
        AdController.Instance.CheckInternetConnectionAndRequest();
        // The request comes first, so an ad can be loaded when the connection allows before the
        // display is attempted.
        AdController.Instance.DisplayInterstitial();

        // Pause Game
        GameController.Instance.PauseGame();

        // Save game
        SaveGameController.Instance.SaveGame();
    }

    public void Hide(bool hideUIBackground)
    {
        if (hideUIBackground)
        {
            _uiAnimator.HideBackgroundAnimation();
        }
        else
        {
            // When the background stays up, it goes to the previous UI on the stack.
            _uiController.SetUIBackgroundToPreviousUI();
        }

        _uiAnimator.HideAnimation();

        // Pop ui from ui stack
        _uiController.PopUI();
        
        // Resume Game
        GameController.Instance.ResumeGame();
    }

    #endregion

    #region Score Text

    public void SetScoreText()
    {
        // Reads Score from save data, the same value Display just compared against HighScore.
        _scoreText.text = "Score: " + GameController.Instance.NumberToStringCommaNumber(SaveGameController.Instance.SaveGameData.Score);
    }

    public void SetHighScoreText()
    {
        _highScoreText.text = "High Score: " + GameController.Instance.NumberToStringCommaNumber(SaveGameController.Instance.SaveGameData.HighScore);
    }

    #endregion
}
