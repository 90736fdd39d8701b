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

public class WorldTests
{
    // Samples a value each frame for the given seconds.
    private static List<float> Sample(Play play, float seconds, Func<float> value)
    {
        List<float> values = new List<float>();
        for (int i = 0; i < seconds * 60; i++)
        {
            play.Run("wait 0.0167");
            values.Add(value());
        }
        return values;
    }

    // A run with walls spawned until an obstacle of that name is in the tower.
    private static Transform Obstacle(Play play, string name)
    {
        play.Run("click Play", "click OK");
        while (GameObject.Find(name) == null)
        {
            play.Run("invoke WallController SpawnWall");
        }
        return GameObject.Find(name).transform;
    }

    [Fact]
    public void TheSkyAndMenuTextsFadeTowardsAColourOfTheSelectedBlobsPalette()
    {
        Play play = new Play();
        Color[] palette = (Color[])typeof(WorldController).GetField("_colourListBlues", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(WorldController.Instance);
        play.Run("wait 0.1");
        Color first = Play.Save.GameColor;
        Assert.Contains(first, palette);
        play.Run("wait 2");
        Color current = Play.Save.CurrentColor;
        Assert.Equal(current, Play.Find<GradientSkyCamera>().gradient.colorKeys[0].color);
        Assert.Equal(current, Play.Find<UIMainMenu>().transform.Find("Title").GetComponent<TextMeshProUGUI>().color);
        play.Run("wait 3");
        Assert.NotEqual(first, Play.Save.GameColor);
        Assert.Contains(Play.Save.GameColor, palette);
    }

    [Theory]
    [InlineData("Pillar", 'x', -2.5f, -2f)]
    [InlineData("Star", 'x', -3.5f, 3.5f)]
    public void ObstaclesMoveBetweenTheirTwoValues(string name, char axis, float low, float high)
    {
        Play play = new Play();
        Transform obstacle = Obstacle(play, name);
        List<float> values = Sample(play, 8f, () => axis == 'x' ? obstacle.localPosition.x : obstacle.localPosition.y);
        Assert.Equal(low, values.Min(), 2);
        Assert.Equal(high, values.Max(), 2);
    }

    [Fact]
    public void SawsMoveUpAndDownAndTurn()
    {
        Play play = new Play();
        Transform saw = Obstacle(play, "Saw");
        bool longSaw = saw.GetComponent<SawVerticalMoveLong>() != null;
        List<float> heights = Sample(play, 8f, () => saw.localPosition.y);
        Assert.Equal(longSaw ? 5f : 5f, heights.Min(), 2);
        Assert.Equal(longSaw ? 15f : 7.5f, heights.Max(), 2);
        float turn = saw.eulerAngles.z;
        play.Run("wait 0.2");
        Assert.Equal((turn - 50f + 360f) % 360f, saw.eulerAngles.z, 0);
    }

    [Fact]
    public void SpikesFlipAndOrbsShake()
    {
        Play play = new Play();
        Transform spikes = Obstacle(play, "Orb").parent.Find("Spikes");
        Transform orb = spikes.parent.Find("Orb");
        Assert.True(Sample(play, 0.5f, () => Math.Abs(spikes.rotation.x)).Distinct().Count() > 1);
        Assert.True(Sample(play, 0.5f, () => orb.eulerAngles.z).Distinct().Count() > 10);
    }

    [Fact]
    public void TheFlameThrowerTurnsItsFlamesOnAndOffAfterTheLaserWarns()
    {
        Play play = new Play();
        Transform flameThrower = Obstacle(play, "Flame Thrower");
        GameObject flame = flameThrower.Find("Flame One").gameObject;
        GameObject collider = flameThrower.Find("Flame Collider One").gameObject;
        Transform laser = flameThrower.Find("Laser Indicator One");
        List<float> states = Sample(play, 6f, () => (flame.activeSelf ? 1 : 0) + (collider.activeSelf ? 2 : 0) + (laser.localPosition.x > -5.3f ? 4 : 0));
        Assert.Contains(3f, states);
        Assert.Contains(0f, states);
        Assert.Contains(4f, states);
        Assert.DoesNotContain(1f, states);
        Assert.Equal(new Vector3(1f, 0.1f, 1f), laser.localScale);
    }
}
