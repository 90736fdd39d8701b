/*
 * Runs the pop-up that confirms wiping the save. ResetGame fills the title and text and asks
 * UIController to open the pop-up, which calls Display; Display and Hide show or hide the panel
 * and push or pop its stack entry. Yes replaces the save with a fresh SaveGameData, writes it,
 * refreshes the options view and closes through UIHide.
 */
using TMPro;
using UnityEngine;

[DisallowMultipleComponent]
public class UIConfirm : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIOptions _uiOptions;
    private UIAnimator _uiAnimator;

    // Components UI
    [SerializeField] private TextMeshProUGUI _titleText;
    [SerializeField] private TextMeshProUGUI _contentText;

    #region Awake / Start

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiOptions = FindObjectOfType<UIOptions>();
        _uiAnimator = GetComponent<UIAnimator>();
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
        _uiController.PushUI(UIController.UIType.Confirm);
    }

    /// <summary>
    /// True when a full screen lies beneath. Otherwise the background stays and moves behind the
    /// pop-up below; that step reads the second-from-top stack entry, so it must run before PopUI.
    /// </summary>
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

    #region Display Confirm

    public void ResetGame()
    {
        // Setup
        _titleText.text = "Reset Game";
        _contentText.text = "Are you sure? All progress, coins and blobs will be lost!";

        // Display ui
        _uiController.UIConfirm();
    }

    #endregion

    #region Button Clicks

    public void Yes()
    {
        // Audio
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Reset save game
        SaveGameController.Instance.SaveGameData = new SaveGameData();
        // Writes the save at once, so the wipe is on disk before the pop-up closes.
        SaveGameController.Instance.SaveGame();

        // Update options and views
        _uiOptions.UpdateGameUI();

        // Hide ui confirm
        _uiController.UIHide();
    }

    #endregion
}
