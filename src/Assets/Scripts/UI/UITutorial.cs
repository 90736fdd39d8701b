/*
 * Shows and hides the tutorial screen, pausing the game while it is open, and decides when it
 * should open automatically.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[DisallowMultipleComponent]
public class UITutorial : MonoBehaviour
{
    private UIController    _uiController = null;
    private UIAnimator      _uiAnimator = null;

    [SerializeField]
    private bool            _displayTutorial = false;

    /// <summary>
    /// Odin shows this choice in the Inspector only while _displayTutorial is ticked.
    /// </summary>
    [ShowIfAttribute("_displayTutorial", true)]
    [SerializeField]
    private DisplayType     _displayType = DisplayType.FirstLaunch;

    enum DisplayType
    {
        FirstLaunch,
        Always,
    }

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
    }

    private void Start()
    {
    }

    /// <summary>
    /// The game is paused after the screen is pushed; Hide resumes it, so the two calls must stay
    /// paired.
    /// </summary>
    public void Display(bool displayUIBackground)
    {
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();
        _uiController.PushUI(UIController.UIType.Tutorial);
        GameController.Instance.PauseGame();
        UnityAnalyticsController.Instance.TriggerEvent("UITutorial");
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
        _uiController.PopUI();
        GameController.Instance.ResumeGame();
    }

    /// <summary>
    /// Three gates apply in order: the Inspector switch, the saved TutorialOn setting, then the
    /// display type. With FirstLaunch, the tutorial opens only while GamePlayCounter is 0 or 1. It
    /// opens through UIController.UITutorial rather than by calling Display directly.
    /// </summary>
    public void DisplayTutorial()
    {
        if (!_displayTutorial)
            return;

        if (!SaveGameController.Instance.SaveGameData.TutorialOn)
            return;

        if (_displayType == DisplayType.FirstLaunch)
        {
            if (GameController.Instance.GamePlayCounter <= 1)
            {
                _uiController.UITutorial();
            }
        }
        else if (_displayType == DisplayType.Always)
        {
            _uiController.UITutorial();
        }
    }
}
