// The run: launch, start, climb, coins, death and continue, game over, pause.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its own Play, which makes a fresh scene and, unless given a path, a new
/// temporary data folder. The assembly turns off test parallelization because Play redirects
/// Console and sets global state such as the culture, Random seed and time scale.
/// </summary>
public class RunTests
{
    [Fact]
    public void LaunchShowsTheMainMenuWithTheSavedValuesAndFallingMenuBlobs()
    {
        // The first Play only seeds the save file. The second Play reuses its data folder, so the
        // menu must show the values loaded back from disk.
        Play first = new Play();
        Play.Save.Coin = 1234;
        Play.Save.BackgroundMusicVolume = 0.25f;
        SaveGameController.Instance.SaveGame();

        Play play = new Play(first.DataPath);
        string screen = play.Run("show");
        Assert.StartsWith("[Main Menu]", screen);
        // 1234 prints as 1,234 because Play sets the invariant culture.
        Assert.Contains("Coins: 1,234", screen);
        Assert.Contains("slider Music: 0.25", play.Run("click Options", "show"));

        // A menu blob is expected 3.1 seconds after launch; comparing its y 0.2 seconds later
        // shows that it falls.
        play.Run("wait 3.1");
        MenuBlob blob = Play.Find<MenuBlob>();
        float y = blob.transform.position.y;
        play.Run("wait 0.2");
        Assert.True(blob.transform.position.y < y);

        // Unity's overloaded == reports a destroyed object as null, so == is used here rather than
        // Assert.Null. The spikes leave a "Death" object as the container's first child.
        play.Run("touch Spikes");
        Assert.True(blob == null);
        Assert.StartsWith("Death", Play.Find<SlimeContainer>().transform.GetChild(0).name);
    }

    [Fact]
    public void PlayStartsARunWithTheSelectedBlobFiveWallsAndTheFirstTutorial()
    {
        Play play = new Play();
        play.Run("click Play");
        Assert.StartsWith("[Tutorial]", play.Screen());
        Assert.Contains("[Game]", play.Run("show"));
        // The tutorial panel sits over the game screen, and time stays stopped until OK is
        // clicked.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Blob Turquoise(Clone)", Play.Find<PlayerMove>().name);
        Assert.Equal(new Vector3(-1.5f, -2.4f, 0f), Play.Find<PlayerMove>().transform.position);

        Transform walls = Play.Find<WallController>().transform;
        Assert.Equal(5, walls.childCount);
        Assert.Equal("Starting(Clone)", walls.GetChild(0).GetChild(0).name);
        for (int i = 0; i < 5; i++)
        {
            // The walls are stacked 10 units apart from -4, at y -4, 6, 16, 26 and 36.
            Assert.Equal(new Vector3(0f, -4f + 10f * i, 0f), walls.GetChild(i).position);
        }
        Assert.Equal(0, Play.Save.Score);

        play.Run("click OK");
        Assert.Equal(1f, Time.timeScale);
        Assert.StartsWith("[Game]", play.Screen());
    }

