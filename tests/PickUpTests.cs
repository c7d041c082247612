/*
 * Runs built game scenes frame by frame to check pickups, the magnet module, timed buffs, pooled
 * effects, hangar blinking and background animation. Each test writes PlayerPrefs before building
 * a level or hangar through the SceneTest helpers. It then spawns pooled prefabs and advances time
 * with Frames at 1/60 s per step. Finally it reads prefs, UI text and component state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickUpTests : SceneTest
{
    /// <summary>
    /// Spawns the pickup at (-6, 0), where these tests expect the hero to touch it. It then runs
    /// one frame so the pickup is collected before the caller asserts.
    /// </summary>
    static PickUpObjects Pick(Scenes.Level l, string tag)
    {
        var pickUp = Spawn(l, tag, -6f, 0f).GetComponent<PickUpObjects>();
        pickUp.hero = l.hero;
        Frames(1);
        return pickUp;
    }

    [Fact]
    public void PickUpsRestoreGrantAndPay()
    {
        var l = Level(10, "Blaster 1");
        // Life starts at 100 and the health pickup brings it to 150. The text reads 30% because
        // 150 is 30% of the 500 AllLife that Level writes.
        PlayerPrefs.SetFloat("Life", 100f);
        l.hero.life = 100f;
        PlayerPrefs.SetFloat("Armor", 0f);
        var health = Pick(l, "PickUpHealth");
        // A collected pickup is expected to deactivate, not stay in the scene.
        Assert.False(health.gameObject.activeSelf);
        Assert.Equal(150f, l.hero.life);
        Assert.Equal("30%", l.health.text);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip == l.hero.pickUp && a.isPlaying);
        Assert.NotNull(GameObject.Find("Sparks"));
        Pick(l, "PickUpShield");
        Assert.Equal(20f, PlayerPrefs.GetFloat("Armor"));
        Pick(l, "PickUpTime");
        Assert.True(l.hero.isGod);
        Assert.True(l.hero.godMode.transform.parent.gameObject.activeSelf);
        Pick(l, "PickUpPower");
        Assert.Equal(1.5f, l.hero.weapons[0].bonus);
        Assert.True(l.hero.plusDamage.transform.parent.gameObject.activeSelf);
        // Each star must add 180 to 218 Money. SceneTest seeds Random with 1, so the drawn amounts
        // repeat on every run.
        for (int i = 0; i < 20; i++)
        {
            int money = PlayerPrefs.GetInt("Money");
            Pick(l, "PickUpStar");
            Assert.InRange(PlayerPrefs.GetInt("Money") - money, 180, 218);
        }
        // After the stars, the star achievement pref must equal the Money total.
        Assert.Equal(PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("Achive_stars_3"));
        Assert.Equal(PlayerPrefs.GetInt("Money").ToString(), l.stars.text);
        Pick(l, "PickUpKristall");
        Assert.Equal(1, PlayerPrefs.GetInt("Kristall"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achive_kristall_1"));
    }

    [Fact]
    public void MagnitePullsPickUpsToTheShip()
    {
        // The module list is read from prefs when the level is built, so it must be written before
        // Level.
        PlayerPrefs.SetInt("NumberModuls", 1);
        PlayerPrefs.SetString("ModulName_1", "Magnite");
        var l = Level(1);
        var star = Spawn(l, "PickUpStar", 0f, 3f).GetComponent<PickUpObjects>();
        star.hero = l.hero;
        Frames(30);
        var gap = l.hero.transform.position - star.transform.position;
        // Compares squared x/y distance against 3.5², so z is ignored.
        Assert.True(gap.x * gap.x + gap.y * gap.y < 3.5f * 3.5f);
    }

    [Fact]
    public void BuffBarsDrainThenEndTheirBuff()
    {
        var l = Level(1, "Blaster 1");
        Pick(l, "PickUpTime");
        // 300 frames is 5 s, and a half-full bar at that point implies a 10 s buff. The next 302
        // frames pass its end with two frames to spare.
        Frames(300);
        Assert.Equal(0.5f, l.hero.godMode.fillAmount, 1);
        Assert.True(l.hero.isGod);
        Frames(302);
        Assert.False(l.hero.isGod);
        Assert.False(l.hero.godMode.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void LongerDoublesTheBuffsTime()
    {
        PlayerPrefs.SetInt("NumberModuls", 1);
        PlayerPrefs.SetString("ModulName_1", "Longer");
        var l = Level(1, "Blaster 1");
        Pick(l, "PickUpPower");
        // At 15 s the power bonus still holds. Five seconds and two frames later it is gone, so
        // Longer stretches this buff to 20 s.
        Frames(60 * 15);
        Assert.Equal(1.5f, l.hero.weapons[0].bonus);
        Frames(60 * 5 + 2);
        Assert.Equal(1f, l.hero.weapons[0].bonus);
        Assert.False(l.hero.plusDamage.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void EffectsReturnToThePoolWhenDone()
    {
        var l = Level(1);
        var sparks = Spawn(l, "Sparks", 0f, 3f);
        var popUp = Spawn(l, "Damage", 0f, 3f);
        var sound = Spawn(l, "Sound", 0f, 3f);
        // After 10 frames the sparks are still live and the popup is already shrinking. By frame
        // 25 both are inactive, while the sound lasts until somewhere before frame 65.
        Frames(10);
        Assert.True(sparks.activeSelf);
        Assert.True(popUp.transform.localScale.x < 1f);
        Frames(15);
        Assert.False(sparks.activeSelf);
        Assert.False(popUp.activeSelf);
        Assert.True(sound.activeSelf);
        Frames(40);
        Assert.False(sound.activeSelf);
    }

    [Fact]
    public void HangarPicturesBlinkEveryHalfSecond()
    {
        var h = Hangar();
        var swap = h.swap.GetComponent<Image>();
        // Every 30 frames (0.5 s) the swap sprite alternates between lit and plain. Over the same
        // steps the blink image goes from scale 0.8 and alpha 0.5 back to 1.
        Frames(30);
        Assert.Equal("star_lit", swap.sprite.name);
        Frames(30);
        Assert.Equal(0.8f, h.blink.transform.localScale.x);
        Assert.Equal(0.5f, h.blink.GetComponent<Image>().color.a);
        Assert.Equal("star", swap.sprite.name);
        Frames(30);
        Assert.Equal(1f, h.blink.transform.localScale.x);
        Assert.Equal(1f, h.blink.GetComponent<Image>().color.a);
    }

    [Fact]
    public void BackgroundStarsFrameRateAndLaserTextureMove()
    {
        var l = Level(1);
        var scroll = Object.FindObjectOfType<MoveBackground>();
        var background = scroll.GetComponent<MeshRenderer>().material;
        Assert.Contains(background.mainTexture, scroll.main_texture);
        var stars = Object.FindObjectOfType<StarsInSpace>();
        Assert.Contains(stars.GetComponent<ParticleSystem>().startColor, stars.matColor);
        Frames(59);
        // After 59 frames the texture offset reads -1 to two decimals.
        Assert.Equal(-1f, background.mainTextureOffset.x, 2);
        Frames(61);
        Assert.Matches("^[1-9][0-9]*fps$", l.fps.text);
        var laser = Spawn(l, "LaserBot", 3f, 0f).transform.GetChild(0).GetComponent<LineRenderer>().material;
        Frames(1);
        // The laser's texture offset tracks Time.time.
        Assert.Equal(Time.time, laser.mainTextureOffset.x, 3);
        // With Effects set to no while the level runs, the offset must stop changing.
        PlayerPrefs.SetString("Effects", "no");
        float frozen = laser.mainTextureOffset.x;
        Frames(10);
        Assert.Equal(frozen, laser.mainTextureOffset.x);
    }
}
