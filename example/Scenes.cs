/*
 * Builds each scene's objects in code, the way the scene would hold them, and keeps the latest
 * built objects in static fields for the tests to reach. Start clears the engine host and installs
 * the scene names and Build. From then on SceneManager.LoadScene calls Build with the loaded
 * scene, which picks what to build by its build index. Menu and Stage do all their work in their
 * constructors: Make creates each object, AddComponent attaches scripts, and Set fills a script's
 * fields by name through reflection, returning the script so calls chain. Objects are made before
 * the scripts that refer to them, so each reference exists when it is set.
 */
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: each scene's objects, built as the scene holds them, with their fields set as
/// the scene sets them. Build order: the intro, the main menu, then the levels.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The index in this array is the build index. LoadScene by name looks the name up here, so
    /// "Level1" loads as index 2 and "Level2" as 3.
    /// </summary>
    public static readonly string[] Names = { "Intro", "MainMenu", "Level1", "Level2" };

    /// <summary>
    /// Each holds the objects from the last build of its scene. Loading another scene destroys
    /// those objects but leaves the field pointing at them.
    /// </summary>
    public static SpriteRenderer Intro;
    public static Menu MainMenu;
    public static Stage Level;

    /// <summary>
    /// Must run before the first LoadScene. Reset destroys and forgets all objects and coroutines,
    /// zeroes time and touches, clears the active scene, and points persistentDataPath at
    /// saveFolder, creating that folder. Scenes and Build are set after it.
    /// </summary>
    public static void Start(string saveFolder)
    {
        EngineHost.Reset(saveFolder);
        EngineHost.Scenes = Names;
        EngineHost.Build = Build;
    }

    public static void Build(Scene scene)
    {
        // Index 0 builds the intro and 1 the menu. Any other index builds a Stage: index 2 with
        // inventory {2, 0, 0, 0} and one rocket, every other index with {1, 1, 0, 0} and two
        // rockets.
        if (scene.buildIndex == 0)
        {
            Intro = Make("Intro").AddComponent<SpriteRenderer>();
            Intro.sprite = new Sprite { name = "intro0" };
            Intro.gameObject.AddComponent<AnimationEnd>();
        }
        else if (scene.buildIndex == 1) MainMenu = new Menu();
        else Level = scene.buildIndex == 2 ? new Stage(new[] { 2, 0, 0, 0 }, 1) : new Stage(new[] { 1, 1, 0, 0 }, 2);
    }

    /// <summary>
    /// x and y are world coordinates. The position is set before parenting, and the stub's
    /// SetParent keeps an object's world position.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y);
        // The bool conversion treats a null parent and a destroyed one alike, leaving the object
        // at the root.
        if (parent) g.transform.SetParent(parent.transform);
        // This runs before the caller adds any script. A script added to an inactive object
        // therefore gets neither Awake nor OnEnable until the object and its parents are active.
        g.SetActive(active);
        return g;
    }
}

/// <summary>
/// Main menu: four panels under one canvas, with only MainPanel active. The same four panels are
/// handed to MainUi and to the credits Swipe, and a grid of six level buttons sits inside the
/// hidden Levels panel.
/// </summary>
public class Menu
{
    public readonly MainUi Ui;
    public readonly LiveData LiveData;
    public readonly GameObject Levels, MainPanel, Credits, CreditsEx;
    public readonly Swipe CreditsScroll;
    public readonly Swipe1 Grid;
    public readonly Level[] Buttons = new Level[6];
    public readonly Sprite Open = new Sprite { name = "open" }, Locked = new Sprite { name = "locked" };

