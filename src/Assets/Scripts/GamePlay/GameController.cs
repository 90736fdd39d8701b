/*
 * Keeps a single GameController alive across scene loads and exposes it through the static
 * Instance, so other scripts can reach shared services. These services are play and game-over
 * counters, pausing through Time.timeScale, vibration gated by saved settings, a camera shake, a
 * reachability check, and screenshot capture with Android sharing. Awake must run before anyone
 * uses Instance, and Start applies the inspector's frame-rate and multi-touch choices once. The
 * shake keeps a flag between ShakeCamera and its completion callback. TakeScreenshotAndShare
 * relies on TakeScreenshot writing to the same path it then shares.
 */
using Sirenix.OdinInspector;
using System;
using System.IO;
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class GameController : MonoBehaviour
{
    #region Variables
    public static GameController Instance;

    /// <summary>
    /// Serialized so the current count shows in the inspector; inside this class it is changed only
    /// by IncrementGamePlayCounter, as the game-over count is only by IncrementGameOverCounter.
    /// </summary>
    [SerializeField] private int _gamePlayCounter;
    [SerializeField] private int _gameOverCounter;
    [TitleGroup("Store Page Info"), SerializeField] private string _androidURL;
    [SerializeField] private string _iOSURL;
    /// <summary>
    /// True from the start of a shake until DOTween reports it complete; it blocks overlapping
    /// shakes.
    /// </summary>
    private bool _shakingCamera;
    /// <summary>
    /// Read once in Start; Uncapped matches neither branch there, so no frame-rate or vSync setting
    /// is changed for it.
    /// </summary>
    [TitleGroup("General Game Info"), SerializeField] private TargetFrameRateType _targetFrameRate = TargetFrameRateType.SixtyFramesPerSecond;
    [SerializeField] private bool _multiTouchEnabled = true;
    #endregion

    #region Encapsulation
    public int GamePlayCounter
    {
        get
        {
            return _gamePlayCounter;
        }
        private set
        {
            _gamePlayCounter = value;
        }
    }

    public int GameOverCounter
    {
        get
        {
            return _gameOverCounter;
        }
        private set
        {
            _gameOverCounter = value;
        }
    }

    public string AndroidURL
    {
        get
        {
            return _androidURL;
        }
        private set
        {
            _androidURL = value;
        }
    }

    public string IOSURL
    {
        get
        {
            return _iOSURL;
        }
        private set
        {
            _iOSURL = value;
        }
    }
    #endregion

    #region Enums
    public enum TargetFrameRateType
    {
        Uncapped, // No cap on frame rate.
        ThirtyFramesPerSecond, // 30 fps.
        SixtyFramesPerSecond // 60 fps.
    }
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        // The first instance claims the singleton and survives scene loads; any later copy
        // destroys its whole GameObject so only one remains.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (_targetFrameRate == TargetFrameRateType.ThirtyFramesPerSecond)
        {
            Application.targetFrameRate = 30;
            // vSyncCount 2 waits for every second vertical blank, so a 60 Hz display gives 30 fps;
            // Unity ignores targetFrameRate while vSyncCount is non-zero.
            QualitySettings.vSyncCount = 2;
        }
        else if (_targetFrameRate == TargetFrameRateType.SixtyFramesPerSecond)
        {
            Application.targetFrameRate = 60;
            // vSync is turned off so that targetFrameRate, which Unity ignores while vSync is on,
            // takes effect.
            QualitySettings.vSyncCount = 0;
        }

        Input.multiTouchEnabled = _multiTouchEnabled;
    }
    #endregion

    #region General Game Functionality
    /// <summary>
    /// Increments the game play counter.
    /// </summary>
    public void IncrementGamePlayCounter()
    {
        _gamePlayCounter++;
    }

    /// <summary>
    /// Increments the game over counter.
    /// </summary>
    public void IncrementGameOverCounter()
    {
        _gameOverCounter++;
    }

    /// <summary>
    /// Pauses the game.
    /// </summary>
    public void PauseGame()
    {
        // Zero stops scaled time and physics steps; PlayerMove also ignores jump taps while
        // timeScale is 0.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Resumes the game.
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Controls vibration on mobile devices.
    /// </summary>
    public void Vibrate()
    {
        // Reads the saved VibrateOn flag, so SaveGameController.Instance must exist before this is
        // called.
        if (SaveGameController.Instance.SaveGameData.VibrateOn)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Shakes the main camera.
    /// </summary>
    /// <param name="duration">The duration to shake the camera for.</param>
    /// <param name="strength">The strength of the shake.</param>
    /// <param name="vibrato">How much it will vibrate.</param>
    /// <param name="randomness">Determines the shake behavior.</param>
    public void ShakeCamera(float duration, float strength, int vibrato, float randomness)
    {
        // A request made while a shake is running is dropped, not queued, so the first shake's
        // settings win.
        if(_shakingCamera)
        {
            return;
        }

        _shakingCamera = true;
        Camera cam = Camera.main;
        // The flag is cleared only when DOTween calls DoneShaking on completion; Demo shakes with
        // 0.3 s, strength 0.25, vibrato 15 and randomness 90.
        cam.DOShakePosition(duration, strength, vibrato, randomness).OnComplete(DoneShaking);
    }

    /// <summary>
    /// Finished shaking the camera.
    /// </summary>
    private void DoneShaking()
    {
        _shakingCamera = false;
    }

    /// <summary>
    /// Check if there is any wifi connection or mobile data connection.
    /// </summary>
    /// <returns>True if there is a connection, false if there is no connection.</returns>
    public bool CheckInternetAvailability()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Takes a screenshot of the game and save it to the device.
    /// </summary>
    public void TakeScreenshot()
    {
        int width = Screen.width;
        int height = Screen.height;
        Camera cam = Camera.main;
        // Renders the main camera off-screen at screen resolution with a 24-bit depth buffer, then
        // copies the result into an RGB24 texture without mipmaps.
        RenderTexture rt = new RenderTexture(width, height, 24);
        cam.targetTexture = rt;
        Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        cam.Render();
        // ReadPixels copies from whichever RenderTexture is active, so this must be set after
        // Render and before the read.
        RenderTexture.active = rt;
        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Resetting both sends the camera back to drawing on screen before the render texture is
        // destroyed.
        cam.targetTexture = null;
        RenderTexture.active = null;
        byte[] bytes = screenshot.EncodeToPNG();
        Destroy(rt);
        Destroy(screenshot);

        // The file name is fixed, so each screenshot overwrites the previous one.
        string screenshotPath = Path.Combine(Application.persistentDataPath, "Screenshot.png");
        File.WriteAllBytes(screenshotPath, bytes);
    }

    /// <summary>
    /// Takes a screenshot of the game and share it with other applications.
    /// </summary>
    public void TakeScreenshotAndShare()
    {
        string initialShareMessage = "Check this out!\n";
        // This must match the path TakeScreenshot writes; the screenshot is taken synchronously
        // before the intent is built.
        string screenshotPath = Path.Combine(Application.persistentDataPath, "Screenshot.png");
        TakeScreenshot();

        if (Application.platform == RuntimePlatform.Android)
        {
            string shareMessage = "Try the game on play store at:\n" + _androidURL;
            string subjectMessage = Application.productName;
            AndroidJavaClass intentAndroidJavaClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentAndroidJavaObject = new AndroidJavaObject("android.content.Intent");
            intentAndroidJavaObject.Call<AndroidJavaObject>("setAction", intentAndroidJavaClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriAndroidJavaClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject fileUriAndroidJavaObject = uriAndroidJavaClass.CallStatic<AndroidJavaObject>("parse", "file://" + screenshotPath);
            intentAndroidJavaObject.Call<AndroidJavaObject>("putExtra", intentAndroidJavaClass.GetStatic<string>("EXTRA_STREAM"), fileUriAndroidJavaObject);
            intentAndroidJavaObject.Call<AndroidJavaObject>("putExtra", intentAndroidJavaClass.GetStatic<string>("EXTRA_TEXT"), initialShareMessage + shareMessage);
            intentAndroidJavaObject.Call<AndroidJavaObject>("putExtra", intentAndroidJavaClass.GetStatic<string>("EXTRA_SUBJECT"), subjectMessage);
            intentAndroidJavaObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
            // Launched from Unity's current activity; platforms other than Android and iPhone only
            // save the file.
            currentActivity.Call("startActivity", intentAndroidJavaObject);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.LogError("Sharing not implemented for iOS yet...");
        }
    }

    /// <summary>
    /// Checks if the urls are set to be used for publishing build.
    /// </summary>
    public void CheckStorePageURLsBeforePublish()
    {
        // This only logs and does not stop anything; each URL is checked on its own, so both
        // errors can appear.
        if(_androidURL.IsNullOrEmpty())
        {
            Debug.LogError("Build Error - Android store page URL not setup properly.\nWill fail android publish build.");
        }
        
        if (_iOSURL.IsNullOrEmpty())
        {
            Debug.LogError("Build Error - iOS store page URL not setup properly.\nWill fail iOS publish build.");
        }
    }

    public string NumberToStringCommaNumber(int number)
    {
        // "n0" adds the culture's group separators and no decimals, so in an en-US culture 1234567
        // becomes "1,234,567".
        return String.Format("{0:n0}", number);
    }
    #endregion
}
