/*
 * Checks how enemies, meteors, the boss and the laser bot move, shoot, hurt the hero and die, by
 * building a level through the SceneTest helpers, placing objects at fixed points, running frames
 * and reading positions, life, drop chances and PlayerPrefs counters. The hero is expected near
 * (−6, 0), so the contact tests place their attackers there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    [Fact]
    public void EnemiesFlyByTheirKindAndFireOnTheirDelay()
    {
        var l = Level(0);
        var straight = Enemy(l, "Enemy_0", 5f, 2f);
        var zigzag = Enemy(l, "Enemy_1", 3f, 4.8f);
        var pingPong = Enemy(l, "Enemy_2", 7f, -2f);
        var kamikaze = Enemy(l, "Enemy_3", 5f, -4f);
        Frames(1);
        // Taken after the first frame and compared after 19 more, so the check is that this enemy
        // has stopped moving along x, wherever that is.
        float stoppedAt = pingPong.transform.position.x;
        Frames(19);
        Assert.Equal(4f, straight.transform.position.x, 2);
        Assert.Equal(2f, straight.transform.position.y, 2);
        Assert.True(zigzag.toDawn);
        Assert.True(zigzag.transform.position.y < 4.8f);
        Assert.Equal(stoppedAt, pingPong.transform.position.x);
        var toHero = l.hero.transform.position - kamikaze.transform.position;
        // The kamikaze started at (5, −4) and the hero sits at (−6, 0), a gap of √(11² + 4²) ≈
        // 11.7; closing by one unit over the 20 frames leaves about 10.7.
        Assert.Equal(System.Math.Sqrt(11 * 11 + 4 * 4) - 1, System.Math.Sqrt(toHero.x * toHero.x + toHero.y * toHero.y), 1);
        Assert.Contains(Object.FindObjectsOfType<Bullets>(), b => b.name == "EnemyBullet_minigun");
    }

    [Fact]
    public void ContactHurtsThePlayerAndTheDeadEnemyCountsAndDrops()
    {
        PlayerPrefs.SetInt("BonusShield", 20);
        PlayerPrefs.SetString("Daily_2", "Ship");
        var l = Level(0);
        var enemy = Enemy(l, "Enemy_0", -6f, 0f);
        // Both chances at 100 make each drop certain, which is why exactly two pick-ups are
        // expected.
        enemy.persentToBuff = 100;
        enemy.persentToStar = 100;
        PlayerPrefs.SetFloat("Armor", 100f);
        Frames(1);
        Assert.Equal(480f, l.hero.life);
        Assert.Equal(75f, PlayerPrefs.GetFloat("Armor"));
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Achive_enemy_1"));
        // Daily_2 named "Ship" makes this kill count for daily task 2 only, so Daily_1_start stays
        // 0.
        Assert.Equal(1, PlayerPrefs.GetInt("Daily_2_start"));
        Assert.Equal(0, PlayerPrefs.GetInt("Daily_1_start"));
        Assert.NotNull(GameObject.Find("Explosion"));
        var drops = Object.FindObjectsOfType<PickUpObjects>();
        Assert.Equal(2, drops.Length);
        Assert.Contains(drops, d => d.CompareTag("PickUpStar"));
        Assert.All(drops, d => Assert.Same(l.hero, d.hero));
    }

    [Fact]
    public void LuckerDoublesTheDropChances()
    {
        PlayerPrefs.SetInt("NumberModuls", 1);
        PlayerPrefs.SetString("ModulName_1", "Lucker");
        var l = Level(10);
        var enemy = Enemy(l, "Enemy_0", 5f, 3f);
        var meteor = Meteor(l, 5f, -3f);
        Frames(1);
        Assert.Equal(10, enemy.persentToBuff);
        Assert.Equal(40, enemy.persentToStar);
        Assert.Equal(12f, meteor.persentToBuff, 3);
        Assert.Equal(42f, meteor.persentToStar, 3);
    }

    static int Fragments()
    {
        // Only meteors flagged isLittle count, the pieces a broken meteor leaves behind.
        return Object.FindObjectsOfType<MeteorParam>().Count(m => m.isLittle);
    }

    [Fact]
    public void MeteorsDriftSpinAndBreakUp()
    {
        PlayerPrefs.SetString("Daily_1", "Meteor");
        var l = Level(0);
        var meteor = Meteor(l, 3f, 3f);
        Frames(10);
        // Drift is read from the parent, since the meteor turns under a parent that carries it.
        Assert.True(meteor.transform.parent.position.x < 3f);
        Assert.NotEqual(0f, meteor.transform.eulerAngles.z);
        int total = 0;
        for (int i = 0; i < 6; i++)
        {
            // Each rock gets a frame to become active before its life is zeroed; each may leave 0
            // to 2 pieces, and the sum over six only has to be above 0.
            var rock = Meteor(l, 3f, -3f + i);
            Frames(1);
            int before = Fragments();
            rock.life = 0f;
            Frames(1);
            Assert.False(rock.gameObject.activeInHierarchy);
            Assert.InRange(Fragments() - before, 0, 2);
            total += Fragments() - before;
        }
        Assert.True(total > 0);
        Assert.Equal(6, PlayerPrefs.GetInt("Achive_meteor_1"));
        Assert.Equal(6, PlayerPrefs.GetInt("Daily_1_start"));
    }

    [Fact]
    public void MeteorsHitThePlayerUnlessInGodMode()
    {
        PlayerPrefs.SetInt("BonusShield", 40);
        var l = Level(0);
        PlayerPrefs.SetFloat("Armor", 100f);
        Meteor(l, -6f, 0f);
        Frames(1);
        // The meteor costs 500 − 485 = 15 life and 100 − 75 = 25 armor with BonusShield 40.
        Assert.Equal(485f, l.hero.life);
        Assert.Equal(75f, PlayerPrefs.GetFloat("Armor"));
        Frames(5);
        float life = l.hero.life;
        l.hero.isGod = true;
        var meteor = Meteor(l, -6f, 0f);
        Frames(1);
        Assert.Equal(life, l.hero.life);
        Assert.False(meteor.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheBossFiresVolleysAndItsDeathWinsTwoSecondsLater()
    {
        var l = Level(4);
        var boss = l.createEnemy.bosses[4].GetComponent<BossParameters>();
        l.hero.isGod = true;
        Frames(60);
        var volley = Object.FindObjectsOfType<Bullets>().Where(b => b.name == "BossBullet").ToList();
        // Between one and startBulletPos.Count boss bullets may be out, each at height ±1.
        Assert.InRange(volley.Count, 1, boss.startBulletPos.Count);
        Assert.All(volley, b => Assert.Equal(1f, System.Math.Abs(b.transform.position.y), 3));
        boss.life = 0f;
        Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("Achive_boss"));
        Assert.Equal(5, Object.FindObjectsOfType<Sparks>().Count(s => s.name == "Explosion"));
        // Counting from the kill, 60 frames leave the win panel hidden and 121 show it.
        Frames(58);
        Assert.False(l.winPanel.activeSelf);
        Frames(61);
        Assert.True(l.winPanel.activeSelf);
        // AllLevel becomes the boss level's index plus one, 4 + 1.
        Assert.Equal(5, PlayerPrefs.GetInt("AllLevel"));
    }

    [Fact]
    public void LaserBotFollowsAndHurtsThePlayerInItsBeam()
    {
        var l = Level(6);
        var rig = Spawn(l, "LaserBot", -6f, 2f);
        var bot = rig.transform.GetChild(0).GetComponent<BotLaser>();
        Assert.Equal(0f, rig.transform.position.y);
        Frames(3);
        Assert.Same(l.hero.gameObject, bot.target);
        // Three frames in the beam cost 1 life and 1 armor, 500 → 499 and 200 → 199.
        Assert.Equal(499f, l.hero.life);
        Assert.Equal(199f, PlayerPrefs.GetFloat("Armor"));
        Assert.Equal(l.hero.transform.position.y, bot.GetComponent<LineRenderer>().GetPosition(1).y, 3);
        Assert.True(rig.transform.position.x < -6f);
        // Putting the hero onto the bot counts as a collision: the rig goes and the hero loses
        // over 50 life.
        l.hero.transform.position = bot.transform.position;
        Frames(1);
        Assert.False(rig.activeSelf);
        Assert.True(l.hero.life < 450f);
        rig = Spawn(l, "LaserBot", 3f, 0f);
        // The BotLaser sits on the rig's first child, yet zeroing its life is expected to
        // deactivate the whole rig.
        rig.transform.GetChild(0).GetComponent<BotLaser>().life = 0f;
        Frames(1);
        Assert.False(rig.activeSelf);
    }
}
