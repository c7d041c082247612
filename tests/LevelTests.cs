using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void HudShowsTheShipAndCountsThreeMinutesDown()
    {
        PlayerPrefs.SetInt("Money", 250);
        var l = Level(1, "Blaster 1");
        l.hero.isGod = true;
        Assert.True(l.manager.ships[0].activeSelf);
        Assert.Equal("250", l.stars.text);
        Assert.Equal("100%", l.health.text);
        Assert.Equal("100%", l.armor.text);
        Assert.Equal("2:59", l.timer.text);
        Frames(1, 55.5f);
        Assert.Equal("2:04", l.timer.text);
    }
}
