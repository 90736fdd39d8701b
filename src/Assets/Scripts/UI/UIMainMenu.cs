/*
 * Shows and hides the main menu. Display animates the panel in and pushes it. It resets the camera
 * through WorldController and clears RestartGame, so the next UIGame.Display starts the world. It
 * also logs an analytics event. Hide animates the panel out, pops it, and either hides the
 * background or hands it to the previous UI.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class UIMainMenu : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIAnimator _uiAnimator;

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
        _uiController.PushUI(UIController.UIType.MainMenu);

        // Camera to default position
        WorldController.Instance.ResetCamera();

        SaveGameController.Instance.SaveGameData.RestartGame = false;

        // Unity Analytic
        UnityAnalyticsController.Instance.TriggerEvent("UIMainMenu");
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
}
