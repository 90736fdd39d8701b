/*
 * Shows a one-button popup reused for several fixed messages. Each public message method calls
 * Setup to store an InfoType, title and body text, then asks UIController.UIInfo to show the
 * panel. Display pushes the panel onto the UI stack. For the Hacked type, Display also disables
 * the OK button and has UIController remove the background button listeners. Hide pops the panel
 * and either hides the background or returns it to the previous UI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIInfo : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIAnimator _uiAnimator;

    // Components UI
    [SerializeField] private TextMeshProUGUI _titleText;
    [SerializeField] private TextMeshProUGUI _contentText;
    [SerializeField] private Button _okButton;

    // Private instance variables
    private InfoType _info;
    
    #region InfoType Enum

    /// <summary>
    /// Selects which message is shown. Display branches only on Hacked; the other values differ
    /// only in their text.
    /// </summary>
    private enum InfoType
    {
        Hacked,
        FailedInternetConnection,
        SentFeedback,
        FailedCoinPurchase,
        FailedToLoadRewardBasedVideoAd
    }

    #endregion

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
        _uiController.PushUI(UIController.UIType.Info);

        // Disable button
        if(_info == InfoType.Hacked)
        {
            // Nothing in this class sets interactable back to true.
            // RemoveUIBackgroundButtonListeners is a separate UIController call made only for this
            // type.
            _okButton.interactable = false;
            _uiController.RemoveUIBackgroundButtonListeners();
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
            // Keeping the background passes it to the UI below on the stack.
            _uiController.SetUIBackgroundToPreviousUI();
        }

        _uiAnimator.HideAnimation();

        // Pop ui from ui stack
        _uiController.PopUI();
    }

    #endregion

    #region Display Info

    /// <summary>
    /// Setup runs first so _info and both texts are in place before UIController.UIInfo is asked to
    /// show the panel. Each message method below uses these same two steps.
    /// </summary>
    public void Hacked()
    {
        // Data
        InfoType info = InfoType.Hacked;
        string titleText = "Hacked";
        string contentText = "Hack detected! Change save file back to original data!";

        // Setup
        Setup(info, titleText, contentText);

        // Display ui
        _uiController.UIInfo();
    }

    public void FailedInternetConnection()
    {
        // Data
        InfoType info = InfoType.FailedInternetConnection;
        string titleText = "Internet Failed";
        string contentText = "Not connected to the internet!";

        // Setup
        Setup(info, titleText, contentText);

        // Display ui
        _uiController.UIInfo();
    }

    public void SentFeedback()
    {
        // Data
        InfoType info = InfoType.SentFeedback;
        string titleText = "Feedback";
        string contentText = "Successfully sent. Thank you for your feedback!";

        // Setup
        Setup(info, titleText, contentText);

        // Display ui
        _uiController.UIInfo();
    }

    public void FailedCoinPurchase()
    {
        // Data
        InfoType info = InfoType.FailedCoinPurchase;
        string titleText = "Purchase";
        string contentText = "The purchase failed, not enough coins!";

        // Setup
        Setup(info, titleText, contentText);

        // Display ui
        _uiController.UIInfo();
    }

    public void FailedToLoadRewardBasedVideoAd()
    {
        // Data
        InfoType info = InfoType.FailedToLoadRewardBasedVideoAd;
        string titleText = "Failed to Load Video Ad";
        string contentText = "Sorry, there are no reward ads available at the moment. Please try again later!";

        // Setup
        Setup(info, titleText, contentText);

        // Display ui
        _uiController.UIInfo();
    }

    /// <summary>
    /// Setup only stores state and sets the texts; it pushes nothing. Calling it alone rewrites an
    /// already visible panel without changing the stack.
    /// </summary>
    private void Setup(InfoType info, string titleText, string contentText)
    {
        _info = info;
        _titleText.text = titleText;
        _contentText.text = contentText;
    }

    #endregion
}
