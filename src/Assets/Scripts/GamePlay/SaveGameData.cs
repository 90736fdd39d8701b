/*
 * Holds everything a save keeps, as public fields of a [System.Serializable] class, which is the
 * shape JsonUtility writes and reads. The initialisers are the values of a fresh save.
 * NewGameReset clears only the score and the restart flag, and keeps high score, coins, options,
 * unlocks and colours.
 */
using UnityEngine;

[System.Serializable]
public class SaveGameData
{
    #region Variables
    // Score and coins
    public int Score;
    public int HighScore;
    public int Coin;

    // Game state
    public bool GameOver;
    public bool RestartGame;
    public bool HasRestarted;

    // Pop ups
    public bool UIRateGameOn = true;
    public int GamePlayUIRateGameCounter;
    public bool UIFeedbackPopUpOn = true;
    public int GamePlayUIFeedbackCounter;

    // Options
    public bool VibrateOn = true;
    public bool TutorialOn = true;
    public float BackgroundMusicVolume = 1f;
    public float SoundEffectsVolume = 1f;

    // Shop - Turquoise is free
    public PlayerData.PlayerType PlayerType = PlayerData.PlayerType.Turquoise;
    public bool YellowUnlocked;
    public bool GreenUnlocked;
    public bool RedUnlocked;
    public bool PurpleUnlocked;
    public bool OrangeUnlocked;
    public bool BlueUnlocked;
    public bool PinkUnlocked;
    public bool GreyUnlocked;
    public bool ClearUnlocked;

    // World colour
    public float ColorTime;
    /// <summary>
    /// JsonUtility writes each Color as its r, g, b and a values.
    /// </summary>
    public Color GameColor;
    public Color CurrentColor;
    #endregion

    #region New Game
    public void NewGameReset()
    {
        Score = 0;
        RestartGame = false;
    }
    #endregion
}