    [Fact]
    public void TheBlobJumpsFromWallToWallScoresItsBestHeightAndSpawnsWalls()
    {
        Play play = new Play();
        play.Run("click Play", "click OK", "tap");
        Rigidbody2D body = Play.Find<PlayerMove>().GetComponent<Rigidbody2D>();
        // A tap before the blob has touched anything gives it no upward velocity.
        Assert.True(body.velocity.y <= 0f);

        // Touching the floor lets the next tap launch the blob up and to the right.
        play.Run("touch Floor", "tap");
        Assert.True(body.velocity.x > 0f && body.velocity.y > 0f);
        play.Run("wait 0.5", "touch Wall Right");
        // Each floor or wall touch so far has added one slime, giving 2.
        Assert.Equal(2, Play.Find<SlimeContainer>().transform.childCount);
        play.Run("tap");
        Assert.True(body.velocity.x < 0f);
        play.Run("wait 0.2");
        // The score is the best height times ten, truncated, so y 2.37 gives 23. The camera is
        // expected to sit 1 unit above the blob, compared to 3 decimals.
        Assert.Equal((int)(body.transform.position.y * 10), Play.Save.Score);
        Assert.Equal(body.transform.position.y + 1f, Camera.main.transform.position.y, 3);
        play.Run("touch Wall Left", "wait 0.5");
        // The number after the last "Score: " in the printout must equal the saved score formatted
        // with n0.
        Assert.Equal($"{Play.Save.Score:n0}", play.Run("show").Split("Score: ").Last().Split(' ')[0]);

        // After the spawn trigger the walls run from 6 to 46, one 10-unit step up from the
        // starting 5 walls.
        play.Run("touch Spawn Wall");
        Transform walls = Play.Find<WallController>().transform;
        Assert.Equal(5, walls.childCount);
        Assert.Equal(new Vector3(0f, 6f, 0f), walls.GetChild(0).position);
        Assert.Equal(new Vector3(0f, 46f, 0f), walls.GetChild(4).position);

        // After 27 floor or wall touches in all, the container holds 20 slimes, not one per touch.
        for (int i = 0; i < 25; i++)
        {
            play.Run("touch Wall Left");
        }
        Assert.Equal(20, Play.Find<SlimeContainer>().transform.childCount);
    }

    [Fact]
    public void ACoinIsCountedOnceAndRemoved()
    {
        Play play = new Play();
        play.Run("click Play", "click OK");
        // Walls are spawned until one carries a coin, and the coin's parent must also hold a Wall
        // Left at local x 0.
        while (GameObject.Find("Coin") == null)
        {
            play.Run("invoke WallController SpawnWall");
        }
        Assert.Contains(GameObject.Find("Coin").transform.parent.Cast<Transform>(), wall => wall.name == "Wall Left" && wall.localPosition.x == 0f);
        // Counting coins before and after the touch checks that exactly one coin is removed and
        // the total rises to 1.
        int coins = Host.SceneObjects().Count(g => g.name == "Coin");
        play.Run("touch Coin");
        Assert.Equal(1, Play.Save.Coin);
        Assert.Equal(coins - 1, Host.SceneObjects().Count(g => g.name == "Coin"));
        Assert.Contains("Coins: 1", play.Run("wait 0.3", "show"));
    }

    [Fact]
    public void DeathOffersAContinueWhoseAdRevivesTheBlob()
    {
        Play play = new Play();
        // Floor, tap, 0.6 seconds of flight and a right-wall touch give a score that the revive
        // position is later checked against.
        play.Run("click Play", "click OK", "touch Floor", "tap", "wait 0.6", "touch Wall Right");
        int score = Play.Save.Score;
        Vector3 camera = Camera.main.transform.position;
        // Dying prints a vibrate call and moves the camera.
        Assert.Contains("Handheld.Vibrate", play.Run("touch Spikes"));
        Assert.NotEqual(camera, Camera.main.transform.position);
        // The blob still exists 1.9 seconds after death and is gone by 2.1 seconds, when the walls
        // are cleared and the Continue panel stops time.
        play.Run("wait 1.9");
        Assert.NotNull(Play.Find<PlayerMove>());
        play.Run("wait 0.2");
        Assert.Null(Play.Find<PlayerMove>());
        Assert.Equal(0, Play.Find<WallController>().transform.childCount);
        Assert.StartsWith("[Continue]", play.Screen());
        Assert.Equal(0f, Time.timeScale);

        // The offer is still open 4.5 seconds in; the theory below lets a 5.1-second wait run it
        // out.
        play.Run("wait 4.5");
        Assert.StartsWith("[Continue]", play.Screen());
        play.Run("click Yes");
        Assert.Equal(1f, Time.timeScale);
        Assert.StartsWith("[Game]", play.Screen());
        // The revive height turns the score back into y, so score 23 gives 2.3 - 2.4 = -0.1, at x
        // -1.5.
        Assert.Equal(new Vector3(-1.5f, score / 10f - 2.4f, 0f), Play.Find<PlayerMove>().transform.position);
        Transform walls = Play.Find<WallController>().transform;
        Assert.Equal(5, walls.childCount);
        Assert.Equal("RestartWall(Clone)", walls.GetChild(0).GetChild(0).name);

        // A second death in the same run leads to Game Over with no new Continue offer.
        play.Run("touch Spikes", "wait 2.1");
        Assert.StartsWith("[Game Over]", play.Screen());
    }

