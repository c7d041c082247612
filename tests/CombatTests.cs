/*
 * Exercises firing and hit resolution end to end: each test builds a level through the SceneTest
 * helpers, places enemies, meteors or shots at fixed points, runs frames, then reads damage, life,
 * armor and pop-up words off the components and counters out of PlayerPrefs. Keys such as
 * BonusCrit or Antidestroyer are written either before the level is built or partway through, and
 * once written they stay set for every later step of the same test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : SceneTest
{
    [Fact]
    public void ShootSendsABulletPerBarrelWithTheBonuses()
    {
        PlayerPrefs.SetInt("BonusCrit", 30);
        PlayerPrefs.SetInt("BonusAccuracy", 20);
        PlayerPrefs.SetFloat("delay_1", 0.25f);
        var l = Level(1, "Blaster 2");
        var gun = l.hero.weapons[0];
        // The expected delay of 0.125 is the 0.25 stored in delay_1 divided by this bonus of 2.
        gun.bonus = 2f;
        gun.Shoot();
        // Single throws unless exactly one Bullets object exists after the shot.
        var bullet = Object.FindObjectsOfType<Bullets>().Single();
        Assert.Equal("Bullet_blaster_2", bullet.name);
        Assert.Equal("blaster", bullet.nameBullet);
        Assert.Equal(75f, bullet.damage);
        Assert.Equal(24f, bullet.speed);
        Assert.Equal(30f, bullet.crit);
        Assert.Equal(70f, bullet.accur);
        Assert.Equal(0f, bullet.transform.eulerAngles.z, 3);
        Assert.Equal(0.125f, gun.delay);
    }

    [Fact]
    public void LaserHurtsWhatItMeetsAndStopShootClearsIt()
    {
        var l = Level(1, "Laser 1");
        var gun = l.hero.weapons[0];
        var enemy = Enemy(l, "Enemy_0", 0f, 0f);
        gun.Shoot();
        Assert.Equal(109f, enemy.life);
        var beam = gun.allWeaponsLine[0];
        // The beam's end is expected at x −0.5 while the enemy stands at 0, so the line stops at
        // what it hits; StopShoot puts that end back to 0.
        Assert.Equal(-0.5f, beam.GetPosition(1).x, 3);
        Assert.True(gun.sparksLaser[0].activeSelf);
        Assert.True(gun.GetComponent<AudioSource>().isPlaying);
        gun.StopShoot();
        Assert.Equal(0f, beam.GetPosition(1).x);
        Assert.False(gun.sparksLaser[0].activeSelf);
        Assert.False(gun.GetComponent<AudioSource>().isPlaying);
        var bullet = Shot(l, "EnemyBullet_minigun", -3f, gun.allWeapons[0].transform.position.y);
        gun.Shoot();
        // Without the Destroyer key the beam leaves this bullet active; once the key reads "yes"
        // the next Shoot deactivates it.
        Assert.True(bullet.gameObject.activeSelf);
        PlayerPrefs.SetString("Destroyer", "yes");
        gun.Shoot();
        Assert.False(bullet.gameObject.activeSelf);
        // Life stays 109 over both later shots, so with the bullet at x −3 in the way the beam is
        // not expected to reach the enemy behind it.
        Assert.Equal(109f, enemy.life);
    }

    [Fact]
    public void BulletDamageTakesTheBonusesAndTheLevel()
    {
        PlayerPrefs.SetInt("BonusDamage", 20);
        var l = Level(5);
        // 30 is the blaster's 25 raised by the 20 percent BonusDamage, with no level factor on the
        // player's bullet.
        Assert.Equal(30f, Spawn(l, "Bullet_blaster_1", 0f, 3f).GetComponent<Bullets>().damage);
        PlayerPrefs.SetString("Inhibitor", "yes");
        // Nothing here clears a key, so the minigun line below sees Inhibitor and Accelerator
        // together.
        Assert.Equal(56.25f, Spawn(l, "Bullet_blaster_2", 0f, 3f).GetComponent<Bullets>().damage, 3);
        PlayerPrefs.SetString("Accelerator", "yes");
        Assert.Equal(11.25f, Spawn(l, "Bullet_minigun_1", 0f, 3f).GetComponent<Bullets>().damage, 3);
        // The enemy bullet takes the level instead: 37.5 is 25 × 1.5, the same factor LevelTests
        // expects on enemy life at level 5.
        Assert.Equal(37.5f, Spawn(l, "EnemyBullet_blaster", 0f, 3f).GetComponent<Bullets>().damage);
    }

    static string[] PopUps()
    {
        return Object.FindObjectsOfType<LessColor>().Select(p => p.GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void ACritDoublesTheHitAndAMissDealsNothing()
    {
        var l = Level(0);
        var enemy = Enemy(l, "Enemy_0", 3f, 3f);
        var bullet = Shot(l, "Bullet_blaster_1", 3f, 3f);
        // Crit 100 forces a critical hit: Enemy_0 starts at 100 here, and twice the blaster's 25
        // leaves 50.
        bullet.crit = 100f;
        Frames(1);
        Assert.Equal(50f, enemy.life);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Equal(new[] { "crit" }, PopUps());
        Assert.Equal(1, PlayerPrefs.GetInt("Achive_crit_1"));
        var meteor = Meteor(l, -2f, 3f);
        bullet = Shot(l, "Bullet_blaster_2", -2f, 3f);
        bullet.crit = 0f;
        bullet.accur = 0f;
        Frames(1);
        Assert.Equal(100f, meteor.life);
        Assert.Contains("miss", PopUps());
        // With Antidestroyer one bullet is expected to survive its hits and go on from x 3 to the
        // enemies at 5 and 7; crit and accuracy are rewritten between frame runs so each enemy
        // meets a different outcome.
        PlayerPrefs.SetString("Antidestroyer", "yes");
        var first = Enemy(l, "Enemy_0", 3f, -3f);
        var second = Enemy(l, "Enemy_0", 5f, -3f);
        var third = Enemy(l, "Enemy_0", 7f, -3f);
        bullet = Shot(l, "Bullet_blaster_1", 3f, -3f);
        bullet.crit = 0f;
        bullet.accur = 0f;
        Frames(1);
        bullet.crit = 100f;
        Frames(10);
        bullet.crit = 0f;
        bullet.accur = 100f;
        Frames(10);
        // Traced: a miss leaves the first at 100, a crit takes the second to 100 − 50, a plain hit
        // takes the third to 100 − 25.
        Assert.Equal(new[] { 100f, 50f, 75f }, new[] { first.life, second.life, third.life });
    }

    [Fact]
    public void ARocketHandsItsDamageToItsExplosion()
    {
        var l = Level(0);
        var enemy = Enemy(l, "Enemy_0", 3f, 3f);
        var rocket = Shot(l, "Bullet_rocket_1", 3f, 3f);
        // As a rocket the hit goes to an explosion: the first frame leaves the enemy whole and
        // hands 80 to ExplosionRocket, the second lands it, 100 − 80 = 20.
        rocket.nameBullet = "rocket";
        rocket.crit = 0f;
        rocket.accur = 100f;
        Frames(1);
        Assert.Equal(100f, enemy.life);
        Assert.Equal(80f, GameObject.Find("ExplosionRocket").GetComponent<Sparks>().damage);
        Frames(1);
        Assert.Equal(20f, enemy.life);
        l = Level(4);
        PlayerPrefs.SetString("Antidestroyer", "yes");
        var boss = l.createEnemy.bosses[4].GetComponent<BossParameters>();
        var shot = Shot(l, "Bullet_railgun_1", boss.transform.position.x, 0f);
        Frames(1);
        Assert.Equal(940f, boss.life);
        Assert.True(shot.gameObject.activeSelf);
    }

    [Fact]
    public void EnemyBulletsAreEvadedOrCutByShieldAndArmor()
    {
        var l = Level(0);
        PlayerPrefs.SetFloat("Shield", 0.2f);
        Shot(l, "EnemyBullet_blaster", -6f, 0f);
        Frames(1);
        // 490 of 500 life is 98 percent and 180 of 200 armor is 90 percent, the maxima LevelTests
        // clamps life and armor to.
        Assert.Equal(490f, l.hero.life);
        Assert.Equal(180f, PlayerPrefs.GetFloat("Armor"));
        Assert.Equal("98%", l.health.text);
        Assert.Equal("90%", l.armor.text);
        PlayerPrefs.SetFloat("Armor", 0f);
        Shot(l, "EnemyBullet_minigun", -6f, 0f);
        Frames(1);
        Assert.Equal(482f, l.hero.life);
        PlayerPrefs.SetInt("BonusEvasion", 100);
        Shot(l, "EnemyBullet_railgun", -6f, 0f);
        Frames(1);
        Assert.Equal(482f, l.hero.life);
        Assert.Equal(new[] { "block" }, PopUps());
        Assert.Equal(1, PlayerPrefs.GetInt("Achive_evasion_1"));
    }
}
