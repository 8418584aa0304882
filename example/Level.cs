// The host's part: builds the level as the scene made in the Unity editor would, from the scripts of
// src/ with their Inspector fields filled. Sounds, sprites and textures are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Enemy = przeciwnikCtrl;

/// <summary>
/// Each Build makes a new instance holding the objects and scripts that the host drives; the static
/// members hold what must outlive a scene load.
/// </summary>
public class Level
{
    /// <summary>
    /// Names of the weapon objects that Build puts, inactive, under the player's weapon holder;
    /// Program's weapon command accepts these names and "dlon".
    /// </summary>
    public static readonly string[] Weapons = { "pistolet", "shotgun", "m16", "minigun", "tesla", "topor", "trucizna", "miotacz", "noz", "pila", "koktajl", "katana", "c4", "granat", "bazooka" };
    /// <summary>
    /// Weapons in this list get a child "efekt" with a ParticleSystem, both under the player's
    /// holder and under an enemy prefab's weapon.
    /// </summary>
    static readonly string[] Guns = { "pistolet", "shotgun", "m16", "minigun", "tesla", "miotacz" };
    /// <summary>
    /// Tags of the placeable blocks: RegisterAssets registers each under three Resources folders,
    /// and Build puts the first two in the level.
    /// </summary>
    public static readonly string[] Blocks = { "c_kamien", "c_drewno", "c_klocek_zloty" };
    /// <summary>
    /// Given to instalujDane as liczbaPkt each time the level is built.
    /// </summary>
    public const int Goal = 3;

    /// <summary>
    /// Replaced by each Build, so after a scene load it points at the new level; Program reads it
    /// anew for each command.
    /// </summary>
    public static Level current;
    /// <summary>
    /// The kinds passed to Start; being static, they still decide which spawn points are on when a
    /// scene load builds the level again.
    /// </summary>
    static spawnPoint.rodzajJednostki[] kept;
    /// <summary>
    /// Built once and reused, which the null test in Start relies on; Engine.Asset keeps these out
    /// of the scene list, so LoadScene does not destroy them, and every spawn point gets this same
    /// array.
    /// </summary>
    static GameObject[] enemyPrefabs;

    public GameObject player, ui, weaponTable, shopTable, jumpButton;
    public instalujDane gameCtrl;
    public poziomy levels;
    public mainCharacterCtrl character;
    public strzelajZbroni weapons;
    public obrotItemu panel;
    public Animator lvlCompleted;
    public Transform items1, items2;
    public otworzDrzwi door;
    /// <summary>
    /// Filled by the spawn lambda in Build, one entry per kind; a second spawn of the same kind
    /// would replace the first.
    /// </summary>
    public readonly Dictionary<spawnPoint.rodzajJednostki, spawnPoint> spawns = new Dictionary<spawnPoint.rodzajJednostki, spawnPoint>();

