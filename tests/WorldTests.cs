// The world around the run: the sky's colours, the obstacles' moves, the UI animations, share, the game
// controller's device calls, analytics and the demo buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Imphenzia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Time is stepped in waits of 0.0167 seconds, close to one frame at 60 per second.
/// </summary>
public class WorldTests
{
    // Samples a value each frame for the given seconds.
    private static List<float> Sample(Play play, float seconds, Func<float> value)
    {
        List<float> values = new List<float>();
        // One sample is taken per stepped frame, so 1.5 seconds gives 90 samples.
        for (int i = 0; i < seconds * 60; i++)
        {
            play.Run("wait 0.0167");
            values.Add(value());
        }
        return values;
    }

    // A run with walls spawned until an obstacle with that script is in the tower.
    private static Transform Obstacle(Play play, Type script)
    {
        // Walls are spawned one at a time until any scene object carries the script, and the first
        // one found is returned.
        play.Run("click Play", "click OK");
        while (!Host.SceneObjects().Any(g => g.GetComponent(script) != null))
        {
            play.Run("invoke WallController SpawnWall");
        }
        return Host.SceneObjects().First(g => g.GetComponent(script) != null).transform;
    }

    [Fact]
    public void TheSkyAndMenuTextsFadeTowardsAColourOfTheSelectedBlobsPalette()
    {
        Play play = new Play();
        // The private blue palette is read by reflection so that both the first and a later game
        // colour can be checked against it.
        Color[] palette = (Color[])typeof(WorldController).GetField("_colourListBlues", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(WorldController.Instance);
        play.Run("wait 0.1");
        Color first = Play.Save.GameColor;
        Assert.Contains(first, palette);
        // After 2 seconds the current colour is the same on the sky gradient's first key and on
        // the menu title.
        play.Run("wait 2");
        Color current = Play.Save.CurrentColor;
        Assert.Equal(current, Play.Find<GradientSkyCamera>().gradient.colorKeys[0].color);
        Assert.Equal(current, Play.Find<UIMainMenu>().transform.Find("Title").GetComponent<TextMeshProUGUI>().color);
        // By about 5 seconds a different target colour from the same palette has been chosen.
        play.Run("wait 3");
        Assert.NotEqual(first, Play.Save.GameColor);
        Assert.Contains(Play.Save.GameColor, palette);
    }

    [Theory]
    [InlineData(typeof(PillarXMove), 'x', -2.5f, -2f)]
    [InlineData(typeof(StarHorizontalMove), 'x', -3.5f, 3.5f)]
    [InlineData(typeof(SawVerticalMove), 'y', 5f, 7.5f)]
    [InlineData(typeof(SawVerticalMoveLong), 'y', 5f, 15f)]
    public void ObstaclesMoveBetweenTheirTwoValues(Type script, char axis, float low, float high)
    {
        Play play = new Play();
        Transform obstacle = Obstacle(play, script);
        // Eight seconds of samples, 480 of them, must reach both ends, to 2 decimals.
        List<float> values = Sample(play, 8f, () => axis == 'x' ? obstacle.localPosition.x : obstacle.localPosition.y);
        Assert.Equal(low, values.Min(), 2);
        Assert.Equal(high, values.Max(), 2);
    }

    [Fact]
    public void SawBladesTurn()
    {
        Play play = new Play();
        Transform saw = Obstacle(play, typeof(SawBladeAnimation));
        float turn = saw.eulerAngles.z;
        play.Run("wait 0.2");
        // In 0.2 seconds z drops by 50 degrees. Adding 360 before the modulo keeps the expected
        // angle in range, so a start of 30 gives 340, compared to whole degrees.
        Assert.Equal((turn - 50f + 360f) % 360f, saw.eulerAngles.z, 0);
    }

    [Fact]
    public void SpikesFlipAndOrbsShake()
    {
        Play play = new Play();
        Transform spikes = Obstacle(play, typeof(SpikeAnimation));
        Transform orb = spikes.parent.Find("Orb");
        // The spikes' rotation must take more than one value in 30 frames, and the orb's z angle
        // more than ten.
        Assert.True(Sample(play, 0.5f, () => Math.Abs(spikes.rotation.x)).Distinct().Count() > 1);
        Assert.True(Sample(play, 0.5f, () => orb.eulerAngles.z).Distinct().Count() > 10);
    }

    [Fact]
    public void TheFlameThrowerTurnsItsFlamesOnAndOffAfterTheLaserWarns()
    {
        Play play = new Play();
        Transform flameThrower = Obstacle(play, typeof(FlameThrower));
        GameObject flame = flameThrower.Find("Flame One").gameObject;
        GameObject collider = flameThrower.Find("Flame Collider One").gameObject;
        Transform laser = flameThrower.Find("Laser Indicator One");
        // Three flags are packed into one number: flame 1, collider 2, and the laser past x -5.3
        // adds 4. The test expects 3, 0 and 4 but never 1, so a flame never shows without its
        // collider.
        List<float> states = Sample(play, 6f, () => (flame.activeSelf ? 1 : 0) + (collider.activeSelf ? 2 : 0) + (laser.localPosition.x > -5.3f ? 4 : 0));
        Assert.Contains(3f, states);
        Assert.Contains(0f, states);
        Assert.Contains(4f, states);
        Assert.DoesNotContain(1f, states);
        Assert.Equal(new Vector3(1f, 0.1f, 1f), laser.localScale);
    }

    [Fact]
    public void ButtonAnimatorsMoveAndScaleOnceOrOnRepeatUntilStopped()
    {
        Play play = new Play();
        Transform options = Play.Find<TransformPositionAnimator>().transform;
        Transform playButton = Play.Find<TransformScaleAnimator>().transform;
        // The play button pulses to a scale of 1.1 on its own, while Options moves only after
        // StartAnimation, peaking at y 0.1.
        Assert.Equal(1.1f, Sample(play, 1f, () => playButton.localScale.x).Max(), 2);
        play.Run("invoke Options StartAnimation");
        Assert.Equal(0.1f, Sample(play, 1f, () => options.position.y).Max(), 2);
        // A second window with the same peak shows the move repeats.
        Assert.Equal(0.1f, Sample(play, 1.4f, () => options.position.y).Max(), 2);
        // After StopAnimation and a short wait, y stays at 0 for two seconds.
        play.Run("wait 0.4", "invoke Options StopAnimation", "wait 0.2");
        Assert.Equal(0f, Sample(play, 2f, () => options.position.y).Max(), 2);

        // With the private _repeat set off, the next start plays once: the scale peaks at 1.1
        // within 1.5 seconds, then stays at 1.
        typeof(TransformScaleAnimator).GetField("_repeat", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(playButton.GetComponent<TransformScaleAnimator>(), false);
        play.Run("invoke Play StopAnimation", "wait 1", "invoke Play StartAnimation");
        Assert.Equal(1.1f, Sample(play, 1.5f, () => playButton.localScale.x).Max(), 2);
        Assert.Equal(1f, Sample(play, 2f, () => playButton.localScale.x).Max(), 2);
    }

    [Fact]
    public void PauseAndPunchAnimationsLoopAlsoWhileTimeIsStopped()
    {
        Play play = new Play();
        Transform title = Play.Find<TransformScalePauseAnimator>().transform;
        Transform shop = Play.Find<UIPunch>().transform;
        play.Run("click Play", "click Pause");
        // Both animators are sampled while the time scale is 0, so they must run on unscaled time.
        Assert.Equal(0f, Time.timeScale);
        List<float> scales = Sample(play, 2f, () => title.localScale.x);
        Assert.Equal(1.2f, scales.Max(), 2);
        // The title swings between 1 and 1.2; its minimum is taken only after the first 30
        // samples.
        Assert.Equal(1f, scales.Skip(30).Min(), 2);
        Assert.True(Sample(play, 1.6f, () => shop.localScale.x).Distinct().Count() > 10);
    }

    [Fact]
    public void ImageAnimatorsSwapColourAndSpriteUntilTheyStopRepeating()
    {
        Play play = new Play();
        Image shop = Play.Find<UIImageColorAnimator>().GetComponent<Image>();
        Image hand = Play.Find<UIImageSpriteAnimator>().GetComponent<Image>();
        play.Run("invoke Shop StartAnimation", "invoke Hand StartAnimation");
        // The colour animator dips green to 0 and is back at 1 by the end of 1.5 seconds.
        List<float> greens = Sample(play, 1.5f, () => shop.color.g);
        Assert.Equal(0f, greens.Min(), 2);
        Assert.Equal(1f, greens.Last(), 2);
        // The sprite animator shows the "Hand Tap" sprite at least once while repeating.
        Assert.Contains("Hand Tap", Sample(play, 1.5f, () => hand.sprite?.name == "Hand Tap" ? 1 : 0).Select(v => v == 1 ? "Hand Tap" : ""));
        // After StopRepeating and 1.5 seconds, the shop image stays at green 1 and the hand has no
        // sprite.
        play.Run("invoke Shop StopRepeating", "invoke Hand StopRepeating", "wait 1.5");
        Assert.Equal(1f, Sample(play, 3f, () => shop.color.g).Min(), 2);
        Assert.Null(hand.sprite);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "Android: android.content.Intent.startActivity")]
    [InlineData(RuntimePlatform.IPhonePlayer, "Error: Sharing not implemented for iOS yet...")]
    public void ShareTakesAScreenshotAndSharesItOnAndroid(RuntimePlatform platform, string expected)
    {
        Play play = new Play();
        // The platform is set before the run so that sharing takes that platform's branch.
        Application.platform = platform;
        play.Run("click Play", "click OK", "touch Spikes", "wait 2.1", "click No");
        string log = play.Run("click Share");
        byte[] png = File.ReadAllBytes(Path.Combine(play.DataPath, "Screenshot.png"));
        // Fixed header bytes of the saved Screenshot.png are compared with known values.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(new byte[] { 0, 0, 4, 56, 0, 0, 7, 128 }, png.Skip(16).Take(8));
        // Replace folds the currentActivity call into one expected string, so either Android call
        // form matches.
        Assert.Contains(expected, log.Replace("Android: com.unity3d.player.UnityPlayer.currentActivity.startActivity", "Android: android.content.Intent.startActivity"));
        // The Android store URL is printed only on Android.
        Assert.Equal(platform == RuntimePlatform.Android, log.Contains(GameController.Instance.AndroidURL));
    }

    [Fact]
    public void TheGameControllerSetsTheFrameRateShakesOnceAtATimeAndChecksStoreURLs()
    {
        Play play = new Play();
        Assert.Equal(60, Application.targetFrameRate);
        Vector3 start = Camera.main.transform.position;
        // ThirdDemoMethod moves the camera. After a second call at 0.2 seconds, the camera is back
        // at its start 0.15 seconds later.
        play.Run("invoke Demo ThirdDemoMethod");
        Assert.NotEqual(start, Camera.main.transform.position);
        play.Run("wait 0.2", "invoke Demo ThirdDemoMethod", "wait 0.15");
        Assert.Equal(start, Camera.main.transform.position);

        Assert.DoesNotContain("Build Error", play.Run("invoke GameController CheckStorePageURLsBeforePublish"));
        // With the private iOS URL blanked, the check reports only the iOS error.
        typeof(GameController).GetField("_iOSURL", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameController.Instance, "");
        string log = play.Run("invoke GameController CheckStorePageURLsBeforePublish");
        Assert.Contains("Error: Build Error - iOS store page URL not setup properly.", log);
        Assert.DoesNotContain("Android store page", log);
    }

    [Fact]
    public void ScreensTriggerAnalyticsEventsAndASecondControllerRemovesItself()
    {
        Play play = new Play();
        Assert.Contains("Analytics event: UIShop", play.Run("click Shop"));
        UnityAnalyticsController first = UnityAnalyticsController.Instance;
        // A second controller added to the scene is gone by the next frame, and Instance still
        // refers to the first.
        GameObject second = new GameObject("Second Analytics", typeof(UnityEngine.Analytics.AnalyticsTracker), typeof(UnityAnalyticsController));
        play.Run("wait 0.02");
        Assert.True(second == null);
        Assert.Same(first, UnityAnalyticsController.Instance);
        Assert.Contains("Analytics event: UIOptions", play.Run("click Back", "click Options"));
    }

    [Fact]
    public void DemoButtonsTrimDrawByFitnessAndShakeAndTheCameraMovesToTen()
    {
        Play play = new Play();
        Assert.Equal("demo", play.Run("invoke Demo FirstDemoMethod").Trim());
        // SecondDemoMethod prints 100 draws, each one of three names. With Random seeded to 0 by
        // Play, the weak and hard counts must fall within the given ranges.
        string[] draws = play.Run("invoke Demo SecondDemoMethod").Trim().Split('\n');
        Assert.Equal(100, draws.Length);
        int weak = draws.Count(d => d == "Weak Enemy");
        int hard = draws.Count(d => d == "Hard Enemy");
        Assert.Equal(100, weak + hard + draws.Count(d => d == "Medium Enemy"));
        Assert.InRange(weak, 40, 75);
        Assert.InRange(hard, 0, 15);

        play.Run("invoke Main Camera SetPositionTen");
        // SetPositionTen puts the camera at z -11 and its first child at the origin.
        Assert.Equal(new Vector3(0f, 0f, -11f), Camera.main.transform.position);
        Assert.Equal(Vector3.zero, Camera.main.transform.GetChild(0).position);
    }
}