    public Menu()
    {
        // Made first, on an active object, so its Awake runs inside AddComponent before any other
        // menu script exists.
        LiveData = Scenes.Make("LiveData").AddComponent<LiveData>();
        var camera = Scenes.Make("Main Camera").AddComponent<Camera>();
        camera.pixelHeight = 2160;
        var canvas = Scenes.Make("Canvas");
        MainPanel = Scenes.Make("MainPanel", canvas);
        Levels = Scenes.Make("Levels", canvas, false);
        Credits = Scenes.Make("Credits", canvas, false);
        CreditsEx = Scenes.Make("Credits_ex", canvas, false);
        // Set throws a NullReferenceException for a field name the script does not declare, since
        // GetField then returns null.
        Ui = canvas.AddComponent<MainUi>().Set("Levels", Levels).Set("MainPanel", MainPanel).Set("Credits", Credits).Set("Credits_ex", CreditsEx);
        CreditsScroll = Credits.AddComponent<Swipe>().Set("animation_speed", 400f)
            .Set("Levels", Levels).Set("MainPanel", MainPanel).Set("Credits", Credits).Set("Credits_ex", CreditsEx);

        // Levels is inactive, so the grid and its buttons stay inactive, and their scripts
        // unawakened, until Levels is shown.
        var grid = Scenes.Make("Grid", Levels);
        var layout = grid.AddComponent<GridLayoutGroup>();
        layout.cellSize = new Vector2(180, 180);
        layout.spacing = new Vector2(20, 20);
        Grid = grid.AddComponent<Swipe1>();
        Grid.cam = camera;
        for (int i = 0; i < Buttons.Length; i++)
        {
            var button = Scenes.Make("Level" + (i + 1), grid);
            button.AddComponent<Image>();
            Scenes.Make("AdLock", button);
            // Buttons are named Level1 to Level6. Each gets an Image, an AdLock child and a Level
            // script whose pics are Open, then Locked.
            Buttons[i] = button.AddComponent<Level>().Set("pics", new[] { Open, Locked });
        }
    }
}

/// <summary>
/// A level: cameras, audio, a free-look body held in a boundary, and the canvas panels and
/// controls. It makes one rocket, unit label and zombie per rocket, plus the LevelControler that is
/// given the rockets and the win and loss panels.
/// </summary>
public class Stage
{
    public readonly LevelControler Controler;
    public readonly GameUi Ui;
    public readonly CamSwitch Switch;
    public readonly JoyStick Stick;
    public readonly Transform StickBase;
    public readonly AudioManager Audio;
    public readonly GameObject PausePanel, ShopPanel, MainPanel, ShopButton, WinPanel, LoosePanel, PanelSwipe;
    public readonly CinemachineVirtualCamera RocketCam;
    public readonly Camera Camera;
    public readonly Rigidbody2D FreeLook;
    public readonly FreeLookScript FreeLookDrag;
    public readonly ParticleSystem Smoke;
    public readonly GameObject[] Rockets;
    public readonly TextMeshProUGUI[] Units;
    public readonly List<Zombie> Zombies = new();
    public readonly Sprite RocketView = new Sprite { name = "rocket view" }, FreeView = new Sprite { name = "free look" };

