/*
 * Checks the start screen's routing and the hangar: choosing ships, weapons and modules writes
 * numbered PlayerPrefs slots, the chosen ship's limits refuse or trim entries, offering an item
 * opens a sell dialog, achievements show progress, and labels follow the UI culture. Tests build
 * the hangar through SceneTest's Hangar, call the select methods a button would, then read
 * PlayerPrefs keys, counters and each entry's mark image on child 6.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void StartRoutesByLearnBuy()
    {
        // Learn_buy 0 sends the start screen to scene index 1, and 1 sends it to 2.
        PlayerPrefs.SetInt("Learn_buy", 0);
        Engine.Load(Scenes.Start);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetInt("Learn_buy", 1);
        Engine.Load(Scenes.Start);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ChoosingAShipSavesItsStatsAndMarksOnlyIt()
    {
        var h = Hangar();
        h.ships[1].SelectShipMethod();
        // A second choice replaces the first: only Ship_3's stats and mark remain.
        h.ships[2].SelectShipMethod();
        Assert.Equal("Ship_3", PlayerPrefs.GetString("ShipName"));
        Assert.Equal(1200f, PlayerPrefs.GetFloat("AllLife"));
        Assert.Equal(600f, PlayerPrefs.GetFloat("AllArmor"));
        Assert.Equal(4, PlayerPrefs.GetInt("shipWeapon"));
        Assert.Equal(3, PlayerPrefs.GetInt("shipModul"));
        Assert.Equal(3, PlayerPrefs.GetInt("selectedShipCount"));
        Assert.Equal(new[] { false, false, true }, h.ships.Select(s => s.transform.GetChild(6).GetComponent<Image>().enabled));
        var sound = h.menu.GetComponent<AudioSource>();
        Assert.Same(h.menu.check, sound.clip);
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void LearningHangarMovesTheHintsOnAndHidesTheChosenEntries()
    {
        // In Hangar(0) choosing a ship moves the hint from the arrow to the weapons, choosing a
        // weapon moves it on to the back button, and each chosen entry is hidden.
        var h = Hangar(0);
        h.ships[0].SelectShipMethod();
        Assert.True(h.menu.weapon_learn.activeSelf);
        Assert.False(h.menu.arrow_learn.activeSelf);
        Assert.False(h.ships[0].gameObject.activeSelf);
        h.weapons[1].SelectWeaponMethod();
        Assert.True(h.menu.back_learn.activeSelf);
        Assert.False(h.menu.arrow_learn_2.activeSelf);
        Assert.False(h.weapons[1].gameObject.activeSelf);
        Assert.Equal("Blaster 2", PlayerPrefs.GetString("WeaponName_1"));
    }

    [Fact]
    public void ChoosingAWeaponFillsTheNextSlot()
    {
        var h = Hangar();
        h.ships[0].SelectShipMethod();
        h.weapons[1].SelectWeaponMethod();
        Assert.Equal(1, PlayerPrefs.GetInt("NumberWeapons"));
        Assert.Equal("Blaster 2", PlayerPrefs.GetString("WeaponName_1"));
        // Weapon_1 holds Blaster 2's barrel count, WeaponInList_1 its place in the list counted
        // from 1, and the counter reads one used of the ship's two.
        Assert.Equal(2, PlayerPrefs.GetInt("Weapon_1"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("delay_1"));
        Assert.Equal(2, PlayerPrefs.GetInt("WeaponInList_1"));
        Assert.Equal("Blaster 2", PlayerPrefs.GetString("selectWeapon1"));
        Assert.Equal(2, PlayerPrefs.GetInt("selectedWeaponCount_1"));
        Assert.Equal("1/2", h.weaponCounter.text);
        Assert.True(h.weapons[1].transform.GetChild(6).GetComponent<Image>().enabled);
    }

    [Fact]
    public void WeaponNameGivesTheDelayAndGradeTheBarrels()
    {
        var h = Hangar();
        h.ships[0].SelectShipMethod();
        float[] delays = { 0.15f, 0.25f, 0.5f, 1f, 0.35f, 0f };
        int[] barrels = { 1, 2, 3, 2, 2, 3 };
        for (int i = 0; i < Scenes.Weapons.Length; i++)
        {
            h.weapons[i].SelectWeaponMethod();
            Assert.Equal(delays[i], PlayerPrefs.GetFloat("delay_1"));
            Assert.Equal(barrels[i], PlayerPrefs.GetInt("Weapon_1"));
            h.weapons[i].SelectWeaponMethod();
        }
    }

    [Fact]
    public void WeaponsPastTheLimitAreRefusedAndDroppedOnesPacked()
    {
        var h = Hangar();
        h.ships[0].SelectShipMethod();
        h.weapons[0].SelectWeaponMethod();
        h.weapons[1].SelectWeaponMethod();
        // Ship 0 takes two weapons, so the third choice is refused: no slot 3 and no mark.
        h.weapons[2].SelectWeaponMethod();
        Assert.Equal(2, PlayerPrefs.GetInt("NumberWeapons"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("WeaponName_3"));
        Assert.False(h.weapons[2].transform.GetChild(6).GetComponent<Image>().enabled);
        // Dropping the first entry packs the rest down: Blaster 2 moves from slot 2 to 1 with its
        // delay and list place, and slot 2 is emptied.
        h.weapons[0].SelectWeaponMethod();
        Assert.Equal(1, PlayerPrefs.GetInt("NumberWeapons"));
        Assert.Equal("Blaster 2", PlayerPrefs.GetString("WeaponName_1"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("delay_1"));
        Assert.Equal(2, PlayerPrefs.GetInt("WeaponInList_1"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("WeaponName_2"));
        Assert.Equal("1/2", h.weaponCounter.text);
    }

    [Fact]
    public void ModulesPastTheLimitAreRefusedAndDroppedOnesPacked()
    {
        var h = Hangar();
        h.ships[1].SelectShipMethod();
        h.moduls[0].SelectModulMethod();
        h.moduls[1].SelectModulMethod();
        // Ship 1 takes two modules; refusing and packing work the same, Triple (list place 2)
        // moving to slot 1.
        h.moduls[2].SelectModulMethod();
        Assert.Equal("2/2", h.modulCounter.text);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("ModulName_3"));
        h.moduls[0].SelectModulMethod();
        Assert.Equal(1, PlayerPrefs.GetInt("NumberModuls"));
        Assert.Equal("Triple", PlayerPrefs.GetString("ModulName_1"));
        Assert.Equal(2, PlayerPrefs.GetInt("ModulInList_1"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("ModulName_2"));
        Assert.Equal("1/2", h.modulCounter.text);
    }

    [Fact]
    public void ASmallerShipTrimsWeaponsAndModules()
    {
        var h = Hangar();
        h.ships[2].SelectShipMethod();
        for (int i = 0; i < 3; i++)
        {
            h.weapons[i].SelectWeaponMethod();
            h.moduls[i].SelectModulMethod();
        }
        // Switching to the smaller ship 0 keeps the first two weapons and the first module chosen
        // and clears the rest, Weapon_3 going back to 0.
        h.ships[0].SelectShipMethod();
        Assert.Equal(2, PlayerPrefs.GetInt("NumberWeapons"));
        Assert.Equal("Blaster 2", PlayerPrefs.GetString("WeaponName_2"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("WeaponName_3"));
        Assert.Equal(0, PlayerPrefs.GetInt("Weapon_3"));
        Assert.Equal(1, PlayerPrefs.GetInt("NumberModuls"));
        Assert.Equal("Double", PlayerPrefs.GetString("ModulName_1"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("ModulName_2"));
        string kept = PlayerPrefs.GetString("WeaponName_1");
        // With the smaller limits full, these choices are refused and the kept entries stay as
        // they were.
        h.weapons[2].SelectWeaponMethod();
        h.moduls[2].SelectModulMethod();
        Assert.Equal(2, PlayerPrefs.GetInt("NumberWeapons"));
        Assert.Equal(kept, PlayerPrefs.GetString("WeaponName_1"));
        Assert.False(h.weapons[2].transform.GetChild(6).GetComponent<Image>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("NumberModuls"));
        Assert.Equal("Double", PlayerPrefs.GetString("ModulName_1"));
    }

    [Fact]
    public void AChosenModuleActsInTheNextLevel()
    {
        var h = Hangar();
        h.ships[1].SelectShipMethod();
        h.weapons[1].SelectWeaponMethod();
        h.moduls[0].SelectModulMethod();
        // moduls[11] is Magnite, filling slot 2 after Double.
        h.moduls[11].SelectModulMethod();
        Assert.Equal("Magnite", PlayerPrefs.GetString("ModulName_2"));
        PlayerPrefs.SetInt("Level", 1);
        Scenes.Level l = null;
        // Building the level after the choices is expected to set each chosen module's key to
        // "yes" and an unchosen one such as Triple to "no".
        Engine.Load(() => l = Scenes.BuildLevel());
        Frames(1);
        Assert.Equal("yes", PlayerPrefs.GetString("Double"));
        Assert.Equal("yes", PlayerPrefs.GetString("Magnite"));
        Assert.Equal("no", PlayerPrefs.GetString("Triple"));
        Assert.Equal(2, l.hero.weapons[0].allWeapons.Count);
    }

    [Fact]
    public void OfferingAnItemOpensTheSellDialogWithItsPosition()
    {
        var h = Hangar(0);
        // In Hangar(0) offering a ship or a weapon opens nothing, but a module does; numberForSell
        // is the index plus one, 2 + 1 = 3 here, then 1 + 1 = 2 and 4 + 1 = 5 in Hangar(1).
        h.ships[1].SellItem();
        h.weapons[1].SellItem();
        Assert.False(h.menu.sellDialog.activeSelf);
        h.moduls[2].SellItem();
        Assert.True(h.menu.sellDialog.activeSelf);
        Assert.Same(h.moduls[2].gameObject, h.menu.itemsForSell);
        Assert.Equal(3, h.menu.numberForSell);
        h = Hangar(1);
        h.ships[1].SellItem();
        Assert.Same(h.ships[1].gameObject, h.menu.itemsForSell);
        Assert.Equal(2, h.menu.numberForSell);
        h.weapons[4].SellItem();
        Assert.Same(h.weapons[4].gameObject, h.menu.itemsForSell);
        Assert.Equal(5, h.menu.numberForSell);
    }

    /// <summary>
    /// The label text sits on the first child of the card's third child.
    /// </summary>
    static string Label(Achivements a)
    {
        return a.transform.GetChild(2).GetChild(0).GetComponent<Text>().text;
    }

    [Fact]
    public void AchievementsShowProgressOrDone()
    {
        PlayerPrefs.SetInt("Achive_enemy_1", 42);
        PlayerPrefs.SetInt("Achive_stars_1", 2999);
        PlayerPrefs.SetInt("Achive_boss", 1);
        var h = Hangar();
        // Building the hangar writes the enemy achievement's goal of 100.
        Assert.Equal(100, PlayerPrefs.GetInt("Achive_enemy_1_end"));
        h.achievements.ForEach(a => a.SetAchivements());
        Assert.Equal("42/100", Label(h.achievements[0]));
        // An unfinished card shows a red channel of 0.5; a done one shows 1 on the card and on its
        // second and third children.
        Assert.Equal(0.5f, h.achievements[0].GetComponent<Image>().color.r);
        Assert.Equal("2/10", Label(h.achievements[2]));
        var boss = h.achievements[6];
        Assert.Equal("Done", Label(boss));
        Assert.Equal(1f, boss.GetComponent<Image>().color.r);
        Assert.Equal(1f, boss.transform.GetChild(1).GetComponent<Image>().color.r);
        Assert.Equal(1f, boss.transform.GetChild(2).GetComponent<Image>().color.r);
    }

    [Fact]
    public void LabelsFollowTheSystemLanguageAndTypeTheirMessage()
    {
        // CurrentUICulture picks the label language: "ru" gives Russian texts, and "sv" at the end
        // gets the English ones.
        CultureInfo.CurrentUICulture = new CultureInfo("ru");
        var h = Hangar();
        Assert.Equal("Ангар", h.title.text);
        // TextPrint types its message out over frames: one letter at first, two after 3 frames,
        // the whole hint after 60 more.
        Assert.Equal("В", h.hint.text);
        Frames(3);
        Assert.Equal("Вы", h.hint.text);
        Frames(60);
        Assert.Equal("Выберите корабль", h.hint.text);
        Assert.Equal("0.99", h.price.text);
        var print = h.hint.GetComponent<TextPrint>();
        // With fromText set, re-enabling the label types out the text it already holds, "Go": one
        // letter at once, all of it 4 frames later.
        print.fromText = true;
        h.hint.text = "Go";
        h.hint.gameObject.SetActive(false);
        h.hint.gameObject.SetActive(true);
        Assert.Equal("G", h.hint.text);
        Frames(4);
        Assert.Equal("Go", h.hint.text);
        // Setting the text and fromText inside the load callback, before the first frame, is
        // enough for typing to start from "Up".
        Engine.Load(() =>
        {
            h = Scenes.BuildHangar();
            h.hint.text = "Up";
            h.hint.GetComponent<TextPrint>().fromText = true;
        });
        Assert.Equal("U", h.hint.text);
        Frames(4);
        Assert.Equal("Up", h.hint.text);
        CultureInfo.CurrentUICulture = new CultureInfo("sv");
        h = Hangar();
        Assert.Equal("Hangar", h.title.text);
    }
}
