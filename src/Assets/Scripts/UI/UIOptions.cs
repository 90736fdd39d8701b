/*
 * Binds the options panel's sliders and toggles to save data and AudioController. The volume
 * handlers apply a value to audio and store it in save data. The toggle handlers copy the toggle
 * state into save data. None of them writes to storage; Hide calls SaveGame for that.
 * UpdateGameUI, run once from Start, pushes the saved values back into audio and the widgets and
 * refreshes the coin and score views.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIOptions : MonoBehaviour
{
    // Components
    private UIController _uiController;
    private UIConfirm _uiConfirm;
    private UIViewCoin _uiViewCoin;
    private UIViewScore _uiViewScore;
    private UIAnimator _uiAnimator;

    // Components UI
    [SerializeField] private Slider _backgroundMusicSlider;
    [SerializeField] private Slider _soundEffectsSlider;
    [SerializeField] private Toggle _vibrateToggle;
    [SerializeField] private Toggle _tutorialToggle;

    #region Awake / Start

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiConfirm = FindObjectOfType<UIConfirm>();
        _uiViewCoin = FindObjectOfType<UIViewCoin>();
        _uiViewScore = FindObjectOfType<UIViewScore>();
        _uiAnimator = GetComponent<UIAnimator>();
    }

    private void Start()
    {
        UpdateGameUI();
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
        _uiController.PushUI(UIController.UIType.Options);

        // Unity Analytics
        UnityAnalyticsController.Instance.TriggerEvent("UIOptions");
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

        // Save game
        SaveGameController.Instance.SaveGame();
    }

    #endregion

    #region Options

    /// <summary>
    /// The volume reaches AudioController and the in-memory save data only; it is persisted when
    /// Hide calls SaveGame.
    /// </summary>
    public void SetBackgroundMusicVolume(float volume)
    {
        AudioController.Instance.SetBackgroundMusicVolume(volume);
        SaveGameController.Instance.SaveGameData.BackgroundMusicVolume = volume;
    }

    public void SetSoundEffectsVolume(float volume)
    {
        AudioController.Instance.SetSoundEffectsVolume(volume);
        SaveGameController.Instance.SaveGameData.SoundEffectsVolume = volume;
    }

    public void SwitchVibrate()
    {
        // Audio
        AudioController.Instance.PlayButtonClickSoundEffect();

        // The toggle state is copied into save data, then SetupVibrate writes that same value back
        // into the toggle, so both stay equal.
        SaveGameController.Instance.SaveGameData.VibrateOn = _vibrateToggle.isOn;
        SetupVibrate();
    }

    public void SwitchTutorial()
    {
        // Audio
        AudioController.Instance.PlayButtonClickSoundEffect();

        // Same pattern as vibrate: save data takes the toggle's state and SetupTutorial reflects
        // it back; saving waits for Hide.
        SaveGameController.Instance.SaveGameData.TutorialOn = _tutorialToggle.isOn;
        SetupTutorial();
    }

    #endregion

    #region Reset Game

    public void ConfirmResetGame()
    {
        // This only forwards to UIConfirm.ResetGame; nothing is reset in this class.
        _uiConfirm.ResetGame();
    }

    #endregion

    #region UI Update

    /// <summary>
    /// Reapplies every stored setting to both AudioController and the widgets, so after save data
    /// changes the panel and the audio match it again.
    /// </summary>
    public void UpdateGameUI()
    {
        SetupBackgroundMusic();
        SetupSoundEffects();
        SetupVibrate();
        SetupTutorial();

        _uiViewCoin.UpdateCoinText(0f);
        _uiViewScore.UpdateScoreText(0f);
    }

    private void SetupBackgroundMusic()
    {
        // Audio takes the saved value rather than the slider's, so the loaded setting wins over
        // whatever value the slider held in the scene.
        AudioController.Instance.SetBackgroundMusicVolume(SaveGameController.Instance.SaveGameData.BackgroundMusicVolume);
        _backgroundMusicSlider.value = SaveGameController.Instance.SaveGameData.BackgroundMusicVolume;
    }

    private void SetupSoundEffects()
    {
        AudioController.Instance.SetSoundEffectsVolume(SaveGameController.Instance.SaveGameData.SoundEffectsVolume);
        _soundEffectsSlider.value = SaveGameController.Instance.SaveGameData.SoundEffectsVolume;
    }

    private void SetupVibrate()
    {
        // Only the widget is updated; vibrate has no audio side to apply.
        _vibrateToggle.isOn = SaveGameController.Instance.SaveGameData.VibrateOn;
    }

    private void SetupTutorial()
    {
        _tutorialToggle.isOn = SaveGameController.Instance.SaveGameData.TutorialOn;
    }

    #endregion

    #region Options - Show

    public void GodMode()
    {

    }

    #endregion
}
