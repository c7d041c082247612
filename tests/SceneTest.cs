using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no prefs, a seeded Random and English, in its own prefs file.
/// </summary>
public abstract class SceneTest
{
    static SceneTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
    }

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        CultureInfo.CurrentUICulture = new CultureInfo("en");
    }

    /// <summary>
    /// Runs the frames; spawns that pile up past any level's pace fail the test at once.
    /// </summary>
    protected static void Frames(int count, float deltaTime = 1f / 60f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(deltaTime);
            Assert.True(UnityEngine.Object.FindObjectsOfType<EnemyParameters>().Length < 100, "enemies pile up");
        }
    }

    /// <summary>
    /// Scene 0 routes by Learn_buy, then the hangar it loads is built.
    /// </summary>
    protected static Scenes.Hangar Hangar(int learnBuy = 1)
    {
        PlayerPrefs.SetInt("Learn_buy", learnBuy);
        Engine.Load(Scenes.Start);
        Scenes.Hangar h = null;
        Engine.Load(() => h = Scenes.BuildHangar());
        Frames(1);
        return h;
    }

    /// <summary>
    /// A level with a chosen ship (life 500, armor 200) and the given weapons, one frame in.
    /// </summary>
    protected static Scenes.Level Level(int level, params string[] weapons)
    {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetString("ShipName", "Ship_1");
        PlayerPrefs.SetFloat("AllLife", 500f);
        PlayerPrefs.SetFloat("AllArmor", 200f);
        PlayerPrefs.SetInt("NumberWeapons", weapons.Length);
        for (int i = 0; i < weapons.Length; i++)
        {
            PlayerPrefs.SetString("WeaponName_" + (i + 1), weapons[i]);
            PlayerPrefs.SetInt("Weapon_" + (i + 1), 1);
        }
        Scenes.Level l = null;
        Engine.Load(() => l = Scenes.BuildLevel());
        Frames(1);
        return l;
    }

    protected static GameObject Spawn(Scenes.Level l, string prefab, float x, float y)
    {
        return GameObjectPool.Spawn(l.prefabs[prefab], new Vector3(x, y, 0f), Quaternion.identity);
    }

    /// <summary>
    /// An enemy flying left, set up as CreateEnemy sets up the ones it spawns.
    /// </summary>
    protected static EnemyParameters Enemy(Scenes.Level l, string prefab, float x, float y)
    {
        var enemy = Spawn(l, prefab, x, y).GetComponent<EnemyParameters>();
        enemy.transform.eulerAngles = new Vector3(0f, 0f, 180f);
        l.createEnemy.SetUpWeaponMethod(enemy);
        enemy.hero = l.hero;
        return enemy;
    }

    /// <summary>
    /// A meteor's rock, wired as CreateMeteor wires the ones it spawns.
    /// </summary>
    protected static MeteorParam Meteor(Scenes.Level l, float x, float y)
    {
        var rock = Spawn(l, "Meteor", x, y).transform.GetChild(1).GetComponent<MeteorParam>();
        rock.canvas = GameObject.Find("Canvas");
        rock.hero = l.hero;
        return rock;
    }

    /// <summary>
    /// A bullet of that prefab where the player is, one frame on.
    /// </summary>
    protected static Bullets Shot(Scenes.Level l, string prefab, float x, float y)
    {
        var bullet = Spawn(l, prefab, x, y).GetComponent<Bullets>();
        bullet.canvas = GameObject.Find("Canvas");
        return bullet;
    }
}
