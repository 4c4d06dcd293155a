/*
 * Builds the game's whole scene in code and fills the scripts' inspector fields. A static cache
 * hands out blank materials, meshes and sprites by type and name, and small helpers each create
 * one node under a parent and add one component. CreatePrefabs makes the prefab objects, and Build
 * creates every scene object and wires GameController, Admins, Control, LevelBased and the UI
 * scripts to them. CreatePrefabs has to run before Build, because Build passes its static prefab
 * fields on to Admins and LevelBased. Many nodes matter through their exact names, tags or child
 * positions.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the Unity editor's saved scene: the objects, components, child order, tags, names
/// and inspector wiring that the scripts look up. The art is blank: materials, meshes and sprites by
/// name only.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Keys join the type name and the asset name. Mesh("sphere") is stored under "Meshsphere" and
    /// never meets a material called "sphere", while repeated Mat("floor") calls return the one
    /// instance. The dictionary is static, so assets outlive a single Build.
    /// </summary>
    static Dictionary<string, Object> assets = new Dictionary<string, Object>();
    /// <summary>
    /// These fields, and the particle systems on the next line, are set by CreatePrefabs and read
    /// only in Build. Until CreatePrefabs runs they are null, and Build would pass nulls on.
    /// </summary>
    static GameObject plusScore, boomwave, sphere;
    static ParticleSystem particles, particlesLittle;

    public static Material Mat(string name) => Asset(name, () => new Material(name));
    public static Mesh Mesh(string name) => Asset(name, () => new Mesh { name = name });
    static Sprite Sprite(string name) => Asset(name, () => new Sprite { name = name });

    /// <summary>
    /// The create delegate runs only on the first request for a type and name. The assignment
    /// expression both stores and returns the new object. A cache hit always casts, since the key
    /// carries typeof(T).Name.
    /// </summary>
    static T Asset<T>(string name, System.Func<T> create) where T : Object =>
        (T)(assets.TryGetValue(typeof(T).Name + name, out var found) ? found : assets[typeof(T).Name + name] = create());

    /// <summary>
    /// Passing false to SetParent keeps x, y, z as offsets local to the parent; a null parent
    /// leaves the node at the scene root. The tag is set only when given, and SetActive comes last,
    /// so an inactive node still gets its position and tag.
    /// </summary>
    public static GameObject Node(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true)
    {
        var node = new GameObject(name);
        node.transform.SetParent(parent?.transform, false);
        node.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) node.tag = tag;
        node.SetActive(active);
        return node;
    }

    /// <summary>
    /// A trigger by default; pass false for a solid collider, as the hole body and the level pieces
    /// use.
    /// </summary>
    public static SphereCollider Sphere(GameObject node, float radius, bool trigger = true)
    {
        var collider = node.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        var picture = Node(name, parent, active: active).AddComponent<Image>();
        picture.sprite = Sprite(sprite);
        return picture;
    }

    /// <summary>
    /// Each action becomes its own onClick listener, run in the given order, so TapToStart calls
    /// SetMenu before SetMove. Returning the node rather than the Button lets callers add an Image
    /// or hang a Label under it.
    /// </summary>
    static GameObject Press(string name, GameObject parent, params UnityAction[] actions)
    {
        var button = Node(name, parent).AddComponent<Button>();
        foreach (var action in actions) button.onClick.AddListener(action);
        return button.gameObject;
    }

    /// <summary>
    /// The Destroyer is added only when destroyAfter is positive, so the default 0 gives a lasting
    /// system. Callers take .gameObject when they need the node.
    /// </summary>
    static ParticleSystem Particles(string name, GameObject parent = null, float destroyAfter = 0)
    {
        var node = Node(name, parent);
        node.AddComponent<ParticleSystemRenderer>();
        if (destroyAfter > 0) node.AddComponent<Destroyer>().timeToDestroy = destroyAfter;
        return node.AddComponent<ParticleSystem>();
    }

    /// <summary>The prefabs the scene refers to, kept out of it until instantiated.</summary>
    public static void CreatePrefabs()
    {
        plusScore = Node("plusScore");
        plusScore.AddComponent<Image>().sprite = Sprite("plusBall");
        plusScore.AddComponent<Destroyer>().timeToDestroy = 1;
        particles = Particles("Particles", null, 1);
        particlesLittle = Particles("ParticlesLittle", null, 1);
        boomwave = Particles("boomwave").gameObject;
        sphere = Node("sphere");
        sphere.AddComponent<MeshFilter>().mesh = Mesh("sphere");
        sphere.AddComponent<MeshRenderer>().material = Mat("blast");
        foreach (var prefab in new[] { plusScore, particles.gameObject, particlesLittle.gameObject, boomwave, sphere }) Engine.MakePrefab(prefab);
    }

    /// <summary>Every build index holds the same scene.</summary>
    public static string Build(int buildIndex)
    {
        var controller = Node("GameController").AddComponent<GameController>();
        Levels.Fill(Node("AsyncArrays").AddComponent<AsyncArrays>());
        var ads = Node("AdsManager").AddComponent<AdsManager>();
        // Host.Click selects each clicked button through EventSystem.current, so it must be set
        // before any click.
        EventSystem.current = Node("EventSystem").AddComponent<EventSystem>();

        // Camera: Admins sits on it; its Animator's "play" clip ends in the event RestartNext.
        var rig = Node("CameraRig");
        // The camera sits at local (0, 9, -11) under the rig. Build later gives the rig to
        // LevelBased as camParPar, and this camera's Animator becomes LevelBased.camAnimator.
        var camera = Node("Main Camera", rig, 0, 9, -11, tag: "MainCamera");
        camera.AddComponent<Camera>();
        var cameraAnimator = camera.AddComponent<Animator>();
        cameraAnimator.SetClip("play", 1, "RestartNext");
        camera.AddComponent<CameraShaker>();
        var admins = camera.AddComponent<Admins>();
        admins.asource = camera.AddComponent<AudioSource>();

        // World
        var bb1 = Node("bb1");
        var bb2 = Node("bb2");
        var platform = Node("Platform");
        // The platform's kinematic Rigidbody is also LevelBased.planeFloor. Its MeshFilter doubles
        // as controller.bb1Replace, so that field starts out holding the bb1Plane mesh.
        var floor = platform.AddComponent<Rigidbody>();
        floor.isKinematic = true;
        controller.bb1Replace = platform.AddComponent<MeshFilter>();
        controller.bb1Replace.mesh = Mesh("bb1Plane");
        platform.AddComponent<MeshRenderer>().material = Mat("floor");
        // ToArray builds goMesh1 and goMesh2 once, in that order, as children of bb1, so indexes 0
        // and 1 below name those two nodes.
        var goMeshes = new[] { "goMesh1", "goMesh2" }.Select(n =>
        {
            var go = Node(n, bb1);
            go.AddComponent<MeshFilter>().mesh = Mesh(n);
            return go;
        }).ToArray();
        var rings = new[] { "Ring1", "Ring2" }.Select(n => Node(n, platform).AddComponent<MeshRenderer>()).ToArray();
        // The borders mark the play area, fixed in the world while the platform turns and moves.
        var borderX = Node("BorderX", null, 4);
        var borderZ = Node("BorderZ", null, 0, 0, 7);
        controller.camera = camera;
        controller.bb1 = bb1;
        controller.bb2 = bb2;
        controller.meshSize = platform;
        controller.bb2MeshSize = 1.3f;
        controller.goMesh1 = goMeshes[0];
        controller.goMesh2 = goMeshes[1];
        controller.meshForGo = Mesh("goShared");
        controller.bb2Plane = Mesh("bb2Plane");

        // The hole: its mouth lets pieces fall, the magnet pulls them down, the collector below counts them.
        // The collector and the closed hole's bomb catcher are wide enough to meet what fell in after the
        // hole moved on.
        var target = Node("HoleTarget", null, 0, 0, -4);
        var hole = Node("Hole", null, 0, 0, -4);
        var holeBody = hole.AddComponent<Rigidbody>();
        holeBody.isKinematic = true;
        // The hole's own sphere, radius 0.5, is solid. The mouth, magnet, container, bomb catcher
        // and collector spheres are all triggers.
        Sphere(hole, 0.5f, false);
        var control = hole.AddComponent<Control>();
        control.rb = holeBody;
        control.invGO = target.transform;
        control.borderX = borderX.transform;
        control.borderZ = borderZ.transform;
        admins.holeApart = Node("HoleApart", hole);
        admins.holeApart.AddComponent<MeshRenderer>().material = Mat("hole");
        // HoleClosed starts inactive and holds Container and BombCatcher, so neither trigger takes
        // part until it is switched on, while HoleApart shows.
        admins.holeClosed = Node("HoleClosed", hole, active: false);
        var container = Node("Container", admins.holeClosed, 0, -1.5f);
        Sphere(container, 1.5f);
        // Container's trigger has radius 1.5 around local y -1.5. Its Bottom point sits one unit
        // below that centre, 2.5 below the hole.
        container.AddComponent<DeathOnExit>().bottomPoint = Node("Bottom", container, 0, -1).transform;
        // Centre 5.5 below the hole and radius 5, so it reaches from 10.5 below up to 0.5 below
        // the hole, and 5 units to each side.
        Sphere(Node("BombCatcher", admins.holeClosed, 0, -5.5f), 5).gameObject.AddComponent<CollForBomb>();
        var mouth = Node("Mouth", hole);
        Sphere(mouth, 1);
        var objectsCtrl = mouth.AddComponent<ObjectsCtrl>();
        objectsCtrl.LayerOnEnter = 9;
        objectsCtrl.LayerOnExit = 8;
        var magnet = Node("Magnite", hole);
        Sphere(magnet, 1);
        var magnite = magnet.AddComponent<Magnite>();
        magnite.ps = Particles("MagnetParticles", magnet).gameObject;
        Particles("Sparks", magnite.ps);
        magnite.fever = Node("Fever", magnet, active: false);
        // Radius 8 around y -9 covers from 17 units below the hole up to 1 below it. LevelBased
        // sits on this node and gets most of its fields further down.
        var collector = Node("Collector", hole, 0, -9);
        Sphere(collector, 8);
        var level = collector.AddComponent<LevelBased>();
        level.standardHole = Node("StandardHole", hole);
        level.unitaz = Node("Unitaz", hole, active: false);

        // Canvas
        var canvas = Node("Canvas");
        var canvasAnimator = canvas.AddComponent<Animator>();
        admins.canvas = canvas;
        admins.bg = Picture("bg", canvas, "background").gameObject;
        admins.startUI = Node("StartUI", canvas);
        Label("Level (1)", admins.startUI);
        level.levelStart = Label("LevelStart", admins.startUI);
        level.scoreStart = Label("ScoreStart", admins.startUI);
        ads.buttonNoADS = new List<GameObject> { Picture("NoAdsIcon", admins.startUI, "noAds").gameObject };

        admins.menu = Node("Menu", canvas);
        admins.pages = Node("Pages", admins.menu).transform;
        admins.firstPage = Picture("FirstPage", admins.pages.gameObject, "world1").transform;
        admins.secondPage = Picture("SecondPage", admins.pages.gameObject, "world2").transform;
        admins.thirdPage = Picture("ThirdPage", admins.pages.gameObject, "world3").transform;
        admins.rightArrow = Press("RightArrow", admins.menu, admins.PageRight);
        admins.leftArrow = Press("LeftArrow", admins.menu, admins.PageLeft);
        admins.leftArrow.SetActive(false);
        Press("Play", admins.menu, admins.Play);
        Press("ShowCross", admins.menu, admins.ShowCross);
        Press("HideCross", admins.menu, admins.HideCross);
        Press("SoundPlay", admins.menu, admins.SoundPlay);
        // StartUISEt takes a bool, so a lambda wraps it to fit UnityAction.
        Press("StartUI", admins.menu, () => admins.StartUISEt(true));

        admins.game = Node("Game", canvas);
        var panel = Node("PanelUI", admins.game);
        var panelUI = panel.AddComponent<PanelUI>();
        panelUI.levelCurrent = Label("LevelCurrent", panel);
        panelUI.levelNext = Label("LevelNext", panel);
        // One Label serves as both LevelBased.currentScore and PanelUI.currentScore. The progress
        // bar and the crystals counter below are shared the same way.
        level.currentScore = panelUI.currentScore = Label("Score", panel, "0");
        panelUI.currentScore.gameObject.AddComponent<CollisionLerp>();
        panelUI.one = Picture("One", panel, "world");
        panelUI.two = Picture("Two", panel, "world");
        panelUI.three = Picture("Three", panel, "world");
        level.sl = panelUI.sl = Picture("Progress", panel, "bar");
        panelUI.sl.fillAmount = 0;
        panelUI.currentMirok = Sprite("worldCurrent");
        panelUI.closedMirok = Sprite("worldClosed");
        panelUI.open = Sprite("worldOpen");
        Press("TapToStart", admins.game, admins.SetMenu, admins.SetMove);
        Press("Home", admins.game, admins.ResetMenu);
        level.crystalsTxt = admins.crystalsTxt = Label("Crystals", canvas, "0");
        admins.crystalsTxt.gameObject.AddComponent<Animator>();

        // NextUI and LoseUI start inactive, and Host.Print skips an inactive node with all its
        // children. Their contents stay out of the show output until a script activates them.
        admins.nextUI = Node("NextUI", canvas, active: false);
        level.numlevel = Label("LevelNumber", admins.nextUI);
        level.scoreTxt = Label("WinScore", admins.nextUI);
        level.bestScore = Label("WinBest", admins.nextUI);
        Label("cleared", admins.nextUI, "Cleared");
        // This BUYNOADS and the one in LoseUI share a name and a listener, so clicking either by
        // name calls ads.BuyNoAds.
        Press("BUYNOADS", admins.nextUI, ads.BuyNoAds);
        Press("Next", admins.nextUI, level.StartAnim);

        admins.loseUI = Node("LoseUI", canvas, active: false);
        Label("youlose", admins.loseUI);
        level.loseScore = Label("LoseScore", admins.loseUI);
        level.loseBest = Label("LoseBest", admins.loseUI);
        level.loseCleared = Label("LoseCleared", admins.loseUI);
        Press("BUYNOADS", admins.loseUI, ads.BuyNoAds);
        Press("RestartLose", admins.loseUI, admins.RestartLose);
        Press("Restart", admins.loseUI, admins.Restart);

        // Revive window: Rewive places children 0, 3, 4, 5, hides 1 and labels the close button 6.
        var reviveNode = Node("Rewive", canvas);
        reviveNode.AddComponent<Animation>();
        var rewive = reviveNode.AddComponent<Rewive>();
        rewive.rewiveWindow = Node("RewiveWindow", reviveNode, active: false);
        // The window's children must stay in this order for the indexes above: 0 Countdown, 1
        // OldTitle, 2 Title, 3 BuyRevive, 4 UseRevive, 5 Revive, 6 NoThanks. Any node inserted
        // here shifts them.
        Picture("Countdown", rewive.rewiveWindow, "timer");
        Label("OldTitle", rewive.rewiveWindow);
        Label("Title", rewive.rewiveWindow, "Revive?");
        rewive.buyRevive = Press("BuyRevive", rewive.rewiveWindow, rewive.BuyRevive);
        rewive.useRevive = Press("UseRevive", rewive.rewiveWindow, rewive.UseRevivePremium);
        // Count hangs under UseRevive, not under the window, so it leaves the child numbering
        // alone.
        rewive.txt = Label("Count", rewive.useRevive);
        Press("Revive", rewive.rewiveWindow, rewive.ShowAndRevive);
        Label("Label", Press("NoThanks", rewive.rewiveWindow, rewive.Lose));

        // Settings: Admins removes child 5 at each start, a loss removes the next, Hide hides child 5.
        var settings = Node("Settings", canvas);
        var parameters = settings.AddComponent<Parameters>();
        // Press returns the button's node, so the Image goes on the button itself and is kept
        // beside the on and off sprites set below.
        parameters.soundButton = Press("SoundButton", settings, parameters.SoundChange).AddComponent<Image>();
        parameters.vibroButton = Press("VibroButton", settings, parameters.VibroChange).AddComponent<Image>();
        parameters.soundOn = Sprite("soundOn");
        parameters.soundOff = Sprite("soundOff");
        parameters.vibroOn = Sprite("vibroOn");
        parameters.vibroOff = Sprite("vibroOff");
        Press("GDPRButton", settings, ads.ShowGDPR);
        Press("RestoreButton", settings, ads.RestorePurchases);
        Press("NoAdsButton", settings, ads.BuyNoAds);
        // Counting SoundButton as 0, Extra1 is child 5 and Extra2 child 6, ahead of HideButton at
        // 7. Adding a button above them changes which child those removals reach.
        Label("Extra1", settings);
        Label("Extra2", settings);
        Press("HideButton", settings, ads.Hide);

        var perfectNode = Node("Perfect", canvas);
        var perfect = perfectNode.AddComponent<PerfectManager>();
        perfect.animation = perfectNode.AddComponent<Animation>();
        perfect.animation.length = 0.5f;
        perfect.texts = Enumerable.Range(1, 3).Select(i => Label("Perfect" + i, perfectNode).gameObject).ToList();

        var shop = Node("Shop", canvas);
        admins.ss = shop.AddComponent<ShopSystem>();
        admins.ss.prices = new[] { 1, 5, 20 };
        // buyMarks follows the order of prices, and ShopSystem.CheckToBuy pairs the two by index.
        // Each price gets a label such as Item5 reading "5 crystals", with a BuyMark under it.
        // With 5 saved crystals, the marks for 1 and 5 show and the one for 20 hides.
        admins.ss.buyMarks = admins.ss.prices.Select(p => Picture("BuyMark", Label("Item" + p, shop, p + " crystals").gameObject, "buy").gameObject).ToArray();

        admins.rgpd = Node("Consent", canvas);
        Label("ConsentText", admins.rgpd, "We use data for ads.");
        admins.loadScreen = Node("LoadScreen", canvas, active: false);
        admins.loadImg = Picture("LoadBar", admins.loadScreen, "bar");
        admins.loadImg.fillAmount = 0;
        var bonus = Node("Bonus", canvas, tag: "bonusLevel");
        bonus.AddComponent<Animation>();
        Picture("BonusBanner", bonus, "bonus");
        Label("BonusText", bonus);
        Node("TMPText", canvas).AddComponent<TextMeshProUGUI>().text = "TextMeshPro";

        var debug = Node("Debug", canvas);
        // Each debug button can be reached from the console by its name, as in "click
        // ListObjects".
        Press("ListObjects", debug, ads.Test);
        Press("ListAnimations", debug, level.Query);
        Press("HideTMP", debug, controller.Test);
        Press("Interstitial", debug, ads.ShowInterstitial);
        Press("ForcedInterstitial", debug, ads.ShowForcedInterstitial);
        Press("Previous", debug, admins.RestartPrev);
        Press("ResetProgress", debug, admins.RestartZero);

        // The rest of LevelBased's and Admins' inspector wiring.
        admins.blocksMaterial = new[] { Mat("blockRed"), Mat("blockGreen"), Mat("blockBlue") };
        admins.bombTransparent = Mat("bombTransparent");
        admins.detorMaterial = Mat("detonatorTransparent");
        admins.plusScore = plusScore;
        level.polya = rings;
        level.plane1 = Node("Plane1").transform;
        // Plane2 lies 30 units along z from Plane1. PointForPar is likewise 30 units along z from
        // the camera's starting point, at the same height of 9.
        level.plane2 = Node("Plane2", null, 0, 0, 30).transform;
        level.camParPar = rig;
        level.pointForPar = Node("PointForPar", null, 0, 9, 19);
        level.camAnimator = cameraAnimator;
        level.canvasAnimator = canvasAnimator;
        // StolbParticles is a child of the hole and follows it, while EndParticles and Konfeti are
        // scene roots.
        level.stolbPs = Particles("StolbParticles", hole);
        level.endPs = Particles("EndParticles");
        level.endKonfeti = Particles("Konfeti");
        level.invRot = Node("InvRot").transform;
        level.planeFloor = floor;
        level.sphere = sphere;
        level.boomwave = boomwave;
        level.ps = particles;
        level.pslittle = particlesLittle;
        level.particles = Mat("particles");
        return "Game";
    }
}