    /// <summary>
    /// inventory goes to the LevelControler unchanged. rockets fixes how many rockets, unit labels
    /// and zombies are made.
    /// </summary>
    public Stage(int[] inventory, int rockets)
    {
        Camera = Scenes.Make("Main Camera").AddComponent<Camera>();
        RocketCam = Scenes.Make("RocketCam").AddComponent<CinemachineVirtualCamera>();
        // The tests read priority 2 as the rocket view and 0 as free look.
        RocketCam.Priority = 2;
        var audio = Scenes.Make("AudioManager");
        // Each call adds a fresh AudioSource to the one AudioManager object, so the six sounds get
        // six separate sources.
        AudioSource Source() => audio.AddComponent<AudioSource>();
        Audio = audio.AddComponent<AudioManager>();
        Audio.RocketTrust = Source();
        Audio.Explosion1 = Source();
        Audio.Explosion2 = Source();
        Audio.Explosion3 = Source();
        Audio.Explosion4 = Source();
        Audio.BackGroundM = Source();

        var boundry = Scenes.Make("Boundry").AddComponent<PolygonCollider2D>();
        // A rectangle from x -30 to 30 and y -10 to 30, which is handed to FreeLookBoundry.
        boundry.points = new[] { new Vector2(-30, 30), new Vector2(30, 30), new Vector2(30, -10), new Vector2(-30, -10) };
        FreeLook = Scenes.Make("FreeLook").AddComponent<Rigidbody2D>();
        FreeLook.gameObject.AddComponent<FreeLookBoundry>().Set("Boundry", boundry).Set("MainCam", Camera);

        var canvas = Scenes.Make("Canvas");
        // Only MainPanel and ShopButton start active. The other panels stay hidden until the UI
        // scripts show them.
        PausePanel = Scenes.Make("PausePanel", canvas, false);
        ShopPanel = Scenes.Make("ShopPanel", canvas, false);
        ShopPanel.AddComponent<Animator>();
        MainPanel = Scenes.Make("MainPanel", canvas);
        ShopButton = Scenes.Make("ShopButton", canvas);
        LoosePanel = Scenes.Make("LoosePanel", canvas, false);
        WinPanel = Scenes.Make("WinPanel", canvas, false);
        WinPanel.AddComponent<WinPanelEnabled>().Set("PausePanel", PausePanel).Set("ShopPanel", ShopPanel).Set("MainPanel", MainPanel);
        PanelSwipe = Scenes.Make("PanelSwipe", canvas, false);
        FreeLookDrag = PanelSwipe.AddComponent<FreeLookScript>().Set("MainCamera", Camera).Set("RB", FreeLook.gameObject);

        // The base sits at (200, 200) on the canvas and the knob starts at the origin. The tests
        // find the knob placed relative to this base, within sensarea 100.
        StickBase = Scenes.Make("JoyStickBase", canvas, x: 200, y: 200).transform;
        Stick = Scenes.Make("JoyStick", canvas).AddComponent<JoyStick>().Set("recttransform", StickBase).Set("sensarea", 100f);
        var button = Scenes.Make("CamSwitch", canvas);
        button.AddComponent<Image>().sprite = RocketView;
        // sprites are ordered rocket view, then free view, matching the Image's starting sprite
        // RocketView.
        Switch = button.AddComponent<CamSwitch>().Set("RocketCam", RocketCam).Set("Camera", Camera.transform).Set("RB", FreeLook.transform)
            .Set("sprites", new[] { RocketView, FreeView }).Set("JoyStick", Stick.gameObject).Set("PanelSwipe", PanelSwipe);
        Ui = Scenes.Make("GameUi").AddComponent<GameUi>().Set("PausePanel", PausePanel).Set("ShopPanel", ShopPanel)
            .Set("MainPanel", MainPanel).Set("ShopButton", ShopButton).Set("Switcher", Switch).Set("RocketCam", RocketCam);

        // One particle system is shared by every rocket's RocketExplosion.
        Smoke = Scenes.Make("Smoke").AddComponent<ParticleSystem>();
        Rockets = new GameObject[rockets];
        Units = new TextMeshProUGUI[rockets];
        for (int i = 0; i < rockets; i++)
        {
            Units[i] = Scenes.Make("Units", canvas).AddComponent<TextMeshProUGUI>();
            // Rocket i starts inactive at x = 3i, for example at x 0 and 3 when there are two, and
            // gets its own unit label.
            Rockets[i] = Scenes.Make("Rocket", active: false, x: 3 * i);
            Rockets[i].AddComponent<Rigidbody2D>();
            Rockets[i].AddComponent<Collider2D>();
            Rockets[i].AddComponent<RocketExplosion>().Set("radius", 3f).Set("explosion_effect", Smoke).Set("CamSwitch", Switch)
                .Set("Units", Units[i]).Set("explosionSmoke", 30);
            Rockets[i].AddComponent<RocketMovment>().Set("angularspeed", 5f).Set("forwardforce", 20f).Set("speedlimit", 10f)
                .joystick_script = Stick;
        }
        // Built after the rockets. RocketsInventory and Rockets are plain fields assigned after
        // AddComponent, so the controller's Awake has already run without them; its Start, called
        // in the first Frame, sees them.
        Controler = Scenes.Make("LevelControler").AddComponent<LevelControler>().Set("WinPanel", WinPanel).Set("LoosePanel", LoosePanel);
        Controler.RocketsInventory = inventory;
        Controler.Rockets = Rockets;
        // One zombie per rocket, alternating sides at height 8: (6, 8), then (-6, 8), then (6, 8)
        // again.
        for (int i = 0; i < rockets; i++) AddZombie(i % 2 == 0 ? 6 : -6, 8);
    }

    /// <summary>
    /// Children are made in a fixed order, Body as child 0 and Parts as child 1, which the tests
    /// rely on through GetChild.
    /// </summary>
    void AddZombie(float x, float y)
    {
        var zombie = Scenes.Make("Zombie", x: x, y: y);
        zombie.AddComponent<Rigidbody2D>();
        zombie.AddComponent<Collider2D>();
        var body = Scenes.Make("Body", zombie, x: x, y: y);
        // Parts starts inactive, so the head and legs bodies are neither moved by Frame nor found
        // by OverlapCircleAll until Parts is activated.
        var parts = Scenes.Make("Parts", zombie, false, x, y);
        var limbs = new[] { Scenes.Make("Head", parts, x: x, y: y + 1), Scenes.Make("Legs", parts, x: x, y: y - 1) };
        // Head sits one above the zombie and Legs one below, and their bodies go to Zombie in that
        // order.
        var bodies = System.Array.ConvertAll(limbs, limb => limb.AddComponent<Rigidbody2D>());
        Zombies.Add(zombie.AddComponent<Zombie>().Set("zombieparts", parts).Set("zombiebody", body).Set("parts", bodies));
    }
}
