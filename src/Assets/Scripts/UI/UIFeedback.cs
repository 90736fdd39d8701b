/*
 * Shows a panel where the player types feedback and emails it with two saved data files attached.
 * The panel opens either on request or as a pop-up that is rate-limited by save-game fields.
 * Submitting disables the button and locks the UI, then starts two coroutines in the same frame.
 * WaitTillFeedbackSent sends the mail and holds the lock. SentSuccess waits for the lock to clear
 * and then reports success. On a send failure, the first coroutine stops both, so the success path
 * never runs.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIFeedback : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIInfo _uiInfo;
    private UIAnimator _uiAnimator;

    // Components UI
    [SerializeField] private TextMeshProUGUI _contentText;
    [SerializeField] private TMP_InputField _feedbackInputField;
    [SerializeField] private Button _submitButton;
    [SerializeField] private Toggle _dontShowThisAgainToggle;

    // Private instance variables
    private FeedbackType feedbackType;
    /// <summary>
    /// Inspector-editable mail server settings, read only by SendFeedback when it builds the
    /// SmtpClient.
    /// </summary>
    [SerializeField] private string _smtpHost = "smtp.gmail.com";
    [SerializeField] private int _smtpPort = 587;

    #region FeedbackType Enum

    /// <summary>
    /// Records which entry point opened the panel, so SentSuccess can fire the matching analytics
    /// event.
    /// </summary>
    private enum FeedbackType
    {
        Feedback,
        FeedbackPopUp
    }

    #endregion

    #region Awake / Start / Update

    /// <summary>
    /// The controllers are found by scene search, while UIAnimator must sit on this same
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiInfo = FindObjectOfType<UIInfo>();
        _uiAnimator = GetComponent<UIAnimator>();
    }

    private void Start()
    {

    }

    #endregion

    #region Display / Hide

    /// <summary>
    /// Resets the panel each time it opens. CheckEmptyField runs last, so with the just-cleared
    /// text the submit button ends up disabled unless the UI is still locked, in which case it
    /// stays interactable.
    /// </summary>
    public void Display(bool displayUIBackground)
    {
        // Display background and animation
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();

        // Push this ui onto ui stack
        _uiController.PushUI(UIController.UIType.Feedback);

        // Set feedback text
        _contentText.text = "We would love to hear your feedback!";

        // Reset submit button
        _submitButton.interactable = true;

        // Reset feedback input field
        _feedbackInputField.text = string.Empty;
        
        // Check feedback input field is empty
        CheckEmptyField();
    }

    /// <summary>
    /// When the background stays, it is handed back to the UI underneath. The typed text is cleared
    /// on every close.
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

        // Reset ui
        ResetInput();
    }

    #endregion

    #region Display Feedback

    /// <summary>
    /// The manual entry point hides the "don't show again" toggle, since it only applies to the
    /// pop-up.
    /// </summary>
    public void DisplayUIFeedback()
    {
        // Dont show button
        _dontShowThisAgainToggle.gameObject.SetActive(false);

        // Feedback Type
        feedbackType = FeedbackType.Feedback;
        
        // Trigger event
        UnityAnalyticsController.Instance.TriggerEvent("UIFeedback");

        // Display UI
        _uiController.UIFeedback();
    }

    /// <summary>
    /// Shows nothing unless the pop-up is enabled and the counter is at least 5. For example, a
    /// counter of 4 returns early, while 5 is reset to 0 and saved before showing, so the next
    /// pop-up needs the counter to climb again.
    /// </summary>
    public void DisplayUIFeedbackPopUp()
    {
        if (!SaveGameController.Instance.SaveGameData.UIFeedbackPopUpOn)
        {
            return;
        }

        if (SaveGameController.Instance.SaveGameData.GamePlayUIFeedbackCounter < 5)
        {
            return;
        }

        // Reset game play feedback counter
        SaveGameController.Instance.SaveGameData.GamePlayUIFeedbackCounter = 0;
        SaveGameController.Instance.SaveGame();

        // Display dont show button
        _dontShowThisAgainToggle.gameObject.SetActive(true);
        // Cleared on each showing, so an earlier choice is not carried into this one.
        _dontShowThisAgainToggle.isOn = false;

        // Feedback Type
        feedbackType = FeedbackType.FeedbackPopUp;

        // Trigger event
        UnityAnalyticsController.Instance.TriggerEvent("UIFeedbackPopUp");

        // Display UI
        _uiController.UIFeedback();
    }    
    
    #endregion

    #region Feedback

    /// <summary>
    /// Offline, the lock is released and the panel hidden straight away. Online, the lock stays set
    /// until WaitTillFeedbackSent releases it.
    /// </summary>
    public void SubmitFeedback()
    {
        // Button - Submit Feedback
        _submitButton.interactable = false;

        // UI Lock
        _uiController.UISetLock(true);

        // Check internet connection
        if (GameController.Instance.CheckInternetAvailability())
        {
            // Submit Feedback
            StartCoroutine(WaitTillFeedbackSent(Application.productName, _feedbackInputField.text));
            // Started in the same frame while the lock is already set, so its polling loop waits
            // for the send coroutine to finish.
            StartCoroutine(SentSuccess());
        }
        else
        {
            // Failed to submit feedback
            // Hide current ui feedback
            _uiController.UISetLock(false);
            _uiController.UIHide();

            // Display info
            _uiInfo.FailedInternetConnection();
        }
    }

    /// <summary>
    /// Stores the inverse of the toggle as the pop-up flag and saves on every change.
    /// </summary>
    public void SwitchFeedbackPopUp()
    {
        // Audio
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Stop feedback pop up
        if (_dontShowThisAgainToggle.isOn)
        {
            SaveGameController.Instance.SaveGameData.UIFeedbackPopUpOn = false;
        }
        else
        {
            SaveGameController.Instance.SaveGameData.UIFeedbackPopUpOn = true;
        }
        SaveGameController.Instance.SaveGame();
    }

    /// <summary>
    /// Skipped while locked, so editing the field during a send cannot re-enable the submit button.
    /// </summary>
    public void CheckEmptyField()
    {
        // Check ui locked
        if (_uiController.UILocked)
        {
            return;
        }

        // Check if input field is empty
        if (_feedbackInputField.text.IsNullOrEmpty())
        {
            _submitButton.interactable = false;
        }
        else
        {
            // Player entered feedback
            _submitButton.interactable = true;
        }
    }

    /// <summary>
    /// Builds a mail whose subject is the game name plus version, for example "Game - V1.2", and
    /// whose body repeats the subject before the text. It runs synchronously, so any failure while
    /// reading files or sending is thrown to the try block in WaitTillFeedbackSent.
    /// </summary>
    private void SendFeedback(string gameName, string feedback)
    {
        // Message
        using MailMessage mailMessage = new MailMessage();
        mailMessage.From = new MailAddress("feedback-relay@mail.example");
        mailMessage.To.Add("feedback-relay@mail.example");
        mailMessage.Subject = gameName + " - V" + Application.version;
        mailMessage.Body = mailMessage.Subject + "\n\n" + feedback;

        // Game Data
        MemoryStream memoryStream;
        // File.ReadAllText throws if the file is missing. Re-encoding as ASCII turns any non-ASCII
        // character into '?'.
        memoryStream = new MemoryStream(Encoding.ASCII.GetBytes(File.ReadAllText(Application.persistentDataPath + "/GameData.dat")));
        Attachment attachment = new Attachment(memoryStream, new ContentType("text/dat"));
        attachment.Name = "GameData.dat";
        mailMessage.Attachments.Add(attachment);

        // Debug
        memoryStream = new MemoryStream(Encoding.ASCII.GetBytes(File.ReadAllText(Application.persistentDataPath + "/Debug.dat")));
        attachment = new Attachment(memoryStream, new ContentType("text/dat"));
        attachment.Name = "Debug.dat";
        mailMessage.Attachments.Add(attachment);

        // SMTP
        using SmtpClient smtpClient = new SmtpClient();
        smtpClient.Host = _smtpHost;
        smtpClient.Port = _smtpPort;
        smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
        smtpClient.Credentials = new NetworkCredential("feedback-relay@mail.example", "YOUR_SMTP_PASSWORD");
        smtpClient.EnableSsl = true;

        // Send Mail
        smtpClient.Send(mailMessage);
    }

    private void ResetInput()
    {
        _feedbackInputField.text = string.Empty;
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Waits in real time, so the "Please wait..." text can render before the blocking send. The
    /// wait also keeps running while the game's time scale is paused.
    /// </summary>
    private IEnumerator WaitTillFeedbackSent(string gameName, string feedback)
    {
        // Update content text
        _contentText.text = "Please wait...";

        // Wait
        yield return new WaitForSecondsRealtime(0.5f);

        try
        {
            SendFeedback(gameName, feedback);
        }
        catch (Exception exception)
        {
            // Failed to send feedback: no success to wait for, unlock and display info
            Debug.LogError("Feedback - " + exception.Message);
            // Stopping all coroutines here cancels SentSuccess before the lock is released.
            // Without this, SentSuccess would see the unlock and report success.
            StopAllCoroutines();
            _uiController.UISetLock(false);
            _uiController.UIHide();
            _uiInfo.FailedInternetConnection();
            yield break;
        }

        // Keeps the lock, and the "Please wait..." text, for two more seconds after a successful
        // send.
        yield return new WaitForSecondsRealtime(2f);

        // UI Lock
        _uiController.UISetLock(false);
    }

    /// <summary>
    /// Polls the lock every 0.1 s in real time. Any successful submission, from either entry point,
    /// turns the pop-up off for good.
    /// </summary>
    private IEnumerator SentSuccess()
    {
        while (_uiController.UILocked)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

        switch (feedbackType)
        {
            case FeedbackType.Feedback:
                UnityAnalyticsController.Instance.TriggerEvent("UIFeedbackButtonSubmit");
                break;
            case FeedbackType.FeedbackPopUp:
                UnityAnalyticsController.Instance.TriggerEvent("UIFeedbackPopUpButtonSubmit");
                break;
        }

        // Stop feedback pop up
        SaveGameController.Instance.SaveGameData.UIFeedbackPopUpOn = false;
        SaveGameController.Instance.SaveGame();

        // Hide ui feedback
        _uiController.UIHide();

        // Display success info
        _uiInfo.SentFeedback();
    }

    #endregion
}
