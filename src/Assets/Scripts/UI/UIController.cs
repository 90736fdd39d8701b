/*
 * Keeps a stack of open UI panels and decides when the shared background shows. Full screens, the
 * main menu and the game, replace everything through HideAll. Pop-ups open on top and pass whether
 * the background must appear, which is true only when a full screen or nothing lies beneath. Each
 * panel's Display pushes its type and its Hide pops it, while PushUI reorders siblings so the
 * newest panel draws above the background. A click on the background closes the top pop-up through
 * UIHide unless the lock is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIController : MonoBehaviour
{
    // Components
    private UIMainMenu _uiMainMenu;
    private UIGame _uiGame;
    private UIPause _uiPause;
    private UIGameContinue _uiGameContinue;
    private UIGameOver _uiGameOver;
    private UIOptions _uiOptions;
    private UIShop _uiShop;
    private UIInfo _uiInfo;
    private UIFeedback _uiFeedback;
    private UIRateGame _uiRateGame;
    private UITutorial _uiTutorial;
    private UIConfirm _uiConfirm;

    // Components UI - the shared background behind the active pop up
    [SerializeField] private Button _uiBackgroundButton;

    // Private instance variables
    private List<UIType> _uiStack = new List<UIType>();
    private Dictionary<UIType, Transform> _uiTransforms;
    /// <summary>
    /// Every UIType except Credits has an entry here. Each Hide takes whether to hide the
    /// background too.
    /// </summary>
    private Dictionary<UIType, Action<bool>> _uiHides;
    /// <summary>
    /// Blocks only UIHide; HideAll and direct Hide calls still close panels.
    /// </summary>
    private bool _uiLocked;

    // Public properties - no active ui while nothing is shown
    public UIType? ActiveUI { get { return _uiStack.Count > 0 ? _uiStack[_uiStack.Count - 1] : (UIType?)null; } }
    public bool UILocked { get { return _uiLocked; } }
    public Transform UIBackground { get { return _uiBackgroundButton.transform; } }

    #region UIType Enum

    public enum UIType
    {
        MainMenu,
        Game,
        Pause,
        GameContinue,
        GameOver,
        Options,
        Shop,
        Credits,
        Info,
        Feedback,
        RateGame,
        Tutorial,
        Confirm
    }

    #endregion

    #region Awake / Start

    private void Awake()
    {
        _uiMainMenu = FindObjectOfType<UIMainMenu>();
        _uiGame = FindObjectOfType<UIGame>();
        _uiPause = FindObjectOfType<UIPause>();
        _uiGameContinue = FindObjectOfType<UIGameContinue>();
        _uiGameOver = FindObjectOfType<UIGameOver>();
        _uiOptions = FindObjectOfType<UIOptions>();
        _uiShop = FindObjectOfType<UIShop>();
        _uiInfo = FindObjectOfType<UIInfo>();
        _uiFeedback = FindObjectOfType<UIFeedback>();
        _uiRateGame = FindObjectOfType<UIRateGame>();
        _uiTutorial = FindObjectOfType<UITutorial>();
        _uiConfirm = FindObjectOfType<UIConfirm>();

        _uiTransforms = new Dictionary<UIType, Transform>
        {
            { UIType.MainMenu, _uiMainMenu.transform },
            { UIType.Game, _uiGame.transform },
            { UIType.Pause, _uiPause.transform },
            { UIType.GameContinue, _uiGameContinue.transform },
            { UIType.GameOver, _uiGameOver.transform },
            { UIType.Options, _uiOptions.transform },
            { UIType.Shop, _uiShop.transform },
            { UIType.Info, _uiInfo.transform },
            { UIType.Feedback, _uiFeedback.transform },
            { UIType.RateGame, _uiRateGame.transform },
            { UIType.Tutorial, _uiTutorial.transform },
            { UIType.Confirm, _uiConfirm.transform }
        };

        _uiHides = new Dictionary<UIType, Action<bool>>
        {
            { UIType.MainMenu, _uiMainMenu.Hide },
            { UIType.Game, _uiGame.Hide },
            { UIType.Pause, _uiPause.Hide },
            { UIType.GameContinue, _uiGameContinue.Hide },
            { UIType.GameOver, _uiGameOver.Hide },
            { UIType.Options, _uiOptions.Hide },
            { UIType.Shop, _uiShop.Hide },
            { UIType.Info, _uiInfo.Hide },
            { UIType.Feedback, _uiFeedback.Hide },
            { UIType.RateGame, _uiRateGame.Hide },
            { UIType.Tutorial, _uiTutorial.Hide },
            { UIType.Confirm, _uiConfirm.Hide }
        };

        // Background hidden, a click on it closes the active pop up
        UIBackground.localScale = Vector3.zero;
        _uiBackgroundButton.onClick.AddListener(UIHide);
    }

    private void Start()
    {
        // Launch
        UIMainMenu();

        // Save file was edited
        if (SaveGameController.Instance.Hacked)
        {
            _uiInfo.Hacked();
        }
    }

    #endregion

    #region Full Screens

    public void UIMainMenu()
    {
        // HideAll empties the stack first, and false keeps the background hidden behind a full
        // screen.
        HideAll();
        _uiMainMenu.Display(false);
    }

    public void UIGame()
    {
        HideAll();
        _uiGame.Display(false);
    }

    #endregion

    #region Pop Ups

    public void UIPause()
    {
        if (!_uiPause.PauseEnabled)
        {
            return;
        }

        // True when the top is a full screen or nothing is open, so the background appears with
        // the first pop-up. Over another pop-up it is already shown.
        _uiPause.Display(IsFullScreenActive());
    }

    public void UIGameContinue()
    {
        _uiGameContinue.Display(IsFullScreenActive());
    }

    public void UIGameOver()
    {
        _uiGameOver.Display(IsFullScreenActive());

        // Offer rate game and feedback, each checks its own counter and setting
        UIRateGame();
        _uiFeedback.DisplayUIFeedbackPopUp();
    }

    public void UIOptions()
    {
        _uiOptions.Display(IsFullScreenActive());
    }

    public void UIShop()
    {
        _uiShop.Display(IsFullScreenActive());
    }

    public void UIInfo()
    {
        _uiInfo.Display(IsFullScreenActive());
    }

    public void UIFeedback()
    {
        _uiFeedback.Display(IsFullScreenActive());
    }

    public void UIRateGame()
    {
        _uiRateGame.Display(IsFullScreenActive());
    }

    public void UITutorial()
    {
        _uiTutorial.Display(IsFullScreenActive());
    }

    public void UIConfirm()
    {
        _uiConfirm.Display(IsFullScreenActive());
    }

    public void UIHide()
    {
        // Nothing closes while the ui is locked
        if (_uiLocked)
        {
            return;
        }

        HideActiveUI();
    }

    private void HideAll()
    {
        // Each Hide must pop exactly one entry, or this loop never ends.
        while (_uiStack.Count > 0)
        {
            HideActiveUI();
        }
    }

    /// <summary>
    /// Checks the entry under the top. For [Game, Pause] it is Game, so Pause hides the background.
    /// For [Game, Pause, Options] it is Pause, so Options leaves the background shown behind Pause.
    /// For [MainMenu] the index is -1, which counts as a full screen.
    /// </summary>
    private void HideActiveUI()
    {
        // Hide the background too when a full screen is beneath
        _uiHides[_uiStack[_uiStack.Count - 1]](IsFullScreen(_uiStack.Count - 2));
    }

    #endregion

    #region UI Stack

    public void PushUI(UIType uiType)
    {
        _uiStack.Add(uiType);
        // Puts the background and then this panel at the end of the canvas, so the panel draws
        // just above the background.
        SetUIBackgroundBehind(uiType);
    }

    public void PopUI()
    {
        // Removes only the top entry and leaves the background to the caller's Hide.
        _uiStack.RemoveAt(_uiStack.Count - 1);
    }

    private bool IsFullScreenActive()
    {
        return IsFullScreen(_uiStack.Count - 1);
    }

    // True when the ui at this place of the stack is a full screen, or there is none
    private bool IsFullScreen(int index)
    {
        return index < 0 || _uiStack[index] == UIType.MainMenu || _uiStack[index] == UIType.Game;
    }

    #endregion

    #region UI Background

    public void SetUIBackgroundToPreviousUI()
    {
        // Needs at least two entries and must run before the top is popped.
        SetUIBackgroundBehind(_uiStack[_uiStack.Count - 2]);
    }

    public void RemoveUIBackgroundButtonListeners()
    {
        // Removes every listener, including the UIHide one added in Awake, so background clicks
        // then close nothing.
        _uiBackgroundButton.onClick.RemoveAllListeners();
    }

    private void SetUIBackgroundBehind(UIType uiType)
    {
        // Unity UI draws later siblings on top, so this order leaves the panel above the
        // background and both above the other panels.
        UIBackground.SetAsLastSibling();
        _uiTransforms[uiType].SetAsLastSibling();
    }

    #endregion

    #region UI Lock

    public void UISetLock(bool state)
    {
        // While true, UIHide does nothing until the lock is set back to false.
        _uiLocked = state;
    }

    #endregion
}
