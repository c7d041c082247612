/*
 * Builds in code the object trees the game's scripts look for: scene 0, the hangar, and a level.
 * Make creates, parents and places each object; the Build methods then add the game's components
 * and wire their fields to each other, returning a Hangar or Level that holds the parts Program
 * reads and calls. In a level, prefabs are inactive objects kept by name in Level.prefabs; the
 * helper builders both read that dictionary (Sparks, Damage, Sound, Explosion, ExplosionRocket,
 * the pickups) and add to it, so the order of creation inside BuildLevel matters, since a key has
 * to exist before a helper reads it. Names, tags and child order follow what the scripts look up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as the scene files would hold them: only the objects,
/// components, names, tags, child order and fields that the scripts look up. The art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Same names and order as MenuOnLevel's list; each is both a hangar entry name and the
    /// PlayerPrefs flag Program prints as "yes".
    /// </summary>
    public static readonly string[] Moduls = { "Double", "Triple", "Inhibitor", "Accelerator", "Destroyer", "Antidestroyer",
        "Lucker", "Longer", "Flash", "Regenerator", "Regenerator2", "Magnite" };
    public static readonly string[] Weapons = { "Minigun 1", "Blaster 2", "Railgun 3", "Rocket 1", "BFG 2", "Laser 3" };
    /// <summary>
    /// Paired with Weapons by index: "Minigun 1" gets grade picture "c", "Laser 3" gets "a".
    /// </summary>
    public static readonly string[] Grades = { "c", "b", "a", "b", "b", "a" };
    /// <summary>
    /// Each name is used as an achievement entry's name, its icon sprite and, in Program, a
    /// PlayerPrefs key.
    /// </summary>
    public static readonly string[] Achievements = { "Achive_enemy_1", "Achive_meteor_1", "Achive_stars_1", "Achive_crit_1",
        "Achive_evasion_1", "Achive_kristall_1", "Achive_boss" };

    /// <summary>
    /// Holds the hangar parts the console driver calls or reads; the lists are in build order, so
    /// index 0 is the first entry.
    /// </summary>
    public class Hangar
    {
        public MainMenu menu;
        public List<SelectShip> ships = new List<SelectShip>();
        public List<SelectWeapon> weapons = new List<SelectWeapon>();
        public List<SelectModul> moduls = new List<SelectModul>();
        public List<Achivements> achievements = new List<Achivements>();
        public Text weaponCounter, modulCounter, title, hint, price;
        public changeSprite blink, swap;
    }

    public class Level
    {
        public MenuOnLevel menu;
        public GlobalManager manager;
        public MoveAndShoot hero;
        public CreateEnemy createEnemy;
        public CreateMeteor createMeteor;
        public GameObject winPanel, losePanel, lowHP;
        public Text timer, health, armor, stars, fps;
        /// <summary>
        /// Every prefab by object name, including each bullet, enemy and pickup, for lookup while
        /// the level is being built.
        /// </summary>
        public Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// Parents first and then sets world position and z rotation in degrees, so the coordinates
    /// given are scene coordinates, not offsets from the parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float angle = 0f)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, y, 0f);
        go.transform.eulerAngles = new Vector3(0f, 0f, angle);
        return go;
    }

    /// <summary>
    /// Deactivated before the caller adds any component, so the template sits in the scene inactive
    /// with its scripts already attached.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var go = Make(name);
        go.tag = tag;
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The sprite is loaded by name from Resources; the Image is returned so callers can disable or
    /// tint it.
    /// </summary>
    static Image Picture(string name, GameObject parent, string sprite)
    {
        var image = Make(name, parent).AddComponent<Image>();
        image.sprite = Resources.Load<Sprite>(sprite);
        return image;
    }

    /// <summary>
    /// Scene 0: NullScene routes to the learning hangar or the hangar.
    /// </summary>
    public static void Start()
    {
        // Scene 0 holds only this object.
        Make("NullScene").AddComponent<NullScene>();
    }

    /// <summary>
    /// Scenes 1 and 2: the ship, weapon and module lists, achievements, labels, hints and the sell
    /// dialog, on a camera with MainMenu.
    /// </summary>
    public static Hangar BuildHangar()
    {
        var h = new Hangar();
        var cam = Make("Main Camera", null, 0f, 0f);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        h.menu = cam.AddComponent<MainMenu>();
        h.menu.check = new AudioClip { name = "check" };
        // The sell dialog, weapon_learn and back_learn start inactive, while arrow_learn and
        // arrow_learn_2 start active; these are the states Program's hint line reports.
        h.menu.sellDialog = Make("SellDialog");
        h.menu.sellDialog.SetActive(false);
        h.menu.arrow_learn = Make("ArrowLearn");
        h.menu.weapon_learn = Make("WeaponLearn");
        h.menu.weapon_learn.SetActive(false);
        h.menu.arrow_learn_2 = Make("ArrowLearn2");
        h.menu.back_learn = Make("BackLearn");
        h.menu.back_learn.SetActive(false);

        var ships = Make("Ships");
        // One row per ship, columns in the order Weapons, Moduls, Life, Armor: Ship_2 gets "x3",
        // "x2", "800", "400".
        string[,] shipStats = { { "x2", "x1", "500", "200" }, { "x3", "x2", "800", "400" }, { "x4", "x3", "1200", "600" } };
        for (int i = 0; i < 3; i++)
        {
            var entry = Make("Ship_" + (i + 1), ships);
            Picture("Icon", entry, "Ship_" + (i + 1));
            string[] names = { "Weapons", "Moduls", "Life", "Armor" };
            // Each stat is a child named for the stat, holding a child Label with the text.
            for (int k = 0; k < 4; k++) Label("Label", Make(names[k], entry), shipStats[i, k]);
            // Each ship entry's children run Icon, Weapons, Moduls, Life, Armor, Buttons,
            // Selected; Buttons holds Select then Price.
            var buttons = Make("Buttons", entry);
            Make("Select", buttons);
            Make("Price", buttons);
            // The selection mark starts hidden on every entry.
            Picture("Selected", entry, "selected").enabled = false;
            h.ships.Add(entry.AddComponent<SelectShip>());
        }

        // Entries go into the returned Content object; the counter comes back through the out
        // parameter.
        var weapons = ListPanel("Weapons", out h.weaponCounter);
        for (int i = 0; i < Weapons.Length; i++)
        {
            // Entry adds Icon, State and Name, so a weapon entry's children run Icon, State, Name,
            // Damage, Grade, Cost, Selected.
            var entry = Entry(weapons, Weapons[i]);
            Label("Damage", entry, "");
            Picture("Grade", entry, Grades[i]);
            Label("Cost", entry, "");
            Picture("Selected", entry, "selected").enabled = false;
            h.weapons.Add(entry.AddComponent<SelectWeapon>());
        }

        // Module entries follow the same shape, with Info and Selected after Name.
        var moduls = ListPanel("Moduls", out h.modulCounter);
        foreach (var modul in Moduls)
        {
            var entry = Entry(moduls, modul);
            Label("Info", entry, "");
            Picture("Selected", entry, "selected").enabled = false;
            h.moduls.Add(entry.AddComponent<SelectModul>());
        }

        var achievements = Make("Achievements");
        foreach (var name in Achievements)
        {
            var entry = Make(name, achievements);
            // The entry's own Image, Center and Badge start grey; Icon keeps its sprite's colour.
            var grey = new Color(0.5f, 0.5f, 0.5f, 1f);
            entry.AddComponent<Image>().color = grey;
            Picture("Icon", entry, name);
            Picture("Center", entry, "center").color = grey;
            var badge = Picture("Badge", entry, "badge");
            badge.color = grey;
            // Progress starts at zero of the target: "0/1" for the boss, "0/10" for stars, "0/100"
            // for the rest.
            Label("Label", badge.gameObject, name == "Achive_boss" ? "0/1" : name == "Achive_stars_1" ? "0/10" : "0/100");
            h.achievements.Add(entry.AddComponent<Achivements>());
        }

        var labels = Make("Labels");
        h.title = Label("Title", labels, "");
        // One string per language field for the title; the label's text starts empty.
        var translater = h.title.gameObject.AddComponent<Translater>();
        translater.eng = "Hangar"; translater.rus = "Ангар"; translater.ita = "Hangar"; translater.esp = "Hangar";
        translater.ger = "Hangar"; translater.fr = "Hangar"; translater.jap = "格納庫"; translater.kor = "격납고";
        translater.chn_trad = "機庫"; translater.chn_simple = "机库"; translater.port = "Hangar";
        h.hint = Label("Hint", labels, "");
        // The hint has a string per language and a waitSec of 0.05 seconds.
        var print = h.hint.gameObject.AddComponent<TextPrint>();
        print.eng = "Choose a ship"; print.rus = "Выберите корабль"; print.ita = "Scegli una nave"; print.esp = "Elige una nave";
        print.ger = "Wähle ein Schiff"; print.fr = "Choisis un vaisseau"; print.jap = "船を選んで"; print.kor = "배를 고르세요";
        print.chn_trad = "選擇飛船"; print.chn_simple = "选择飞船"; print.port = "Escolha uma nave";
        print.waitSec = 0.05f;
        h.price = Label("Price", labels, "");
        // The price label gets a CellForPlatform with android set to 0.99.
        h.price.gameObject.AddComponent<CellForPlatform>().android = 0.99f;
        h.blink = Picture("Arrow", labels, "arrow").gameObject.AddComponent<changeSprite>();
        // Unlike the arrow, the star is set to swap between two sprites, its own and "star_lit".
        h.swap = Picture("Star", labels, "star").gameObject.AddComponent<changeSprite>();
        h.swap.isTwoSprite = true;
        h.swap.new_spr = Resources.Load<Sprite>("star_lit");
        return h;
    }

    /// <summary>
    /// A list as the select scripts see it: entries in the content of a scroll view, and the
    /// "n/limit" counter as the last child of the panel four levels up.
    /// </summary>
    static GameObject ListPanel(string name, out Text counter)
    {
        // Nesting is panel, ScrollView, Viewport, Content; the counter is added after ScrollView
        // so it ends up the panel's last child.
        var panel = Make(name);
        var content = Make("Content", Make("Viewport", Make("ScrollView", panel)));
        counter = Label("Counter", panel, "");
        return content;
    }

    static GameObject Entry(GameObject list, string name)
    {
        var entry = Make(name, list);
        Picture("Icon", entry, name);
        // State holds Select, Price and Chosen, with Chosen starting inactive.
        var state = Make("State", entry);
        Make("Select", state);
        Make("Price", state);
        Make("Chosen", state).SetActive(false);
        Label("Name", entry, name);
        return entry;
    }

    /// <summary>
    /// The level: camera with MenuOnLevel, HUD canvas, GlobalManager, the player's ship, the
    /// spawners with their prefabs, the bosses, borders, background and stars.
    /// </summary>
    public static Level BuildLevel()
    {
        // The order below matters: p must have Sparks, Damage, Sound and ExplosionRocket before
        // any bullet is made, and pickups before any enemy or meteor.
        var l = new Level();
        var p = l.prefabs;
        var cam = Make("Main Camera", null, 0f, 0f);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShake>();
        l.menu = cam.AddComponent<MenuOnLevel>();
        l.menu.source_temp = cam.AddComponent<AudioSource>();
        Make("EventSystem").AddComponent<EventSystem>();

        var canvas = Make("Canvas");
        l.fps = Label("FPS", canvas, "");
        l.fps.gameObject.AddComponent<FPSDisplay3D>();
        // The timer label starts at "3:00".
        l.timer = Label("Timer", canvas, "3:00");
        var starsPanel = Make("StarsPanel", canvas);
        starsPanel.AddComponent<Animation>();
        l.stars = Label("Stars", starsPanel, "");
        l.health = Label("Health", canvas, "");
        l.armor = Label("Armor", canvas, "");
        Picture("GoodArmor", canvas, "armor");
        l.lowHP = Picture("LowHP", canvas, "lowhp").gameObject;
        // Each buff widget starts inactive; the returned bar Image is what the hero holds.
        var godMode = Buff("Buff_God", canvas);
        var plusDamage = Buff("Buff_Damage", canvas);
        l.winPanel = Make("WinPanel", canvas);
        l.winPanel.SetActive(false);
        l.losePanel = Make("LosePanel", canvas);
        l.losePanel.SetActive(false);

        // Made directly with a RectTransform instead of through Prefab, and deactivated only after
        // its components are added.
        var popUp = new GameObject("Damage", typeof(RectTransform));
        popUp.AddComponent<Text>();
        popUp.AddComponent<Outline>();
        popUp.AddComponent<LessColor>();
        popUp.SetActive(false);
        p["Damage"] = popUp;
        var sound = Prefab("Sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<AudioDestroy>();
        p["Sound"] = sound;
        p["Sparks"] = Effect("Sparks", "Untagged", 0.2f);
        p["Explosion"] = Effect("Explosion", "Untagged", 0.5f);
        p["ExplosionRocket"] = Effect("ExplosionRocket", "ExplosionRocket", 0.3f);
        // Only the rocket explosion gets a collider, 2 by 2.
        p["ExplosionRocket"].AddComponent<Collider2D>().size = new Vector2(2f, 2f);

        var pickUps = new List<GameObject>();
        // Each pickup's tag and name are the same word, and every pickup's sparks point at the
        // Sparks effect made above.
        foreach (var tag in new[] { "PickUpHealth", "PickUpShield", "PickUpTime", "PickUpPower", "PickUpStar", "PickUpKristall" })
        {
            var pickUp = Prefab(tag, tag);
            pickUp.AddComponent<SpriteRenderer>();
            pickUp.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
            Make("Icon", pickUp);
            Make("Round", pickUp);
            pickUp.AddComponent<PickUpObjects>().sparks = p["Sparks"];
            pickUps.Add(pickUp);
            p[tag] = pickUp;
        }
        // The first four pickups (health, shield, time, power) are the random drops; star and
        // crystal are wired to enemies and meteors separately.
        var buffs = pickUps.GetRange(0, 4);

        // Kinds pair with damages by index: railgun is 60, bfg 120.
        string[] kinds = { "minigun", "blaster", "railgun", "rocket", "bfg" };
        float[] damages = { 10f, 25f, 60f, 80f, 120f };
        var enemyBullets = new List<GameObject>();
        var playerBullets = new List<List<GameObject>>();
        for (int k = 0; k < kinds.Length; k++)
        {
            enemyBullets.Add(Bullet("EnemyBullet_" + kinds[k], "enemy", damages[k], 6f, p));
            var grades = new List<GameObject>();
            // Grade g multiplies the base by 1 + 0.5(g − 1), so Bullet_railgun_3 does 60 × 2 =
            // 120; player bullets fly at 12, enemy ones at 6.
            for (int g = 1; g <= 3; g++) grades.Add(Bullet("Bullet_" + kinds[k] + "_" + g, "player", damages[k] * (1f + 0.5f * (g - 1)), 12f, p));
            playerBullets.Add(grades);
        }

        // The player starts at (−6, 0); its exhaust goes half a unit behind, at (−6.5, 0).
        var ship = Make("Player", null, -6f, 0f);
        ship.tag = "Player";
        ship.AddComponent<SpriteRenderer>();
        ship.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
        Fire(ship, -0.5f);
        var models = new List<GameObject>();
        // Three inactive ship models, Ship_1 to Ship_3, handed to the manager below.
        for (int i = 1; i <= 3; i++)
        {
            models.Add(Make("Ship_" + i, ship, -6f, 0f));
            models[i - 1].SetActive(false);
        }
        l.hero = ship.AddComponent<MoveAndShoot>();
        l.hero.godMode = godMode;
        l.hero.plusDamage = plusDamage;
        l.hero.explosion = p["Explosion"];
        l.hero.audioPrefab = sound;
        l.hero.pickUp = new AudioClip { name = "pickUp" };
        l.hero.shakeCamera = new AudioClip { name = "shakeCamera" };
        l.hero.matFire.Add(new Material());
        var slots = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Stacks the four slots vertically: y = −0.225, −0.075, 0.075, 0.225.
            float y = 0.15f * (i - 1.5f);
            slots[i] = Make("Weapon_" + (i + 1), ship, -6f, y);
            var gun = Make("Gun", slots[i], -6f, y);
            gun.tag = "Player";
            gun.AddComponent<AudioSource>();
            // Three barrels per gun, 0.25 apart vertically around the slot's y, rotated −90
            // degrees.
            for (int b = 0; b < 3; b++) Make("Barrel", gun, -5.4f, y + 0.25f * (b - 1), -90f).AddComponent<LineRenderer>();
            var shooting = gun.AddComponent<Shooting>();
            // The three sparks, materials and light colours are parallel lists by b; the lights
            // run (1,0,0), (1,0.5,0), (1,1,0).
            for (int b = 0; b < 3; b++)
            {
                var sparks = Make("LaserSparks", gun, -5.4f, y);
                sparks.AddComponent<ParticleSystemRenderer>();
                Make("Glow", sparks).AddComponent<ParticleSystemRenderer>();
                Make("Light", sparks).AddComponent<Light>();
                sparks.SetActive(false);
                shooting.sparksLaser_color.Add(new Material { name = "sparks_" + b });
                shooting.sparksLaser_color_2.Add(new Material { name = "laser_" + b });
                shooting.sparksLaser_light.Add(new Color(1f, 0.5f * b, 0f, 1f));
            }
            // Every gun shares the same per-kind lists of three graded bullets.
            shooting.bullet_minigun = playerBullets[0];
            shooting.bullet_blaster = playerBullets[1];
            shooting.bullet_railgun = playerBullets[2];
            shooting.bullet_rocket = playerBullets[3];
            shooting.bullet_bfg = playerBullets[4];
            shooting.damageGO = popUp;
            // All four slots start inactive.
            slots[i].SetActive(false);
        }
        l.hero.weapon_1 = slots[0];
        l.hero.weapon_2 = slots[1];
        l.hero.weapon_3 = slots[2];
        l.hero.weapon_4 = slots[3];

        var managerObject = Make("GlobalManager");
        l.manager = managerObject.AddComponent<GlobalManager>();
        l.manager.timerToSale = l.timer;
        l.manager.levelMenu = l.menu;
        l.manager.ships = models;

        // The little meteor is made first so the big one can hold it as its fragment; the little
        // one gets no fragment list.
        var fragments = new List<GameObject> { Meteor("MeteorLittle", true, null, buffs, p) };
        p["Meteor"] = Meteor("Meteor", false, fragments, buffs, p);
        p["MeteorLittle"] = fragments[0];

        l.createEnemy = Make("CreateEnemy").AddComponent<CreateEnemy>();
        l.createMeteor = Make("CreateMeteor").AddComponent<CreateMeteor>();
        // Four spawn points per spawner, at x 9.5 and y −3, −1, 1, 3, each rotated 180 degrees.
        for (int i = 0; i < 4; i++)
        {
            Make("Place", l.createEnemy.gameObject, 9.5f, -3f + 2f * i, 180f);
            Make("Place", l.createMeteor.gameObject, 9.5f, -3f + 2f * i, 180f);
        }
        l.createEnemy.level = l.menu;
        l.createMeteor.level = l.menu;
        l.createMeteor.meteor.Add(p["Meteor"]);
        l.menu.createEnemy = l.createEnemy;
        l.menu.createMeteor = l.createMeteor;
        l.menu.winPanel = l.winPanel;
        l.menu.losePanel = l.losePanel;
        l.manager.createBoss = l.createEnemy;
        l.hero.create_enemy = l.createEnemy;
        l.hero.create_meteor = l.createMeteor;

        // Enemy k flies straight, zigzag, ping-pong or kamikaze by k % 4; enemy[level + 1] is
        // read up to level 19, so there are 21.
        for (int k = 0; k <= 20; k++) l.createEnemy.enemy.Add(Enemy("Enemy_" + k, k % 4, 100f + 10f * k, enemyBullets, buffs, p));
        // Rare_1 (laser flight) fills both the first and third slot of raryEnemy, so those two
        // entries are one object; Rare_2 zigzags.
        var rare = Enemy("Rare_1", 4, 300f, enemyBullets, buffs, p);
        l.createEnemy.raryEnemy.AddRange(new[] { rare, Enemy("Rare_2", 1, 300f, enemyBullets, buffs, p), rare });
        l.createEnemy.raryEnemy_laser.Add(LaserBot(p));
        p["LaserBot"] = l.createEnemy.raryEnemy_laser[0];
        l.createEnemy.boss_place = Make("BossPlace", null, 6f, 0f).transform;
        var bossBullet = Bullet("BossBullet", "enemy", 25f, 6f, p);
        // 21 entries, indexed by level: a boss only at 4, 8, 12, 16 and 20, null elsewhere
        // including 0.
        for (int i = 0; i <= 20; i++) l.createEnemy.bosses.Add(i > 0 && i % 4 == 0 ? Boss(i, bossBullet, canvas, p) : null);

        // Each border's tag is its name; the horizontal ones are 40 wide, the vertical ones 10.4
        // tall.
        Border("Border_up", 0f, 5.2f, 40f, 0.4f);
        Border("Border_dawn", 0f, -5.2f, 40f, 0.4f);
        Border("Border_center", 0f, 0f, 40f, 0.1f);
        Border("Border_right", 6.5f, 0f, 0.2f, 10.4f);
        Border("Border", 9.2f, 0f, 0.2f, 10.4f);

        var background = Make("Background");
        background.AddComponent<MeshRenderer>();
        var scroll = background.AddComponent<MoveBackground>();
        // Three background textures, named space_0 to space_2.
        for (int i = 0; i < 3; i++) scroll.main_texture.Add(new Texture { name = "space_" + i });
        var stars = Make("StarsInSpace");
        stars.AddComponent<ParticleSystem>();
        var starColor = stars.AddComponent<StarsInSpace>();
        starColor.matColor.Add(new Color(1f, 1f, 1f, 1f));
        starColor.matColor.Add(new Color(0.6f, 0.8f, 1f, 1f));
        return l;
    }

    /// <summary>
    /// The widget is named after the bar with "_Widget" appended and starts inactive; the bar
    /// carries MinusBonus.
    /// </summary>
    static Image Buff(string name, GameObject canvas)
    {
        var widget = Make(name + "_Widget", canvas);
        var bar = Picture(name, widget, "bar");
        bar.gameObject.AddComponent<MinusBonus>();
        widget.SetActive(false);
        return bar;
    }

    /// <summary>
    /// An inactive effect template with the given tag; timeLife is set on its Sparks component.
    /// </summary>
    static GameObject Effect(string name, string tag, float timeLife)
    {
        var effect = Prefab(name, tag);
        effect.AddComponent<ParticleSystemRenderer>();
        effect.AddComponent<AudioSource>();
        effect.AddComponent<Sparks>().timeLife = timeLife;
        return effect;
    }

    /// <summary>
    /// The offset is from the parent's current world position: (−6, 0) with −0.5 gives (−6.5, 0),
    /// while an enemy template at the origin gets (−0.5, 0).
    /// </summary>
    static void Fire(GameObject ship, float x)
    {
        var fire = Make("Fire", ship, ship.transform.position.x + x, ship.transform.position.y);
        fire.AddComponent<ParticleSystem>();
        fire.AddComponent<ParticleSystemRenderer>();
    }

    /// <summary>
    /// The name doubles as the tag.
    /// </summary>
    static void Border(string tag, float x, float y, float width, float height)
    {
        var border = Make(tag, null, x, y);
        border.tag = tag;
        border.AddComponent<Collider2D>().size = new Vector2(width, height);
    }

    static GameObject Bullet(string name, string who, float damage, float speed, Dictionary<string, GameObject> p)
    {
        // Tagged BulletsEnemy for "enemy" and BulletsPlayer for anything else; the bullet is also
        // stored in p under its own name.
        var bullet = Prefab(name, who == "enemy" ? "BulletsEnemy" : "BulletsPlayer");
        bullet.AddComponent<AudioSource>();
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Collider2D>().size = new Vector2(0.3f, 0.3f);
        var b = bullet.AddComponent<Bullets>();
        b.nameWhoShoot = who;
        b.damage = damage;
        b.speed = speed;
        b.sparks = p["Sparks"];
        b.damageGO = p["Damage"];
        b.explosionRocket = p["ExplosionRocket"];
        b.audioPrefab = p["Sound"];
        b.hitEnemy = new AudioClip { name = "hitEnemy" };
        b.hitMeteor = new AudioClip { name = "hitMeteor" };
        p[name] = bullet;
        return bullet;
    }

    /// <summary>
    /// flight: 0 straight, 1 zigzag, 2 ping-pong, 3 kamikaze, 4 laser.
    /// </summary>
    static GameObject Enemy(string name, int flight, float life, List<GameObject> bullets, List<GameObject> buffs, Dictionary<string, GameObject> p)
    {
        // Tagged Enemy; one gun point 0.6 units ahead at (0.6, 0).
        var enemy = Prefab(name, "Enemy");
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<Collider2D>();
        Fire(enemy, -0.5f);
        var e = enemy.AddComponent<EnemyParameters>();
        e.life = life;
        e.startBulletPos.Add(Make("Gun", enemy, 0.6f, 0f));
        // The flight number sets one flag at most: 0 leaves all four false for straight flight, 4
        // sets laser.
        e.zigzag = flight == 1;
        e.ping_pong = flight == 2;
        e.kamikadze = flight == 3;
        e.laser = flight == 4;
        e.bullet_minigun = bullets[0];
        e.bullet_blaster = bullets[1];
        e.bullet_railgun = bullets[2];
        e.bullet_rocket = bullets[3];
        e.bullet_bfg = bullets[4];
        e.matFire.Add(new Material());
        e.buff.AddRange(buffs);
        e.explosion = p["Explosion"];
        e.star = p["PickUpStar"];
        e.krist = p["PickUpKristall"];
        p[name] = enemy;
        return enemy;
    }

    /// <summary>
    /// The root stays untagged; the Rock child carries the Meteor tag, the collider and
    /// MeteorParam. The caller stores the result in p.
    /// </summary>
    static GameObject Meteor(string name, bool little, List<GameObject> fragments, List<GameObject> buffs, Dictionary<string, GameObject> p)
    {
        var meteor = Prefab(name);
        Make("Shadow", meteor);
        var rock = Make("Rock", meteor);
        rock.tag = "Meteor";
        rock.AddComponent<SpriteRenderer>();
        // Little meteors get a 0.5 collider, 30 life and 10 damage; big ones get 1, 100 and 25.
        rock.AddComponent<Collider2D>().size = little ? new Vector2(0.5f, 0.5f) : new Vector2(1f, 1f);
        var m = rock.AddComponent<MeteorParam>();
        m.isLittle = little;
        m.life = little ? 30f : 100f;
        m.damage = little ? 10f : 25f;
        if (fragments != null) m.little_meteor = fragments;
        m.buff.AddRange(buffs);
        m.explosion = p["Explosion"];
        m.star = p["PickUpStar"];
        m.krist = p["PickUpKristall"];
        return meteor;
    }

    /// <summary>
    /// Two bots and the beam between them: the rig's root holds the beam's trigger, its first
    /// child the shootable bot with BotLaser.
    /// </summary>
    static GameObject LaserBot(Dictionary<string, GameObject> p)
    {
        // The root's 0.4 by 8 collider spans from Laser_start at y 4 to Laser_end at y −4.
        var rig = Prefab("LaserBot");
        rig.AddComponent<SpriteRenderer>();
        rig.AddComponent<Collider2D>().size = new Vector2(0.4f, 8f);
        var start = Make("Laser_start", rig, 0f, 4f);
        start.tag = "Laser_start";
        start.AddComponent<LineRenderer>();
        start.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
        start.AddComponent<AnimateLaser>();
        var bot = start.AddComponent<BotLaser>();
        bot.startLaser = start.transform;
        bot.endLaser = Make("Laser_end", rig, 0f, -4f).transform;
        bot.sparks = Make("LaserSparks", rig, 0f, -4f).transform;
        bot.sparks.gameObject.AddComponent<ParticleSystemRenderer>();
        bot.explosion = p["Explosion"];
        bot.speed = 1.5f;
        // The root's damage script points at the bot on its first child.
        rig.AddComponent<BotLaserDamage>().target = bot;
        return rig;
    }

    /// <summary>
    /// Built active with its components, then deactivated at the end, unlike the prefab helpers
    /// that deactivate first.
    /// </summary>
    static GameObject Boss(int level, GameObject bullet, GameObject canvas, Dictionary<string, GameObject> p)
    {
        var boss = Make("Boss_" + level, null, 6f, 0f);
        boss.tag = "Boss";
        boss.AddComponent<SpriteRenderer>();
        boss.AddComponent<Collider2D>().size = new Vector2(2f, 6f);
        var b = boss.AddComponent<BossParameters>();
        // One flag per boss level, so at most one is true: 4 double, 8 three, 12 regen, 16 many,
        // 20 mirror; any other level sets none.
        b.isDouble = level == 4;
        b.isThree = level == 8;
        b.isRegen = level == 12;
        b.isMany = level == 16;
        b.isMirror = level == 20;
        // Two guns at (5, 1) and (5, −1), both turned 180 degrees.
        b.startBulletPos.Add(Make("Gun", boss, 5f, 1f, 180f));
        b.startBulletPos.Add(Make("Gun", boss, 5f, -1f, 180f));
        b.bullet = bullet;
        b.canvas = canvas;
        b.explosion = p["Explosion"];
        boss.SetActive(false);
        return boss;
    }
}
