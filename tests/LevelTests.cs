/*
 * Checks the in-level HUD, the timer, winning and losing, spawning, boss levels, touch steering
 * and weapon setup. Each test builds a level through SceneTest's Level, with weapon names when
 * given, often sets isGod so hits cannot end the run, then runs frames, whose optional second
 * argument is used as the frame length in seconds, and reads UI texts, hero fields and PlayerPrefs
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Positions are given as fractions of the screen and scaled here to pixels, so (0.75, 0.5) is
    /// three quarters across and halfway up.
    /// </summary>
    static Touch Finger(float x, float y, TouchPhase phase)
    {
        return new Touch { position = new Vector2(Screen.width * x, Screen.height * y), phase = phase };
    }

    [Fact]
    public void HudShowsTheShipAndCountsThreeMinutesDown()
    {
        PlayerPrefs.SetInt("Money", 250);
        var l = Level(1, "Blaster 1");
        l.hero.isGod = true;
        Assert.True(l.manager.ships[0].activeSelf);
        Assert.False(l.manager.ships[1].activeSelf);
        Assert.Equal("250", l.stars.text);
        Assert.Equal("100%", l.health.text);
        Assert.Equal("100%", l.armor.text);
        Assert.Equal("2:59", l.timer.text);
        // One long frame of about 54.98 s, then one of 64.7 s, about 119.68 s of play in all; the
        // readouts expected there are 2:05 and 1:00.
        Frames(1, 179.2f - 125.2f + 59f / 60f);
        Assert.Equal("2:05", l.timer.text);
        Frames(1, 64.7f);
        Assert.Equal("1:00", l.timer.text);
    }

    [Fact]
    public void LifeAndArmorAreClampedAndLowHealthWarns()
    {
        var l = Level(1);
        PlayerPrefs.SetFloat("Life", 50f);
        GlobalManager.ChangeLife();
        // Life shows as a share of 500: 50 reads 10 percent, low enough to show the warning.
        Assert.Equal("10%", l.health.text);
        Assert.True(l.lowHP.activeSelf);
        PlayerPrefs.SetFloat("Life", 900f);
        GlobalManager.ChangeLife();
        // ChangeLife writes the clamped value back, 900 becoming 500; ChangeArmor below clamps to
        // 0 and 200 the same way.
        Assert.Equal(500f, PlayerPrefs.GetFloat("Life"));
        Assert.Equal("100%", l.health.text);
        Assert.False(l.lowHP.activeSelf);
        PlayerPrefs.SetFloat("Armor", -5f);
        GlobalManager.ChangeArmor();
        Assert.Equal(0f, PlayerPrefs.GetFloat("Armor"));
        Assert.Equal("0%", l.armor.text);
        PlayerPrefs.SetFloat("Armor", 300f);
        GlobalManager.ChangeArmor();
        Assert.Equal(200f, PlayerPrefs.GetFloat("Armor"));
        PlayerPrefs.SetInt("Money", 77);
        GlobalManager.ChangeStars();
        Assert.Equal("77", l.stars.text);
    }

    [Fact]
    public void TheTimersEndWinsAndUnlocksTheNextLevel()
    {
        var l = Level(3);
        l.hero.isGod = true;
        // 181 one-second frames pass the three-minute mark; the timer then reads "00:00" with two
        // minute digits, unlike the "m:ss" form while running.
        Frames(181, 1f);
        Assert.Equal("00:00", l.timer.text);
        Assert.True(l.winPanel.activeSelf);
        Assert.False(l.losePanel.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("AllLevel"));
        PlayerPrefs.SetInt("AllLevel", 7);
        l.hero.Victory();
        // A later Victory on level 3 leaves the higher stored 7 in place.
        Assert.Equal(7, PlayerPrefs.GetInt("AllLevel"));
    }

    [Fact]
    public void NoLifeLoses()
    {
        var l = Level(1);
        // Life is set in PlayerPrefs after the build; one frame later the lose panel is expected
        // and AllLevel is not raised.
        PlayerPrefs.SetFloat("Life", 0f);
        Frames(1);
        Assert.True(l.losePanel.activeSelf);
        Assert.False(l.winPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("AllLevel"));
    }

    [Fact]
    public void EnemiesAndMeteorsKeepComingOneAtATime()
    {
        var l = Level(5);
        l.hero.isGod = true;
        var active = new HashSet<Component>();
        int spawns = 0;
        // A spawn is any enemy or whole meteor present this frame that was absent the frame
        // before, so pooled objects count again each time they reappear; fragments are left out.
        // Stopping once past 60 ends the run as soon as the upper bound is broken.
        for (int frame = 0; frame < 60 * 60; frame++)
        {
            Frames(1);
            var now = new HashSet<Component>(Object.FindObjectsOfType<EnemyParameters>().Concat<Component>(
                Object.FindObjectsOfType<MeteorParam>().Where(m => !m.isLittle)));
            spawns += now.Count(c => !active.Contains(c));
            active = now;
            if (spawns > 60) break;
        }
        Assert.InRange(spawns, 30, 60);
    }

    [Fact]
    public void SpawnsAreScaledByTheLevel()
    {
        var l = Level(5);
        l.hero.isGod = true;
        EnemyParameters enemy = null;
        MeteorParam meteor = null;
        for (int frame = 0; frame < 600 && (enemy == null || meteor == null); frame++)
        {
            Frames(1);
            enemy = enemy ?? Object.FindObjectOfType<EnemyParameters>();
            meteor = meteor ?? Object.FindObjectOfType<MeteorParam>();
        }
        Assert.Equal(37.5f, enemy.damage);
        // Expected life before scaling: 300 for Rare enemies, else 100 + 10 × n for Enemy_n, n
        // read after the six characters of "Enemy_"; Enemy_3 gives 130, and at level 5 1.5 × 130 =
        // 195.
        float life = enemy.name.StartsWith("Rare") ? 300f : 100f + 10f * int.Parse(enemy.name.Substring(6));
        Assert.Equal(1.5f * life, enemy.life, 3);
        Assert.Equal(37.5f, meteor.damage);
        Frames(1);
        GameObjectPool.Unspawn(enemy.gameObject);
        // Placing the same name again must return the pooled instance without scaling it twice: a
        // second 1.5 would give 56.25 damage.
        Assert.Same(enemy, Enemy(l, enemy.name, 20f, 0f));
        Assert.Equal(37.5f, enemy.damage);
        Assert.Equal(1.5f * life, enemy.life, 3);
        GameObjectPool.Unspawn(meteor.transform.parent.gameObject);
        // After its parent is unspawned the meteor is waited for, up to 600 frames, and must
        // return with 37.5, not a stacked value.
        for (int frame = 0; frame < 600 && !meteor.gameObject.activeInHierarchy; frame++) Frames(1);
        Assert.Equal(37.5f, meteor.damage);
        var late = Level(21);
        late.hero.isGod = true;
        Frames(300);
        Assert.Contains(Object.FindObjectsOfType<EnemyParameters>(), e => e.name == "Enemy_20");
        // Every enemy must point at the new level's hero, not at one left from the level built
        // before it.
        Assert.All(Object.FindObjectsOfType<EnemyParameters>(), e => Assert.Same(late.hero, e.hero));
        var early = Level(2);
        var armed = Enemy(early, "Enemy_0", 20f, 0f);
        Assert.Equal(EnemyParameters.weapons.minigun, armed.weapon);
        Assert.Equal(0.3f, armed.delay);
    }

    [Fact]
    public void BossLevelsBringOutTheirBoss()
    {
        var l = Level(8);
        var boss = l.createEnemy.bosses[8].GetComponent<BossParameters>();
        Assert.True(boss.gameObject.activeSelf);
        Assert.Equal(2000f, boss.life);
        Assert.False(l.createEnemy.bosses[4].activeSelf);
        l.hero.transform.position = boss.transform.position;
        Frames(2);
        // Touching the boss ends the run within two frames.
        Assert.True(l.losePanel.activeSelf);
        l = Level(5);
        // Only the level's own boss is active; null entries in bosses are skipped.
        Assert.DoesNotContain(l.createEnemy.bosses, b => b != null && b.activeSelf);
    }

    [Fact]
    public void TouchesSteerAndFireTheShip()
    {
        PlayerPrefs.SetInt("BonusLife", 10);
        var l = Level(1, "Blaster 1", "Minigun 1");
        Assert.True(l.hero.weapon_2.activeSelf);
        Assert.False(l.hero.weapon_3.activeSelf);
        Assert.Equal(2, l.hero.weapons.Count);
        // BonusLife 10 raises the 500 base to 550.
        Assert.Equal(550f, l.hero.life);
        // A touch beginning at (0.75, 0.5) and one moving at (0.1, 0.9) together fire both guns
        // and bring the hero to y 0.4 in one frame.
        Input.SetTouches(Finger(0.75f, 0.5f, TouchPhase.Began), Finger(0.1f, 0.9f, TouchPhase.Moved));
        Frames(1);
        Assert.Equal(0.4f, l.hero.transform.position.y, 3);
        Assert.NotNull(GameObject.Find("Bullet_blaster_1"));
        Assert.NotNull(GameObject.Find("Bullet_minigun_1"));
        Input.SetTouches(Finger(0.75f, 0.5f, TouchPhase.Ended));
        Frames(30);
        // Once the touch ends, 30 frames let every gun's delay count down to 0 or below.
        Assert.All(l.hero.weapons, w => Assert.True(w.delay <= 0f));
        l.hero.life = 0f;
        Frames(1);
        Assert.False(l.hero.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Explosion"));
    }

    [Fact]
    public void RegeneratorsRestoreAndFlashSpeedsSteering()
    {
        PlayerPrefs.SetInt("NumberModuls", 3);
        PlayerPrefs.SetString("ModulName_1", "Regenerator");
        PlayerPrefs.SetString("ModulName_2", "Regenerator2");
        PlayerPrefs.SetString("ModulName_3", "Flash");
        var l = Level(1);
        PlayerPrefs.SetFloat("Life", 100f);
        PlayerPrefs.SetFloat("Armor", 100f);
        Input.SetTouches(Finger(0.1f, 0.9f, TouchPhase.Moved));
        Frames(1, 1f);
        // In one 1 s frame the two regenerators add 1.5 life and 0.2 armor to 100, seen both in
        // PlayerPrefs and on hero.life.
        Assert.Equal(101.5f, PlayerPrefs.GetFloat("Life"), 3);
        Assert.Equal(101.5f, l.hero.life, 3);
        Assert.Equal(100.2f, PlayerPrefs.GetFloat("Armor"), 3);
        Assert.Equal(0.8f, l.hero.transform.position.y, 3);
    }

    [Fact]
    public void SetupWeaponReadsTheNameAndTheModules()
    {
        var l = Level(1);
        var railgun = l.hero.weapon_1.transform.GetChild(0).GetComponent<Shooting>();
        // The name gives the kind and grade; the delay is kept as passed and the last argument is
        // the barrel count, 2 here.
        railgun.SetupWeapon("Railgun 3", 0.4f, 2);
        Assert.Equal(Shooting.weapons.railgun, railgun.weapon);
        Assert.Equal(0.4f, railgun.delay);
        Assert.Equal(2, railgun.allWeapons.Count);
        // MaxWeapon is expected at 3 after Railgun 3, then 5 after BFG 2, and Minigun 1 does not
        // lower it.
        Assert.Equal(3, PlayerPrefs.GetInt("MaxWeapon"));
        railgun.Shoot();
        Assert.Equal(2, Object.FindObjectsOfType<Bullets>().Count(b => b.name == "Bullet_railgun_3"));
        PlayerPrefs.SetString("Inhibitor", "yes");
        PlayerPrefs.SetString("Accelerator", "yes");
        var bfg = l.hero.weapon_2.transform.GetChild(0).GetComponent<Shooting>();
        bfg.SetupWeapon("BFG 2", 0.4f, 1);
        // With Inhibitor and Accelerator set, a passed delay of 0.4 becomes 0.375.
        Assert.Equal(0.375f, bfg.delay, 4);
        Assert.Equal(5, PlayerPrefs.GetInt("MaxWeapon"));
        l.hero.weapon_3.transform.GetChild(0).GetComponent<Shooting>().SetupWeapon("Minigun 1", 0.15f, 1);
        Assert.Equal(5, PlayerPrefs.GetInt("MaxWeapon"));
        var laser = l.hero.weapon_4.transform.GetChild(0).GetComponent<Shooting>();
        laser.SetupWeapon("Laser 3", 0f, 3);
        Assert.Equal(Shooting.weapons.laser, laser.weapon);
        // Laser 3 takes the third entry, index 2, of each colour array.
        Assert.Same(laser.sparksLaser_color_2[2], laser.allWeaponsLine[0].material);
        Assert.Same(laser.sparksLaser_color[2], laser.sparksLaser[0].GetComponent<ParticleSystemRenderer>().material);
        PlayerPrefs.SetInt("NumberWeapons", 1);
        PlayerPrefs.SetString("WeaponName_1", "Blaster 1");
        PlayerPrefs.SetInt("Weapon_1", 2);
        // The callback moves weapon_2's gun under weapon_1 before the first frame, so both guns
        // take the one saved slot: each becomes a blaster with the 2 barrels of Weapon_1.
        Engine.Load(() =>
        {
            l = Scenes.BuildLevel();
            l.hero.weapon_2.transform.GetChild(0).SetParent(l.hero.weapon_1.transform);
        });
        Frames(1);
        Assert.Equal(2, l.hero.weapons.Count);
        Assert.All(l.hero.weapons, w => Assert.Equal(Shooting.weapons.blaster, w.weapon));
        Assert.All(l.hero.weapons, w => Assert.Equal(2, w.allWeapons.Count));
    }
}
