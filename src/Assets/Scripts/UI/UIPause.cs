using UnityEngine;

[DisallowMultipleComponent]
public class UIPause : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIAnimator _uiAnimator;

    // Private instance variables
    [SerializeField] private bool _pauseEnabled = true;

    // Public properties
    public bool PauseEnabled {
        get {
            return _pauseEnabled;
        }
        private set {
            _pauseEnabled = value;
        }
    }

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
        _uiController.PushUI(UIController.UIType.Pause);

        // Pause Game
        GameController.Instance.PauseGame();

        // Ad - Check internet connection and request an ad if not already loaded
        AdController.Instance.CheckInternetConnectionAndRequest();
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

        // Resume Game
        GameController.Instance.ResumeGame();
    }

    #endregion

    #region Set Pause

    public void SetPause(bool state)
    {
        _pauseEnabled = state;
    }

    #endregion
}
