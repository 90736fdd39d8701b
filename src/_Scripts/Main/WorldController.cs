/*
 * Runs the game's lifecycle as a scene-surviving singleton and drives the menu and sky colours.
 * StartOfGame, RestartGame, GameOver and AfterGameOver move a run through spawn, death, one
 * optional revive and the final game-over screen, using the HasRestarted, GameOver and RestartGame
 * flags in SaveGameController.Instance.SaveGameData. GameOver only starts a countdown, and Update
 * calls AfterGameOver once it expires. DestroyAllObjects clears the player and every child of the
 * wall and slime containers. Update also throttles a colour fade that moves
 * SaveGameData.CurrentColor toward a randomly chosen GameColor and pushes it to four menu texts
 * and the sky gradient.
 */
using System;
using Imphenzia;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

[DisallowMultipleComponent]
public class WorldController : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake and kept across scene loads; any later copy destroys itself, so
    /// callers reach this object through this field.
    /// </summary>
    public static WorldController Instance;
    /// <summary>
    /// Exposes the z value that ResetCamera gives the main camera; it defaults to -10.
    /// </summary>
    public float InitialCameraPosition { get => initialCameraPosition; set => initialCameraPosition = value; }
    [SerializeField]
    private TextMeshProUGUI _mainMenuText;
    [SerializeField]
    private TextMeshProUGUI _optionsMenuText;
    [SerializeField]
    private TextMeshProUGUI _creditsMenuText;
    [SerializeField]
    private TextMeshProUGUI _shopMenuText;
    private UIController _uiController;
    private WallController _wallController;
    private SlimeContainer _slimeContainer;
    private Transform _mainCameraTransform;
    private UIViewScore _uiViewScore;
    private Gradient _cameraGradient;
    private GradientSkyCamera _gradientSkyCamera;
    /// <summary>
    /// Counts frames so the colour work in Update runs only once every three frames after the first
    /// few.
    /// </summary>
    private int _counter = 0;
    /// <summary>
    /// Seconds left before AfterGameOver fires; it only counts down while _startedGameOver is true.
    /// </summary>
    private float _gameOverTimer = 0;
    private bool _startedGameOver = false;
    private float initialCameraPosition = -10;

    /// <summary>
    /// Fallback palette for any player type that no branch in Update matches; it holds every shade
    /// that the per-type lists below draw from.
    /// </summary>
    Color[] _colourList = new Color[] { ColorExtension.Aqua, ColorExtension.AliceBlue, ColorExtension.Coral, ColorExtension.CornflowerBlue, ColorExtension.DarkCyan, ColorExtension.DarkSlateBlue, ColorExtension.LightBlue,
        ColorExtension.LightCoral, ColorExtension.LightSkyBlue, ColorExtension.LightSteelBlue, ColorExtension.MediumSlateBlue, ColorExtension.MediumAquamarine, ColorExtension.CadetBlue, ColorExtension.Cyan, ColorExtension.LightCyan,
        ColorExtension.Gold, ColorExtension.Beige, ColorExtension.Bisque, ColorExtension.Goldenrod, ColorExtension.LightGoldenodYellow, ColorExtension.PaleGoldenrod, ColorExtension.LightYellow, ColorExtension.DarkGoldenrod,
        ColorExtension.DarkRed, ColorExtension.DarkMagenta, ColorExtension.LightPink, ColorExtension.Maroon, ColorExtension.MediumVioletRed, ColorExtension.PeachPuff, ColorExtension.PapayaWhip,
        ColorExtension.Tomato, ColorExtension.DarkViolet, ColorExtension.Lavender, ColorExtension.Lavenderblush, ColorExtension.MediumOrchid, ColorExtension.MediumPurple, ColorExtension.Black,
        ColorExtension.Green, ColorExtension.GreenYellow, ColorExtension.DarkGreen, ColorExtension.DarkOliveGreen, ColorExtension.DarkSeaGreen, ColorExtension.ForestGreen, ColorExtension.LightGreen, ColorExtension.SpringGreen,
        ColorExtension.Brown, ColorExtension.Burlywood, ColorExtension.Chocolate, ColorExtension.Bisque, ColorExtension.DarkGray, ColorExtension.DarkKhaki, ColorExtension.DarkOrange, ColorExtension.DarkSalmon, ColorExtension.LightGray,
        ColorExtension.LightSalmon, ColorExtension.Seashell};

    /// <summary>
    /// Used for the Green player type; it is the full palette without the green shades from Green
    /// to SpringGreen.
    /// </summary>
    Color[] _colourListGreen = new Color[] { ColorExtension.Aqua, ColorExtension.AliceBlue, ColorExtension.Coral, ColorExtension.CornflowerBlue, ColorExtension.DarkCyan, ColorExtension.DarkSlateBlue, ColorExtension.LightBlue,
        ColorExtension.LightCoral, ColorExtension.LightSkyBlue, ColorExtension.LightSteelBlue, ColorExtension.MediumSlateBlue, ColorExtension.MediumAquamarine, ColorExtension.CadetBlue, ColorExtension.Cyan, ColorExtension.LightCyan,
        ColorExtension.Gold, ColorExtension.Beige, ColorExtension.Bisque, ColorExtension.Goldenrod, ColorExtension.LightGoldenodYellow, ColorExtension.PaleGoldenrod, ColorExtension.LightYellow, ColorExtension.DarkGoldenrod,
        ColorExtension.DarkRed, ColorExtension.DarkMagenta, ColorExtension.LightPink, ColorExtension.Maroon, ColorExtension.MediumVioletRed, ColorExtension.PeachPuff, ColorExtension.PapayaWhip,
        ColorExtension.Tomato, ColorExtension.DarkViolet, ColorExtension.Lavender, ColorExtension.Lavenderblush, ColorExtension.MediumOrchid, ColorExtension.MediumPurple, ColorExtension.Black, ColorExtension.Brown, ColorExtension.Burlywood, ColorExtension.Chocolate, ColorExtension.Bisque, ColorExtension.DarkGray, ColorExtension.DarkKhaki, ColorExtension.DarkOrange, ColorExtension.DarkSalmon, ColorExtension.LightGray,
        ColorExtension.LightSalmon, ColorExtension.Seashell};

    /// <summary>
    /// Used for the Blue and Turquoise player types; it is the full palette without the shades from
    /// Aqua to LightCyan.
    /// </summary>
    Color[] _colourListBlues = new Color[] { ColorExtension.Gold, ColorExtension.Beige, ColorExtension.Bisque, ColorExtension.Goldenrod, ColorExtension.LightGoldenodYellow, ColorExtension.PaleGoldenrod, ColorExtension.LightYellow, ColorExtension.DarkGoldenrod,
        ColorExtension.DarkRed, ColorExtension.DarkMagenta, ColorExtension.LightPink, ColorExtension.Maroon, ColorExtension.MediumVioletRed, ColorExtension.PeachPuff, ColorExtension.PapayaWhip,
        ColorExtension.Tomato, ColorExtension.DarkViolet, ColorExtension.Lavender, ColorExtension.Lavenderblush, ColorExtension.MediumOrchid, ColorExtension.MediumPurple, ColorExtension.Black,
        ColorExtension.Green, ColorExtension.GreenYellow, ColorExtension.DarkGreen, ColorExtension.DarkOliveGreen, ColorExtension.DarkSeaGreen, ColorExtension.ForestGreen, ColorExtension.LightGreen, ColorExtension.SpringGreen,
        ColorExtension.Brown, ColorExtension.Burlywood, ColorExtension.Chocolate, ColorExtension.Bisque, ColorExtension.DarkGray, ColorExtension.DarkKhaki, ColorExtension.DarkOrange, ColorExtension.DarkSalmon, ColorExtension.LightGray,
        ColorExtension.LightSalmon, ColorExtension.Seashell};

    /// <summary>
    /// Used for the Yellow player type; it is the full palette without the shades from Gold to
    /// DarkGoldenrod.
    /// </summary>
    Color[] _colourListYellows = new Color[] { ColorExtension.Aqua, ColorExtension.AliceBlue, ColorExtension.Coral, ColorExtension.CornflowerBlue, ColorExtension.DarkCyan, ColorExtension.DarkSlateBlue, ColorExtension.LightBlue,
        ColorExtension.LightCoral, ColorExtension.LightSkyBlue, ColorExtension.LightSteelBlue, ColorExtension.MediumSlateBlue, ColorExtension.MediumAquamarine, ColorExtension.CadetBlue, ColorExtension.Cyan, ColorExtension.LightCyan,
        ColorExtension.DarkRed, ColorExtension.DarkMagenta, ColorExtension.LightPink, ColorExtension.Maroon, ColorExtension.MediumVioletRed, ColorExtension.PeachPuff, ColorExtension.PapayaWhip,
        ColorExtension.Tomato, ColorExtension.DarkViolet, ColorExtension.Lavender, ColorExtension.Lavenderblush, ColorExtension.MediumOrchid, ColorExtension.MediumPurple, ColorExtension.Black,
        ColorExtension.Green, ColorExtension.GreenYellow, ColorExtension.DarkGreen, ColorExtension.DarkOliveGreen, ColorExtension.DarkSeaGreen, ColorExtension.ForestGreen, ColorExtension.LightGreen, ColorExtension.SpringGreen,
        ColorExtension.Brown, ColorExtension.Burlywood, ColorExtension.Chocolate, ColorExtension.Bisque, ColorExtension.DarkGray, ColorExtension.DarkKhaki, ColorExtension.DarkOrange, ColorExtension.DarkSalmon, ColorExtension.LightGray,
        ColorExtension.LightSalmon, ColorExtension.Seashell};

    /// <summary>
    /// Used for the Red and Orange player types; it is the full palette without the shades from
    /// DarkRed to Tomato.
    /// </summary>
    Color[] _colourListReds = new Color[] { ColorExtension.Aqua, ColorExtension.AliceBlue, ColorExtension.Coral, ColorExtension.CornflowerBlue, ColorExtension.DarkCyan, ColorExtension.DarkSlateBlue, ColorExtension.LightBlue,
        ColorExtension.LightCoral, ColorExtension.LightSkyBlue, ColorExtension.LightSteelBlue, ColorExtension.MediumSlateBlue, ColorExtension.MediumAquamarine, ColorExtension.CadetBlue, ColorExtension.Cyan, ColorExtension.LightCyan,
        ColorExtension.Gold, ColorExtension.Beige, ColorExtension.Bisque, ColorExtension.Goldenrod, ColorExtension.LightGoldenodYellow, ColorExtension.PaleGoldenrod, ColorExtension.LightYellow, ColorExtension.DarkGoldenrod, ColorExtension.DarkViolet, ColorExtension.Lavender, ColorExtension.Lavenderblush, ColorExtension.MediumOrchid, ColorExtension.MediumPurple, ColorExtension.Black,
        ColorExtension.Green, ColorExtension.GreenYellow, ColorExtension.DarkGreen, ColorExtension.DarkOliveGreen, ColorExtension.DarkSeaGreen, ColorExtension.ForestGreen, ColorExtension.LightGreen, ColorExtension.SpringGreen,
        ColorExtension.Brown, ColorExtension.Burlywood, ColorExtension.Chocolate, ColorExtension.Bisque, ColorExtension.DarkGray, ColorExtension.DarkKhaki, ColorExtension.DarkOrange, ColorExtension.DarkSalmon, ColorExtension.LightGray,
        ColorExtension.LightSalmon, ColorExtension.Seashell};

    /// <summary>
    /// Used for the Purple player type; it is the full palette without the shades from DarkViolet
    /// to Black.
    /// </summary>
    Color[] _colourListPurples = new Color[] { ColorExtension.Aqua, ColorExtension.AliceBlue, ColorExtension.Coral, ColorExtension.CornflowerBlue, ColorExtension.DarkCyan, ColorExtension.DarkSlateBlue, ColorExtension.LightBlue,
        ColorExtension.LightCoral, ColorExtension.LightSkyBlue, ColorExtension.LightSteelBlue, ColorExtension.MediumSlateBlue, ColorExtension.MediumAquamarine, ColorExtension.CadetBlue, ColorExtension.Cyan, ColorExtension.LightCyan,
        ColorExtension.Gold, ColorExtension.Beige, ColorExtension.Bisque, ColorExtension.Goldenrod, ColorExtension.LightGoldenodYellow, ColorExtension.PaleGoldenrod, ColorExtension.LightYellow, ColorExtension.DarkGoldenrod,
        ColorExtension.DarkRed, ColorExtension.DarkMagenta, ColorExtension.LightPink, ColorExtension.Maroon, ColorExtension.MediumVioletRed, ColorExtension.PeachPuff, ColorExtension.PapayaWhip,
        ColorExtension.Tomato, ColorExtension.Green, ColorExtension.GreenYellow, ColorExtension.DarkGreen, ColorExtension.DarkOliveGreen, ColorExtension.DarkSeaGreen, ColorExtension.ForestGreen, ColorExtension.LightGreen, ColorExtension.SpringGreen,
        ColorExtension.Brown, ColorExtension.Burlywood, ColorExtension.Chocolate, ColorExtension.Bisque, ColorExtension.DarkGray, ColorExtension.DarkKhaki, ColorExtension.DarkOrange, ColorExtension.DarkSalmon, ColorExtension.LightGray,
        ColorExtension.LightSalmon, ColorExtension.Seashell};

    /// <summary>
    /// Makes the first instance the singleton and keeps it alive through scene loads, then caches
    /// the scene objects that the other methods call.
    /// </summary>
    private void Awake() {
        if(Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }else if (Instance != this) {
            // A duplicate returns here, before the lookups, so it never caches references or
            // touches shared state.
            Destroy(gameObject);
            return;
            }
        _uiController = FindObjectOfType<UIController>();
        _wallController = FindObjectOfType<WallController>();
        // Camera.main needs a camera tagged MainCamera; without one this line throws a null
        // reference.
        _mainCameraTransform = Camera.main.transform;
        _gradientSkyCamera = FindObjectOfType<GradientSkyCamera>();
        _uiViewScore = FindObjectOfType<UIViewScore>();
        _slimeContainer = FindObjectOfType<SlimeContainer>();
        // One Gradient is created here and reused; CameraGradient only replaces its keys.
        _cameraGradient = new Gradient();
    }
    private void Update() {
        // Because AfterGameOver clears _startedGameOver first, the countdown fires once; a second
        // GameOver call during the wait resets it to the full 2 seconds.
        if (_startedGameOver) {
            _gameOverTimer -= Time.deltaTime;
            if(_gameOverTimer < 0) {
                AfterGameOver();
            }
        }
        // With _counter starting at 0, this first passes on the fourth frame and then every third
        // frame, since _counter drops to 0 here and is back at 1 after the increment below.
        if (_counter > 2) {
            _counter = 0;
            // A new target is picked once the remaining fade time is no longer above one frame's
            // delta, which also keeps the Lerp divisor below strictly larger than deltaTime.
            if (SaveGameController.Instance.SaveGameData.ColorTime <= Time.deltaTime) {
                CameraGradient();
                // Chooses the palette that leaves out the player's own colour family; the first
                // matching branch wins.
                if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerData.PlayerType.Green) {
                    SaveGameController.Instance.SaveGameData.GameColor = _colourListGreen.GetRandomItem();
                } else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerData.PlayerType.Yellow) {
                    SaveGameController.Instance.SaveGameData.GameColor = _colourListYellows.GetRandomItem();
                } else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerData.PlayerType.Blue || SaveGameController.Instance.SaveGameData.PlayerType == PlayerData.PlayerType.Turquoise) {
                    SaveGameController.Instance.SaveGameData.GameColor = _colourListBlues.GetRandomItem();
                } else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerData.PlayerType.Red || SaveGameController.Instance.SaveGameData.PlayerType == PlayerData.PlayerType.Yellow ||
                    SaveGameController.Instance.SaveGameData.PlayerType == PlayerData.PlayerType.Orange) {
                    SaveGameController.Instance.SaveGameData.GameColor = _colourListReds.GetRandomItem();
                } else if(SaveGameController.Instance.SaveGameData.PlayerType == PlayerData.PlayerType.Purple) {
                    SaveGameController.Instance.SaveGameData.GameColor = _colourListPurples.GetRandomItem();
                } else {
                    SaveGameController.Instance.SaveGameData.GameColor = _colourList.GetRandomItem();
                }

                // Restarts the fade; only the frames that pass the throttle subtract from it, so
                // the fade runs across more real frames than 1.5 seconds would suggest.
                SaveGameController.Instance.SaveGameData.ColorTime = 1.5f;
            } else {
                // The Lerp fraction is deltaTime / ColorTime; for example, 0.016 / 1.5 gives about
                // 0.011, and the fraction grows toward 1 as ColorTime shrinks, so the colour
                // reaches the target near the end of the fade. If deltaTime is 0, the fraction is
                // 0 and ColorTime does not drop, so the colours hold still.
                SaveGameController.Instance.SaveGameData.CurrentColor = Color.Lerp(SaveGameController.Instance.SaveGameData.CurrentColor, SaveGameController.Instance.SaveGameData.GameColor, Time.deltaTime / SaveGameController.Instance.SaveGameData.ColorTime);
                CameraGradient();
                _mainMenuText.color = SaveGameController.Instance.SaveGameData.CurrentColor;
                _optionsMenuText.color = SaveGameController.Instance.SaveGameData.CurrentColor;
                _creditsMenuText.color = SaveGameController.Instance.SaveGameData.CurrentColor;
                _shopMenuText.color = SaveGameController.Instance.SaveGameData.CurrentColor;
                // Runs after the colours are applied, so the next pass divides by the smaller
                // remaining time.
                SaveGameController.Instance.SaveGameData.ColorTime -= Time.deltaTime;
            }
        }
        _counter ++;
    }

    /// <summary>
    /// Ends a run from the pause menu: it removes the spawned objects and clears all three flags,
    /// so the next StartOfGame begins a fresh run with no pending revive or game over.
    /// </summary>
    public void QuitAtPause() {
        DestroyAllObjects();
        SaveGameController.Instance.SaveGameData.HasRestarted = false;
        SaveGameController.Instance.SaveGameData.GameOver = false;
        SaveGameController.Instance.SaveGameData.RestartGame = false;
    }

    #region Start of Game
    /// <summary>
    /// Resets the camera and save data before it spawns anything, then creates the player and the
    /// starting walls.
    /// </summary>
    public void StartOfGame() {
        SaveGameController.Instance.SaveGameData.HasRestarted = false;
        ResetCamera();
        SaveGameController.Instance.SaveGameData.NewGameReset();
        _uiViewScore.UpdateScoreText(0.25f);
        SaveGameController.Instance.SaveGameData.GameOver = false;
        // The player is parented to this object, and DestroyAllObjects later removes child index
        // 2; that works only when exactly two children sit before the player.
        Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].PlayerPrefab, new Vector3(-1.5f, -2.4f, 0), Quaternion.identity, transform);
        _wallController.SpawnStartingWalls();
    }
    #endregion

    #region Restart
    /// <summary>
    /// Revives after a continue without resetting score or camera; setting HasRestarted marks the
    /// revive as used, so the next death in this run goes straight to UIGameOver in AfterGameOver.
    /// </summary>
    public void RestartGame() {
        SaveGameController.Instance.SaveGameData.HasRestarted = true;
        SaveGameController.Instance.SaveGameData.GameOver = false;
        // The spawn height tracks progress at one unit per 10 points of score, offset by the
        // starting -2.4; for example, a score of 50 gives a y of 2.6.
        Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].PlayerPrefab, new Vector3(-1.5f, SaveGameController.Instance.SaveGameData.Score / 10f - 2.4f, 0), Quaternion.identity, transform);
        _wallController.SpawnReviveWall();
    }
    #endregion

    #region GameOver
    /// <summary>
    /// Only arms a 2-second delay; the cleanup and the UI change happen later in AfterGameOver,
    /// which Update calls.
    /// </summary>
    public void GameOver() {
        _gameOverTimer = 2f;
        _startedGameOver = true;
    }

    /// <summary>
    /// Clears the play objects, then shows either the continue offer or the final game-over screen.
    /// </summary>
    public void AfterGameOver() {
        _startedGameOver = false;
        SaveGameController.Instance.SaveGameData.RestartGame = true;
        DestroyAllObjects();
        // On the first death of a run, RestartGame stays true and the continue UI is shown. On a
        // death after a revive, every flag is cleared and the game-over UI is shown instead.
        if (!SaveGameController.Instance.SaveGameData.HasRestarted) {
            _uiController.UIGameContinue();
        } else {
            SaveGameController.Instance.SaveGameData.HasRestarted = false;
            SaveGameController.Instance.SaveGameData.RestartGame = false;
            _uiController.UIGameOver();
        }
    }
    #endregion

    /// <summary>
    /// Places the camera at x 0, y 0 and z equal to initialCameraPosition; StartOfGame calls it
    /// before spawning.
    /// </summary>
    public void ResetCamera() {
        _mainCameraTransform.position = new Vector3(0, 0, initialCameraPosition);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so children keep their indices while these
    /// loops run; counting down from childCount - 1 visits each child once.
    /// </summary>
    public void DestroyAllObjects() {
        // Removes the player spawned under this transform; GetChild throws if this object has
        // fewer than three children.
        Destroy(transform.GetChild(2).gameObject);
        for (int i = _wallController.transform.childCount - 1; i >= 0; i--) {
            Destroy(_wallController.transform.GetChild(i).gameObject);
        }
        for (int i = _slimeContainer.transform.childCount - 1; i >= 0; i--) {
            Destroy(_slimeContainer.transform.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// Builds a two-key vertical gradient from the current fade colour at time 0 to Silver at time
    /// 1, both fully opaque, and hands it to the sky camera.
    /// </summary>
    private void CameraGradient() {
        GradientColorKey[] colorKey = new GradientColorKey[2];
        colorKey[0].color = SaveGameController.Instance.SaveGameData.CurrentColor;
        colorKey[0].time = 0.0f;
        colorKey[1].color = ColorExtension.Silver;
        colorKey[1].time = 1.0f;
        // Gradient Alpha Key
        GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1.0f;
        // SetKeys replaces the previous keys on the shared gradient before it is assigned, so each
        // call shows the latest CurrentColor.
        _cameraGradient.SetKeys(colorKey, alphaKey);
        _gradientSkyCamera.gradient = _cameraGradient;
    }
}