    [Theory]
    [InlineData("wait 5.1")]
    [InlineData("click No")]
    [InlineData("network off")]
    public void WithoutAContinueDeathGivesGameOver(string command)
    {
        Play play = new Play();
        play.Run("click Play", "click OK", "touch Spikes");
        // "network off" runs before the 2.1-second death delay. Each other command runs after the
        // Continue panel appears, either letting its timer expire or declining.
        play.Run(command == "network off" ? command : "wait 2.1", command == "network off" ? "wait 2.1" : command);
        Assert.StartsWith("[Game Over]", play.Screen());
    }

    [Fact]
    public void AFrameHitchAtTheEndOfTheContinueTimerStillGivesGameOver()
    {
        Play play = new Play();
        play.Run("click Play", "click OK", "touch Spikes", "wait 2.1");
        Image progressBar = GameObject.Find("Progress Bar").GetComponent<Image>();
        // Frames are stepped until the bar is nearly empty, then one 0.1-second frame overshoots
        // zero. The panel must still end in Game Over.
        while (progressBar.fillAmount > 0.0125f)
        {
            play.Run("wait 0.0167");
        }
        Host.FrameTime = 0.1f;
        play.Run("wait 0.1");
        Host.FrameTime = 1f / 60f;
        Assert.StartsWith("[Game Over]", play.Screen());
    }

    [Fact]
    public void GameOverShowsTheScoresSavesTheHighScoreAndStartsAgain()
    {
        Play play = new Play();
        play.Run("click Play", "click OK");
        // Placing the blob at y 123.46 gives a score of 1234 after one frame, since 1234.6 is
        // truncated.
        Play.Find<PlayerMove>().transform.position = new Vector3(0f, 123.46f, 0f);
        string log = play.Run("wait 0.02", "touch Spikes", "wait 2.1", "click No");
        string screen = play.Screen();
        // The expected label text repeats its own prefix.
        Assert.Contains("Score: Score: 1,234", screen);
        Assert.Contains("High Score: High Score: 1,234", screen);
        Assert.Contains("show interstitial - shown", log);
        // The high score is written into GameData.dat in this run's data folder.
        Assert.Contains("\"HighScore\": 1234", System.IO.File.ReadAllText(System.IO.Path.Combine(play.DataPath, "GameData.dat")));

        // Playing again from Game Over skips the tutorial, resets the score and lets time run.
        play.Run("click Play");
        Assert.StartsWith("[Game]", play.Screen());
        Assert.Equal(0, Play.Save.Score);
        Assert.Equal(1f, Time.timeScale);
        play.Run("touch Spikes", "wait 2.1", "click No", "click Home");
        Assert.StartsWith("[Main Menu]", play.Screen());
    }

    [Fact]
    public void PauseStopsTimeUntilResumedAndHomeLeavesTheRun()
    {
        Play play = new Play();
        play.Run("click Play", "click OK", "click Pause");
        Assert.StartsWith("[Pause]", play.Screen());
        Assert.Equal(0f, Time.timeScale);
        play.Run("click Resume");
        Assert.Equal(1f, Time.timeScale);
        play.Run("click Pause", "click Home");
        Assert.StartsWith("[Main Menu]", play.Screen());
        // Going home from pause restores the time scale to 1 and clears the blob and the walls.
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find<PlayerMove>());
        Assert.Equal(0, Play.Find<WallController>().transform.childCount);
    }
}
