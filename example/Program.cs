/*
 * Drives the game from the console: it enters the hangar, then runs each command from the
 * arguments or, when there are none, from standard input, and saves PlayerPrefs once at the end.
 * Each command calls the hangar's select, sell or achievement scripts and prints the PlayerPrefs
 * keys and UI texts they touch. "play N" runs a level with scripted touches and then enters the
 * hangar again, which replaces the shared hangar field. Time advances only through Engine.Step, in
 * fixed steps of a sixtieth of a second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays Unity's part: builds each scene, runs the frames at 60 a second and passes the player's
/// taps in as commands, one an argument or one a line of standard input.
/// </summary>
public static class Program
{
    const float Frame = 1f / 60f;
    /// <summary>
    /// Set by EnterHangar and read by every command, so EnterHangar has to run before the first
    /// Run; each "play" replaces it with a newly built hangar.
    /// </summary>
    static Scenes.Hangar hangar;

    public static void Main(string[] args)
    {
        EnterHangar();
        // Arguments, when any are given, replace standard input entirely; otherwise lines are read
        // one at a time until end of input.
        foreach (var command in args.Length > 0 ? args : ReadLines()) Run(command);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Lazy, so each command runs as soon as its line arrives instead of after the whole input is
    /// read.
    /// </summary>
    static IEnumerable<string> ReadLines()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }

    static void Frames(float seconds)
    {
        // Steps while i is below seconds * 60, so fractions round up: 1.5 s gives 90 steps, 0.51 s
        // (30.6) gives 31.
        for (int i = 0; i < seconds * 60; i++) Engine.Step(Frame);
    }

    /// <summary>
    /// Scene 0, then the hangar scene that NullScene loads.
    /// </summary>
    static void EnterHangar()
    {
        Engine.Load(Scenes.Start);
        // The build index is read after scene 0's objects exist, and 1 is reported as the learning
        // hangar, any other index as the hangar.
        int scene = SceneManager.GetActiveScene().buildIndex;
        Console.WriteLine("Learn_buy " + PlayerPrefs.GetInt("Learn_buy") + ": scene " + scene + (scene == 1 ? ", the learning hangar" : ", the hangar"));
        Engine.Load(() => hangar = Scenes.BuildHangar());
        // The labels below are read only after these 90 frames, so they show what the hangar's
        // scripts have written into them by then.
        Frames(1.5f);
        Console.WriteLine("  title \"" + hangar.title.text + "\", hint \"" + hangar.hint.text + "\", price " + hangar.price.text
            + ", arrow scale " + hangar.blink.transform.localScale.x + ", star sprite " + hangar.swap.GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    static void Run(string command)
    {
        // A blank or all-space line gives no words and is skipped without echoing anything.
        var word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        Console.WriteLine("> " + command.Trim());
        // The last word is the number only when there are at least two words and it parses; "sell
        // weapon 3" gives 3, while "achievements" or "sell ship x" give 0.
        int n = word.Length > 1 && int.TryParse(word[word.Length - 1], out n) ? n : 0;
        switch (word[0])
        {
            case "ship":
                // N is 1-based, matching the order BuildHangar adds entries: "ship 2" selects
                // Ship_2 at index 1.
                hangar.ships[n - 1].SelectShipMethod();
                Show("ShipName", "AllLife", "AllArmor", "shipWeapon", "shipModul", "selectedShipCount", "NumberWeapons", "NumberModuls");
                Hints();
                break;
            case "weapon":
                hangar.weapons[n - 1].SelectWeaponMethod();
                // Prints one line per weapon slot that the selection saved, up to the count stored
                // under NumberWeapons.
                for (int i = 1; i <= PlayerPrefs.GetInt("NumberWeapons"); i++) Show("WeaponName_" + i, "Weapon_" + i, "delay_" + i, "WeaponInList_" + i);
                Console.WriteLine("  counter " + hangar.weaponCounter.text + ", sound " + hangar.menu.GetComponent<AudioSource>().clip.name);
                Hints();
                break;
            case "modul":
                hangar.moduls[n - 1].SelectModulMethod();
                for (int i = 1; i <= PlayerPrefs.GetInt("NumberModuls"); i++) Show("ModulName_" + i, "ModulInList_" + i);
                Console.WriteLine("  counter " + hangar.modulCounter.text);
                break;
            case "sell":
                // Any second word other than "ship" or "weapon" sells from the module list.
                if (word[1] == "ship") hangar.ships[n - 1].SellItem();
                else if (word[1] == "weapon") hangar.weapons[n - 1].SellItem();
                else hangar.moduls[n - 1].SellItem();
                Console.WriteLine("  sell dialog " + (hangar.menu.sellDialog.activeSelf ? "open for " + hangar.menu.itemsForSell.name + ", position " + hangar.menu.numberForSell : "closed"));
                break;
            case "achievements":
                foreach (var a in hangar.achievements)
                {
                    a.SetAchivements();
                    // Child 2 of each achievement entry is its Badge (after Icon and Center), and
                    // the Badge's first child is the progress label, such as "0/100".
                    Console.WriteLine("  " + a.name + " " + a.transform.GetChild(2).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
                }
                break;
            case "play":
                // After the level the whole start sequence runs again from scene 0, so the printed
                // hangar reflects what the level saved.
                Play(n);
                EnterHangar();
                break;
            default:
                Console.WriteLine("  commands: ship N, weapon N, modul N, sell ship|weapon|modul N, achievements, play N");
                break;
        }
    }

    /// <summary>
    /// Tries the key as a string, then as a nonzero float, then as an int. A float of 2.5 prints as
    /// "2.5" in every locale; a float of 0 falls through to the int path and prints "0".
    /// </summary>
    static string Pref(string key)
    {
        if (PlayerPrefs.GetString(key) != string.Empty) return PlayerPrefs.GetString(key);
        float f = PlayerPrefs.GetFloat(key);
        return f != 0f ? f.ToString(CultureInfo.InvariantCulture) : PlayerPrefs.GetInt(key).ToString();
    }

    static void Show(params string[] keys)
    {
        Console.WriteLine("  " + string.Join(", ", keys.Select(k => k + " " + Pref(k))));
    }

    static void Hints()
    {
        // The learning hints exist only in scene 1; in the regular hangar nothing is printed.
        if (hangar.menu.scene != 1) return;
        Console.WriteLine("  hints: arrow_learn " + hangar.menu.arrow_learn.activeSelf + ", weapon_learn " + hangar.menu.weapon_learn.activeSelf
            + ", arrow_learn_2 " + hangar.menu.arrow_learn_2.activeSelf + ", back_learn " + hangar.menu.back_learn.activeSelf);
    }

    /// <summary>
    /// Sets Level as the level menu would, builds the level and plays it with a touch held on the
    /// fire side and one steering up and down, until the level is won or lost.
    /// </summary>
    static void Play(int level)
    {
        // Saved before the level is built, so the level's scripts can read it from their first
        // frame.
        PlayerPrefs.SetInt("Level", level);
        Scenes.Level l = null;
        Engine.Load(() => l = Scenes.BuildLevel());
        Console.WriteLine("level " + level + ", ship " + PlayerPrefs.GetString("ShipName") + ", modules on: "
            + string.Join(" ", Scenes.Moduls.Where(m => PlayerPrefs.GetString(m) == "yes")));
        // Bosses hold 21 entries, set only at 4, 8, 12, 16 and 20; level 4 watches Boss_4, level 5
        // gets null, and levels past 20 get null without indexing.
        var boss = level < l.createEnemy.bosses.Count ? l.createEnemy.bosses[level] : null;
        // At most 12000 frames, 200 simulated seconds, ending early on the first frame after which
        // either panel is active.
        for (int frame = 1; frame <= 60 * 200 && !l.winPanel.activeSelf && !l.losePanel.activeSelf; frame++)
        {
            // Swings between 10% and 90% of the screen height; one full sway takes 2π·90 ≈ 565
            // frames, about 9.4 s.
            float y = Screen.height * (0.5f + 0.4f * (float)Math.Sin(frame / 90.0));
            // The fire-side touch stays at three quarters of the width, Began on the first frame
            // and Stationary after; the steering touch at a tenth of the width reports Moved every
            // frame.
            Input.SetTouches(new Touch { position = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f), phase = frame == 1 ? TouchPhase.Began : TouchPhase.Stationary },
                new Touch { position = new Vector2(Screen.width * 0.1f, y), phase = TouchPhase.Moved });
            Engine.Step(Frame);
            // Every 60 frames, once per simulated second.
            if (frame % 60 == 0)
                Console.WriteLine("  " + l.timer.text + "  health " + l.health.text + "  armor " + l.armor.text + "  stars " + l.stars.text
                    + (boss != null && boss.activeSelf ? "  boss life " + boss.GetComponent<BossParameters>().life : ""));
        }
        // "unfinished" means the frame cap ran out before either panel opened.
        Console.WriteLine(l.winPanel.activeSelf ? "won" : l.losePanel.activeSelf ? "lost" : "unfinished");
        Show("AllLevel", "Money", "Kristall");
        Show("Achive_enemy_1", "Achive_meteor_1", "Achive_stars_1", "Achive_crit_1", "Achive_evasion_1", "Achive_kristall_1", "Achive_boss");
    }
}