    // A first run: nothing saved yet. Only the spawn points of the kinds given are on (all when none is given).
    public static void Start(params spawnPoint.rodzajJednostki[] kinds)
    {
        // Clears saved data so each run starts without progress.
        PlayerPrefs.DeleteAll();
        // A fixed seed makes Random give the same sequence on every run.
        UnityEngine.Random.InitState(1);
        Engine.errors.Clear();
        // The axes sit in a static dictionary that outlives runs, so a stick left pushed by an
        // earlier run would still move the player.
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 0);
        kept = kinds;
        if (enemyPrefabs == null) RegisterAssets();
        // Both build indexes build the same level, so loading scene 0 or 1 gives a fresh copy of
        // it; LoadScene(0) builds it at once.
        Engine.scenes.Clear();
        Engine.scenes.Add(Build);
        Engine.scenes.Add(Build);
        Engine.LoadScene(0);
    }

    /// <summary>
    /// Creates a named object under parent at the given local position; the UI and the level parts
    /// are made with it.
    /// </summary>
    static GameObject Child(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Child(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A particle prefab: Engine.Asset keeps it out of the scene, so only copies of it run.
    /// </summary>
    static GameObject Effect(string name)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<ParticleSystem>();
        return Engine.Asset(g);
    }

    /// <summary>
    /// Makes count objects named by index, e.g. ("dzwiek", 14) gives dzwiek0 to dzwiek13.
    /// </summary>
    static T[] Placeholders<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
    }

    // A thrown weapon or rocket: its explosion sphere stays off until it explodes.
    static GameObject Projectile(string name, bool gravity = true)
    {
        GameObject g = new GameObject(name);
        // A 0.3 box is the body that hits things; the 3-unit trigger sphere below is the blast
        // reach.
        g.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        obiektRzucany o = g.AddComponent<obiektRzucany>();
        o.sc = g.AddComponent<SphereCollider>();
        o.sc.isTrigger = true;
        o.sc.radius = 3;
        o.sc.enabled = false;
        o.rb = g.AddComponent<Rigidbody>();
        // False only for the rocket, which then flies without falling.
        o.rb.useGravity = gravity;
        o.mr = g.AddComponent<MeshRenderer>();
        o.aSource = g.AddComponent<AudioSource>();
        o.efekt = Child("wybuch", g.transform);
        o.efekt.AddComponent<ParticleSystem>();
        // The blast effect waits inactive; Engine.Asset below also removes the children from the
        // scene.
        o.efekt.SetActive(false);
        return Engine.Asset(g);
    }

    /// <summary>
    /// An enemy prefab; weapon names the hand-held object under "bronie" (null for machines),
    /// rocket is what it launches and thrown its throwable prefabs.
    /// </summary>
    static GameObject EnemyPrefab(string name, Enemy.rodzajPrzeciwnika kind, Enemy.zachowniePrzeciwnika behaviour,
        Enemy.bronPrzecwinika gun, string weapon, GameObject rocket, GameObject[] thrown, GameObject gold)
    {
        GameObject g = new GameObject(name) { tag = "przeciwnik" };
        BoxCollider body = g.AddComponent<BoxCollider>();
        // A 1 by 2 by 1 body centred at height 1 spans from the feet at 0 up to 2.
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(1, 2, 1);
        Enemy e = g.AddComponent<Enemy>();
        e.sphere = g.AddComponent<SphereCollider>();
        e.sphere.isTrigger = true;
        // A trigger sphere of radius 12 around the enemy.
        e.sphere.radius = 12;
        e.mr = g.AddComponent<SkinnedMeshRenderer>();
        e.rb = g.AddComponent<Rigidbody>();
        // Kinematic, so physics forces don't move the body.
        e.rb.isKinematic = true;
        e.nma = g.AddComponent<NavMeshAgent>();
        // The agent starts off; Engine.Step moves only agents that are enabled and active.
        e.nma.enabled = false;
        e.mojAnimator = g.AddComponent<Animator>();
        e.mojeAudio = g.AddComponent<AudioSource>();
        e.kimJestem = kind;
        e.mojeZachownie = behaviour;
        e.mojaBron = gun;
        e.mojeBronie = Child("bronie", g.transform, 0, 1.2f, 0.4f).transform;
        if (weapon != null)
        {
            GameObject w = Child(weapon, e.mojeBronie);
            // Only gun names get the effect child; "mieczSzeroki" and "granat" are not in Guns and
            // get none.
            if (Guns.Contains(weapon)) Child("efekt", w.transform).AddComponent<ParticleSystem>();
            w.SetActive(false);
        }
        // The firing point and the throwing point are one transform, 1.5 up and 1 ahead.
        e.mojPunktWystrzalu = e.mojPunktWyrzutu = Child("pktWystrzalu", g.transform, 0, 1.5f, 1f).transform;
        e.mojeRzucaneBronie = thrown;
        e.rakieta = rocket;
        // Each prefab gets its own three effect prefabs, while gold, rocket and thrown are shared
        // by all.
        e.efektKrwi = Effect("krew");
        e.efektPodpalenia = Effect("ogien");
        e.efektTrucizny = Effect("trucizna");
        e.zloteKlocki = gold;
        return Engine.Asset(g);
    }

    // Resources and the enemy prefabs in the order that spawnPoint indexes them.
    static void RegisterAssets()
    {
        // Per tag: the draggable table item, the object to collect and the block to build.
        foreach (string tag in Blocks)
        {
            GameObject item = new GameObject(tag) { tag = tag };
            // The item's text label is handed to loadDataItemu; systemDragAndDrop makes the item
            // draggable.
            item.AddComponent<loadDataItemu>().txt = Label(tag, item.transform);
            item.AddComponent<systemDragAndDrop>();
            item.AddComponent<CanvasGroup>();
            Resources.Register("szescianyDoTabeli/" + tag, item);
            Resources.Register("szescianyDoZebrania/" + tag, new GameObject(tag));
            GameObject block = Block(tag);
            block.AddComponent<przyblizSzescian>();
            // This path is what upuszczenieItemu loads, by the dragged item's tag, when an item is
            // dropped in the world.
            Resources.Register("szescianyDoBudowania/" + tag, block);
        }
        // The rocket flies without gravity, the bomb falls.
        GameObject rocket = Projectile("rakieta", false), bomb = Projectile("bomba"), gold = Effect("zloteKlocki");
        // One shared set of four throwables for every enemy prefab.
        GameObject[] thrown = { Projectile("granat"), Projectile("koktajl"), Projectile("c4"), Projectile("topor") };
        const Enemy.rodzajPrzeciwnika man = Enemy.rodzajPrzeciwnika.Czlowiekiem, machine = Enemy.rodzajPrzeciwnika.CzolgiemLubHelikopterem;
        const Enemy.zachowniePrzeciwnika stand = Enemy.zachowniePrzeciwnika.StojeIStrzelam, chase = Enemy.zachowniePrzeciwnika.BiegneDoGraczaIStrzelam,
            hunt = Enemy.zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy;
        const Enemy.bronPrzecwinika pistol = Enemy.bronPrzecwinika.Pistolet;
        // Machines carry no hand weapon and a pistol gun; the Bombowcem kind gets the bomb and
        // every other kind the rocket, so "bombowiec1" drops bombs and "czolg1" fires rockets.
        Func<string, Enemy.rodzajPrzeciwnika, Enemy.zachowniePrzeciwnika, GameObject> machinePrefab = (n, k, b) => EnemyPrefab(n, k, b, pistol, null, k == Enemy.rodzajPrzeciwnika.Bombowcem ? bomb : rocket, thrown, gold);
        // Nineteen prefabs: indexes 0 to 8 are machines and 9 to 18 people, so reordering changes
        // what every spawn point produces.
        enemyPrefabs = new[] {
            machinePrefab("czolg1", machine, chase), machinePrefab("czolg2", machine, chase), machinePrefab("czolg3", machine, stand),
            machinePrefab("bombowiec1", Enemy.rodzajPrzeciwnika.Bombowcem, hunt), machinePrefab("bombowiec2", Enemy.rodzajPrzeciwnika.Bombowcem, hunt),
            machinePrefab("helikopter1", machine, stand), machinePrefab("helikopter2", machine, chase),
            machinePrefab("wyrzutnia1", Enemy.rodzajPrzeciwnika.WyrzutniaRakiet, stand), machinePrefab("wyrzutnia2", Enemy.rodzajPrzeciwnika.WyrzutniaRakiet, stand),
            EnemyPrefab("zombie_strzelec", man, stand, pistol, "pistolet", null, thrown, gold),
            EnemyPrefab("zombie_biegacz", man, Enemy.zachowniePrzeciwnika.BiegneDoGracza, Enemy.bronPrzecwinika.MieczSzeroki, "mieczSzeroki", null, thrown, gold),
            EnemyPrefab("zombie_m16", man, chase, Enemy.bronPrzecwinika.M16, "m16", null, thrown, gold),
            EnemyPrefab("zombie_lowca", man, hunt, Enemy.bronPrzecwinika.Shotgun, "shotgun", null, thrown, gold),
            EnemyPrefab("zombie_rzucajacy", man, Enemy.zachowniePrzeciwnika.StojeIRzucamPrzedmiotami, pistol, "granat", null, thrown, gold),
            EnemyPrefab("pokemon1", man, stand, pistol, "pistolet", null, thrown, gold),
            EnemyPrefab("pokemon2", man, chase, pistol, "pistolet", null, thrown, gold),
            EnemyPrefab("pokemon3", man, stand, Enemy.bronPrzecwinika.M16, "m16", null, thrown, gold),
            EnemyPrefab("pokemon4", man, chase, Enemy.bronPrzecwinika.Shotgun, "shotgun", null, thrown, gold),
            EnemyPrefab("pokemon5", man, Enemy.zachowniePrzeciwnika.BiegneDoGracza, Enemy.bronPrzecwinika.MieczSzeroki, "mieczSzeroki", null, thrown, gold),
        };
    }

    /// <summary>
    /// A 2.5 cube named and tagged alike; half its side, 1.25, is the height that sets one on the
    /// ground.
    /// </summary>
    static GameObject Block(string tag)
    {
        GameObject block = new GameObject(tag) { tag = tag };
        block.AddComponent<BoxCollider>().size = new Vector3(2.5f, 2.5f, 2.5f);
        return block;
    }

    /// <summary>
    /// Each slot holds one "uchwyt" child, so 4 gives slot0 to slot3.
    /// </summary>
    static Transform Table(string name, Transform parent, int slots)
    {
        Transform t = Child(name, parent).transform;
        for (int i = 0; i < slots; i++) Child("uchwyt", Child("slot" + i, t).transform);
        return t;
    }

    // The level: build scenes 0 and 1 are both this one.
    static void Build()
    {
        // Set first, so current is the new level from here on.
        Level l = current = new Level();
        GameObject ctrl = new GameObject("gameCtrl");
        instalujDane d = l.gameCtrl = ctrl.AddComponent<instalujDane>();
        poziomy p = l.levels = ctrl.AddComponent<poziomy>();
        d.zrodloDzwieku = ctrl.AddComponent<AudioSource>();
        d.wszystkieDzwieki = Placeholders<AudioClip>("dzwiek", 14);
        d.ammoSprite = Placeholders<Sprite>("amunicja", 15);
        d.liczbaPkt = Goal;

        Transform canvas = new GameObject("Canvas").transform;
        l.ui = Child("UIGry", canvas);
        Transform ui = l.ui.transform;
        // The HP text starts at "500 HP".
        d.hp = Label("hp", ui, "500 HP");
        d.monety = Label("monety", ui);
        d.ammoCount = Label("amunicja", ui);
        d.ammoImg = Child("ikonaAmunicji", ui).AddComponent<Image>();
        p.txt = Label("punkty", ui);
        // Level and instalujDane hold the same objects, so Program's shown checks see what the
        // scripts switch on and off.
        l.weaponTable = d.tabelaWyboruBroni = Child("tabelaWyboruBroni", ui);
        l.shopTable = d.tabelaSklepu = Child("tabelaSklepu", ui);
        d.cenaAmmoText = Label("cena", l.shopTable.transform);
        d.buyAmmoBtn = Child("kupAmmo", l.shopTable.transform).AddComponent<Button>();
        d.buyAmmoTxt = Label("napisKup", d.buyAmmoBtn.transform, "BUY");
        // Four tables of four slots; only the first two are kept on Level.
        l.items1 = d.tabelaItemow1 = Table("tabelaItemow1", ui, 4);
        l.items2 = d.tabelaItemow2 = Table("tabelaItemow2", ui, 4);
        d.tabelaItemow3 = Table("tabelaItemow3", ui, 4);
        d.tabelaItemowDolna = Table("tabelaItemowDolna", ui, 4);
        l.panel = Child("panelObrotu", ui).AddComponent<obrotItemu>();
        l.jumpButton = Child("skok", ui);
        // The world area's drop target; Program's drag command hands the drop to it.
        Child("obszarSwiata", canvas).AddComponent<upuszczenieItemu>();
        d.efektKrwiAnim = Child("efektKrwi", canvas).AddComponent<Animator>();
        // One animator serves both as instalujDane's and as poziomy's game-over effect.
        d.koniecGry = p.efektKoniecGry = Child("koniecGry", canvas).AddComponent<Animator>();
        GameObject completed = Child("lvlCompleted", canvas);
        l.lvlCompleted = p.lvlCompleted = completed.AddComponent<Animator>();
        completed.AddComponent<Text>();
        p.uiGry = l.ui;
        p.gameCtrl = d;

        // Tagged "Player"; instalujDane knows it as postacGlowna.
        GameObject player = l.player = d.postacGlowna = new GameObject("postac") { tag = "Player" };
        player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        d.animatorGlownejPostaci = player.AddComponent<Animator>();
        mainCharacterCtrl m = l.character = player.AddComponent<mainCharacterCtrl>();
        m._speedMovement = 5;
        m.skok = l.jumpButton;
        m.UIGry = l.ui;
        // The death camera waits inactive.
        m.cameraDie = new GameObject("kameraSmierci");
        m.cameraDie.AddComponent<Camera>();
        m.cameraDie.SetActive(false);
        strzelajZbroni s = l.weapons = player.AddComponent<strzelajZbroni>();
        // Points for shots, thrown weapons and rockets, 1.5 up and ahead of the player; the
        // rocket's is 0.3 to the side.
        s.pktWystrzalu = Child("pktWystrzalu", player.transform, 0, 1.5f, 0.6f).transform;
        s.pktUtworzeniaBroni = Child("pktUtworzeniaBroni", player.transform, 0, 1.5f, 1.2f).transform;
        s.pktUtworzeniaRakiety = Child("pktUtworzeniaRakiety", player.transform, 0.3f, 1.5f, 1.2f).transform;
        s.obiektyDoRzucania = new[] { Projectile("noz"), Projectile("granat"), Projectile("koktajl"), Projectile("trucizna"), Projectile("c4"), Projectile("rakieta", false) };
        d.wszystkieBronieGracza = Child("bronie", player.transform, 0, 1.2f, 0.4f).transform;
        // Every name in Weapons gets an inactive child under the holder, so choosing a weapon has
        // an object to show.
        foreach (string w in Weapons)
        {
            GameObject weapon = Child(w, d.wszystkieBronieGracza);
            if (Guns.Contains(w)) Child("efekt", weapon.transform).AddComponent<ParticleSystem>();
            weapon.SetActive(false);
        }
        // 3 up and 6 behind, tilted 15 degrees down; the MainCamera tag is what Camera.main finds,
        // and upuszczenieItemu casts the drop ray from it.
        GameObject camera = Child("Main Camera", player.transform, 0, 3, -6);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.localRotation = Quaternion.Euler(15, 0, 0);

        // A 400 by 400 slab whose top face is at height 0.
        BoxCollider ground = new GameObject("ziemia").AddComponent<BoxCollider>();
        ground.size = new Vector3(400, 1, 400);
        ground.center = new Vector3(0, -0.5f, 0);
        // At height 1.25 each 2.5 block rests on the ground.
        Block(Blocks[0]).transform.position = new Vector3(8, 1.25f, 4);
        Block(Blocks[1]).transform.position = new Vector3(-8, 1.25f, 8);

        // A trigger 6 by 3 by 6, raised 1.5 so it spans heights 0 to 3, around the door at x -12.
        GameObject doorway = new GameObject("drzwiWejscie");
        doorway.transform.position = new Vector3(-12, 0, 0);
        BoxCollider area = doorway.AddComponent<BoxCollider>();
        area.isTrigger = true;
        area.center = new Vector3(0, 1.5f, 0);
        area.size = new Vector3(6, 3, 6);
        otworzDrzwi door = l.door = doorway.AddComponent<otworzDrzwi>();
        door.drzwi = Child("drzwi", doorway.transform, 0, 1.5f, 0);
        door.bc1 = door.drzwi.AddComponent<BoxCollider>();
        door.bc1.size = new Vector3(0.2f, 3, 2);
        door.bc2 = door.drzwi.AddComponent<BoxCollider>();
        door.bc2.size = new Vector3(0.2f, 3, 2);

        // All spawn points share these six skins.
        Texture[] skins = Placeholders<Texture>("skora", 6);
        Action<spawnPoint.rodzajJednostki, float, float> spawn = (kind, x, z) =>
        {
            GameObject g = new GameObject("spawn" + kind);
            g.transform.position = new Vector3(x, 0, z);
            spawnPoint sp = l.spawns[kind] = g.AddComponent<spawnPoint>();
            sp.wyborJednostki = kind;
            sp.wszystkieJednostki = enemyPrefabs;
            sp.postacieTex = skins;
            // On when Start got no kinds or got this kind, e.g. Start(Czolgi) leaves only
            // "spawnCzolgi" active.
            g.SetActive(kept.Length == 0 || kept.Contains(kind));
        };
        // Ten spawn points, one per kind.
        spawn(spawnPoint.rodzajJednostki.MCSkins1, 0, -35);
        spawn(spawnPoint.rodzajJednostki.MCSkins2, 25, -35);
        spawn(spawnPoint.rodzajJednostki.MCSkins3, -25, -35);
        spawn(spawnPoint.rodzajJednostki.MCSkins4, 0, 10);
        spawn(spawnPoint.rodzajJednostki.MCSkins5, 40, -50);
        spawn(spawnPoint.rodzajJednostki.Pokemon1, -40, -50);
        spawn(spawnPoint.rodzajJednostki.Czolgi, 30, 20);
        spawn(spawnPoint.rodzajJednostki.Helikoptery, -30, 20);
        spawn(spawnPoint.rodzajJednostki.Bombowce, 60, 20);
        spawn(spawnPoint.rodzajJednostki.WyrzutnieRakiet, -60, 20);
    }
}
