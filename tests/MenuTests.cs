// The menus: options and reset, shop, info, the save and a hacked save, rate the game, the pause switch.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the menus through Play's text commands and checks the screen text, Play.Save and the
/// GameData.dat file on disk.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Looks up the AudioController's direct child by name and returns its AudioSource. A missing
    /// child gives a null Transform, so the GetComponent call throws.
    /// </summary>
    private static AudioSource Source(string name) => Play.Find<AudioController>().transform.Find(name).GetComponent<AudioSource>();

    [Fact]
    public void OptionsSetTheVolumesAndSwitchesAndAreSavedWhenClosed()
    {
        Play play = new Play();
        play.Run("click Options", "slide Music 0.3", "slide Effects 0.6", "toggle Vibrate", "toggle Tutorial");
        // Slider values reach the audio sources at once, before anything is saved.
        Assert.Equal(0.3f, Source("Music").volume);
        Assert.Equal(0.6f, Source("Sound Effects").volume);
        // Malformed commands print their usage and change nothing, so Music stays at 0.3.
        string typos = play.Run("slide Music", "slide Music loud", "wait soon");
        Assert.Contains("Usage: slide NAME VALUE", typos);
        Assert.Contains("Usage: wait SECONDS", typos);
        Assert.Equal(0.3f, Source("Music").volume);
        // The options are written to GameData.dat only when Back closes the panel.
        Assert.DoesNotContain("0.3", File.ReadAllText(Path.Combine(play.DataPath, "GameData.dat")));
        play.Run("click Back");
        Assert.Contains("\"BackgroundMusicVolume\": 0.3", File.ReadAllText(Path.Combine(play.DataPath, "GameData.dat")));

        play.Run("click Play");
        Assert.StartsWith("[Game]", play.Screen());
        // Vibrate starts on and was toggled off, so touching Spikes makes no Handheld.Vibrate
        // call.
        Assert.DoesNotContain("Handheld.Vibrate", play.Run("touch Spikes"));
    }

    [Fact]
    public void ResetAsksFirstAndYesResetsTheSaveAtOnce()
    {
        Play first = new Play();
        // These values are set on the save and written to disk, and a second Play then reads them
        // from the same DataPath.
        Play.Save.Coin = 500;
        Play.Save.HighScore = 90;
        Play.Save.GreenUnlocked = true;
        Play.Save.VibrateOn = false;
        SaveGameController.Instance.SaveGame();

        Play play = new Play(first.DataPath);
        // The returned text is cut at the last '[' found in play.Log, so only the latest screen is
        // checked; Reset must ask for confirmation first.
        Assert.StartsWith("[Confirm]", play.Run("click Options", "click Reset", "show").Substring(play.Log.LastIndexOf('[')));
        play.Run("click No");
        Assert.Equal(500, Play.Save.Coin);

        // Yes resets at once: Vibrate returns to on, and coins and high score go to 0. A fresh
        // Play from the same folder reads 0 coins, so the reset save is already on disk.
        play.Run("click Reset", "click Yes");
        Assert.StartsWith("[Options]", play.Screen());
        Assert.Contains("toggle Vibrate: on", play.Screen());
        Assert.Contains("Coins: 0", play.Run("show"));
        Assert.Equal(0, Play.Save.HighScore);
        Assert.False(Play.Save.GreenUnlocked);
        new Play(first.DataPath);
        Assert.Equal(0, Play.Save.Coin);
    }

    [Fact]
    public void TheShopBuysWithCoinsSelectsForFreeAndTheNextRunFollowsTheColour()
    {
        Play first = new Play();
        Play.Save.Coin = 120;
        SaveGameController.Instance.SaveGame();

        Play play = new Play(first.DataPath);
        // Buying Yellow costs 50 coins, so 120 becomes 70.
        play.Run("click Shop", "click Yellow");
        Assert.Equal(70, Play.Save.Coin);
        Assert.True(Play.Save.YellowUnlocked);
        string screen = play.Run("wait 0.3", "show");
        Assert.Contains("button Yellow \"Selected\"", screen);
        Assert.Contains("button Turquoise \"Select\"", screen);
        Assert.Contains("Coins: 70", screen);

        // With 70 coins, clicking Red brings the Purchase info, while selecting owned colours
        // leaves the coins at 70.
        Assert.StartsWith("[Info]\n  Title: Purchase", play.Run("click Red", "show").Substring(play.Log.LastIndexOf('[')));
        play.Run("click OK", "click Turquoise", "click Yellow");
        Assert.Equal(70, Play.Save.Coin);
        Assert.Equal(PlayerData.PlayerType.Yellow, Play.Save.PlayerType);

        play.Run("click Back", "click Play", "click OK", "touch Floor");
        Assert.Equal("Blob Yellow(Clone)", Play.Find<PlayerMove>().name);
        Assert.Equal("Splat Yellow(Clone)", Play.Find<SlimeContainer>().transform.GetChild(0).name);
        // Reads WorldController's private _colourListYellows by reflection. After five seconds of
        // play, the game colour must be one of those yellows.
        Color[] yellows = (Color[])typeof(WorldController).GetField("_colourListYellows", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(WorldController.Instance);
        play.Run("wait 5");
        Assert.Contains(Play.Save.GameColor, yellows);
    }

    [Fact]
    public void InfoClosesByOkOrTheBackgroundButAHackedSaveCannotBeClosed()
    {
        Play play = new Play();
        play.Run("click Shop", "click Red", "click OK");
        Assert.StartsWith("[Shop]", play.Screen());
        // The first Background click closes the info back to the shop, and the second closes the
        // shop to the main menu.
        play.Run("click Red", "click Background");
        Assert.StartsWith("[Shop]", play.Screen());
        play.Run("click Background");
        Assert.StartsWith("[Main Menu]", play.Screen());

        string path = Path.Combine(play.DataPath, "GameData.dat");
        // Raising Coin in the file by hand makes the next load show the Hacked info, which no OK,
        // Background or Play click can close.
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"Coin\": 0", "\"Coin\": 99999"));
        Play hacked = new Play(play.DataPath);
        Assert.StartsWith("[Info]\n  Title: Hacked", hacked.Screen());
        Assert.Contains("OK can't be pressed", hacked.Run("click OK", "click Background", "click Play"));
        Assert.StartsWith("[Info]\n  Title: Hacked", hacked.Screen());
    }

    [Fact]
    public void TheSaveOutlivesARestart()
    {
        Play play = new Play();
        Play.Save.Coin = 60;
        // Yellow costs 50 of the 60 coins, leaving 10, and Turquoise is then selected for free.
        play.Run("click Shop", "click Yellow", "click Turquoise", "click Back", "click Options", "slide Effects 0.5", "toggle Tutorial", "click Back",
            "click Play");
        Play.Find<PlayerMove>().transform.position = new Vector3(0f, 4.05f, 0f);
        play.Run("wait 0.02", "touch Spikes", "wait 2.1", "click No");

        Play again = new Play(play.DataPath);
        // All saved values are compared as one tuple after a fresh Play reloads the same folder.
        Assert.Equal((10, 40, true, PlayerData.PlayerType.Turquoise, 0.5f, false),
            (Play.Save.Coin, Play.Save.HighScore, Play.Save.YellowUnlocked, Play.Save.PlayerType, Play.Save.SoundEffectsVolume, Play.Save.TutorialOn));
        Assert.Contains("Coins: 10", again.Run("show"));
    }

    [Fact]
    public void AfterFiveGamesTheRatePopUpOpensTheStoreAndStopsAsking()
    {
        Play play = new Play();
        play.Run("click Play", "click OK");
        for (int i = 0; i < 4; i++)
        {
            Assert.StartsWith("[Game Over]", play.Run("touch Spikes", "wait 2.1", "click No", "show").Substring(play.Log.LastIndexOf('[')));
            play.Run("click Play");
        }
        // After the fifth game over, Feedback comes first, and leaving it by Back shows Rate Game.
        play.Run("touch Spikes", "wait 2.1", "click No");
        Assert.StartsWith("[Feedback]", play.Screen());
        play.Run("click Back");
        Assert.StartsWith("[Rate Game]", play.Screen());
        play.Run("toggle Don't Show Again");
        Assert.False(Play.Save.UIRateGameOn);
        play.Run("toggle Don't Show Again");
        Assert.True(Play.Save.UIRateGameOn);
        // Yes opens the store page, switches UIRateGameOn off and returns to Game Over.
        Assert.Contains("Application.OpenURL: https://play.google.com/", play.Run("click Yes"));
        Assert.False(Play.Save.UIRateGameOn);
        Assert.StartsWith("[Game Over]", play.Screen());
    }

    [Fact]
    public void ThePauseButtonOpensNothingWhilePauseIsDisabled()
    {
        Play play = new Play();
        // A value that is not a boolean is refused with a message. SetPause false then stops the
        // Pause button from opening anything, and the time scale stays 1.
        Assert.Contains("Can't pass maybe to SetPause", play.Run("click Play", "click OK", "invoke Pause SetPause maybe"));
        play.Run("invoke Pause SetPause false", "click Pause");
        Assert.StartsWith("[Game]", play.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void APopUpOverAPopUpKeepsTheBackgroundBehindTheActiveOne()
    {
        Play play = new Play();
        Transform background = Play.Find<UIController>().UIBackground;
        play.Run("click Options", "click Feedback");
        // The background sits just below the active pop-up in sibling order, and closing Feedback
        // moves it back under Options.
        Assert.Equal(Play.Find<UIFeedback>().transform.GetSiblingIndex() - 1, background.GetSiblingIndex());
        play.Run("click Background");
        Assert.StartsWith("[Options]", play.Screen());
        Assert.Equal(UIController.UIType.Options, Play.Find<UIController>().ActiveUI);
        Assert.Equal(Play.Find<UIOptions>().transform.GetSiblingIndex() - 1, background.GetSiblingIndex());
        Assert.Equal(Vector3.one, background.localScale);
        // Closing Options leaves the main menu active and the background scaled to zero. Vector3
        // equality here allows a small tolerance.
        play.Run("click Background");
        Assert.Equal(UIController.UIType.MainMenu, Play.Find<UIController>().ActiveUI);
        Assert.Equal(Vector3.zero, background.localScale);
    }
}

