// The engine's part of the game: what Unity's scenes and prefabs would hold, built from the game's
// real components with placeholder art (plain objects, a pyramid for a tree). No rules live here.
using System.Collections.Generic;
using System.Linq;
using Achievements;
using fenladex;
using fenladex.body;
using fenladex.environment;
using fenladex.game;
using fenladex.gui;
using fenladex.input;
using fenladex.math;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Each Build method creates objects with AddComponent and fills in the fields a scene or prefab
/// would set in the inspector. Boot registers the builders with Engine, which runs one when its
/// scene is loaded. Templates come from Engine.Prefab and are handed to components as prefab
/// fields, while objects made with Obj go straight into the current scene.
/// </summary>
public static class Scenes
{
    /// <summary>The layer InputHelper's InteractiveLayer names: aircraft and tappable objects.</summary>
    public const int InteractiveLayer = 8;

    /// <summary>Creates the services object, registers every scene and loads "Menu".</summary>
    public static void Boot()
    {
        // Persistent, LevelConfig, AchievementsManager, AudioPlayer and GenericDialogManager all
        // sit on this one object. AchievementsManager looks up Persistent and LevelConfig through
        // Dependencies from its Start.
        var services = Obj("Services");
        services.AddComponent<Persistent>();
        var config = services.AddComponent<LevelConfig>();
        config.LoadingScreenPrefab = LoadingScreen();
        services.AddComponent<AchievementsManager>();
        var audio = services.AddComponent<AudioPlayer>();
        audio.Sounds = new List<AudioSource>();
        // Adds one AudioSource per AudioPlayer.ID, each named after its ID. They are added in the
        // order Enum.GetValues returns, which is ascending by value.
        foreach (AudioPlayer.ID id in System.Enum.GetValues(typeof(AudioPlayer.ID)))
        {
            audio.Sounds.Add(Sound(id.ToString(), services.transform));
        }
        // Music is a separate source outside the Sounds list and is set to loop.
        audio.Music = Sound("Music", services.transform);
        audio.Music.loop = true;
        services.AddComponent<GenericDialogManager>().DialogPrefab = DialogPrefab();

        Engine.RegisterScene("Menu", BuildMenu);
        // Several levels may name the same scene, so each distinct name is registered only once.
        // Every level scene is built by the same BuildLevel.
        foreach (var name in config.Levels.Select(l => l.SceneName).Distinct())
        {
            Engine.RegisterScene(name, BuildLevel);
        }
        // Step runs one frame right after the load request, before Program's first Engine.Run.
        Application.LoadLevel("Menu");
        Engine.Step();
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the child's local position, rotation and scale are kept
        // as they are under the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>
    /// Like Ui, but for a template from Engine.Prefab rather than an object in the scene.
    /// </summary>
    static GameObject UiPrefab(string name)
    {
        var go = Engine.Prefab(name);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button; with a target, it calls that method as a call wired in the inspector.</summary>
    static Button Btn(string name, Transform parent, Object target = null, string method = null, string argument = null)
    {
        // Without a target, no listener is added, so a click does only what other components
        // attach to the button.
        var button = Ui(name, parent).AddComponent<Button>();
        if (target != null) button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    static T Slide<T>(T component, float from) where T : Component
    {
        // From is the offset the slide starts from; the menus use -800 for one side and 800 for
        // the other. The component itself is returned, so calls can be nested inside field
        // assignments.
        component.gameObject.AddComponent<SlideInOut>().From = from;
        return component;
    }

    static AudioSource Sound(string name, Transform parent)
    {
        var source = Obj(name, parent).AddComponent<AudioSource>();
        // The clip has only a name and no sound data.
        source.clip = new AudioClip { name = name };
        return source;
    }

    static GameObject LoadingScreen()
    {
        var root = UiPrefab("LoadingScreen");
        root.AddComponent<Canvas>();
        Label("LoadingText", root.transform, "Loading...");
        return root;
    }

    static GameObject DialogPrefab()
    {
        var root = UiPrefab("Dialog");
        Label("Message", root.transform);
        Btn("OkBtn", root.transform);
        return root;
    }

    static GameObject ConfirmDialogPrefab()
    {
        var root = UiPrefab("ConfirmDialog");
        var dialog = root.AddComponent<ConfirmDialog>();
        dialog.QuestionText = Label("QuestionText", root.transform);
        dialog.YesBtn = Btn("YesBtn", root.transform);
        dialog.NoBtn = Btn("NoBtn", root.transform);
        dialog.CloseBtn = Btn("CloseBtn", root.transform);
        return root;
    }

    static Canvas CanvasObject(string name)
    {
        var go = Obj(name);
        go.tag = "Canvas";
        var canvas = go.AddComponent<Canvas>();
        ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        return canvas;
    }

    static AudioButton AudioToggle(string name, Transform parent, AudioButton.AudioGroup group)
    {
        var go = Ui(name, parent);
        var icon = go.AddComponent<Image>();
        // The icon starts on the NAMEOn sprite, and OffStateSprite holds NAMEOff, e.g. MusicBtnOn
        // and MusicBtnOff. A click calls Toggle through the persistent listener.
        icon.sprite = new Sprite { name = name + "On" };
        var toggle = go.AddComponent<AudioButton>();
        toggle.Type = group;
        toggle.Icon = icon;
        toggle.OffStateSprite = new Sprite { name = name + "Off" };
        go.AddComponent<Button>().onClick.AddPersistentListener(toggle, "Toggle");
        return toggle;
    }

    //////////////////////////////////////
    /// Menu
    //////////////////////////////////////

    static void BuildMenu()
    {
        // Tagged MainCamera so that Camera.main finds it.
        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 1, -10);
        var model = Obj("MenuAircraft");
        model.transform.position = new Vector3(3, 0, 0);
        model.AddComponent<IdleAnim>();

        var canvas = CanvasObject("Canvas").transform;
        canvas.gameObject.AddComponent<HideCanvasInEdit>();
        var menu = canvas.gameObject.AddComponent<MainMenu>();
        // The title and the five main buttons slide in from -800, and BackBtn comes from the
        // opposite side at 800.
        menu.HideObjects = new List<GameObject> { Slide(Label("Title", canvas, "Water bombers"), -800).gameObject };
        menu.PlayBtn = Slide(Btn("PlayBtn", canvas), -800);
        menu.AircraftBtn = Slide(Btn("AircraftBtn", canvas), -800);
        menu.AchievementsBtn = Slide(Btn("AchievementsBtn", canvas), -800);
        menu.CreditsBtn = Slide(Btn("CreditsBtn", canvas), -800);
        menu.PurchaseBtn = Slide(Btn("PurchaseBtn", canvas), -800);
        menu.BackBtn = Slide(Btn("BackBtn", canvas), 800);
        // Each menu build creates fresh copies of the five screen templates.
        menu.LevelSelectionPrefab = LevelSelectionPrefab();
        menu.AircraftUpgradePrefab = UpgradesPrefab();
        menu.AchievementsPrefab = AchievementsPrefab();
        menu.CreditsPrefab = CreditsPrefab();
        menu.PurchasePrefab = PurchasePrefab();

        AudioToggle("MusicBtn", canvas, AudioButton.AudioGroup.Music);
        AudioToggle("SfxBtn", canvas, AudioButton.AudioGroup.Sfx);
        var version = Ui("BuildVersion", canvas);
        version.AddComponent<BuildVersionLabel>().Version = "1.0";
        var quit = Ui("QuitBtn", canvas);
        // QuitButton sits on the same object as its Button, with OnButton wired as a persistent
        // listener. PremiumBtn and GameCenterBtn below follow the same pattern.
        quit.AddComponent<Button>().onClick.AddPersistentListener(quit.AddComponent<QuitButton>(), "OnButton");
        // Running the example with IPhonePlayer as its argument sets Engine.Platform to this
        // value.
        quit.AddComponent<DisableForPlatform>().Platform = RuntimePlatform.IPhonePlayer;
        var premium = Ui("PremiumBtn", canvas);
        premium.AddComponent<Button>().onClick.AddPersistentListener(premium.AddComponent<PremiumButton>(), "OnButton");
        var gameCenter = Ui("GameCenterBtn", canvas);
        gameCenter.AddComponent<Button>().onClick.AddPersistentListener(gameCenter.AddComponent<GameCenterButton>(), "OnButton");
    }

    static GameObject LevelSelectionPrefab()
    {
        var root = UiPrefab("LevelSelection");
        var selection = root.AddComponent<LevelSelection>();
        selection.LevelButtonContainer = Ui("LevelButtonContainer", root.transform).transform;
        // Two templates are built. The completed one adds PercentText, MedalText and a Medal image
        // to the plain IndexText button.
        selection.LevelButtonPrefab = LevelButton(false);
        selection.LevelButtonCompletedPrefab = LevelButton(true);
        return root;
    }

    static GameObject LevelButton(bool completed)
    {
        var root = UiPrefab("LevelButton");
        root.AddComponent<Image>();
        root.AddComponent<Button>();
        root.AddComponent<SlideInOut>();
        Label("IndexText", root.transform);
        if (completed)
        {
            Label("PercentText", root.transform);
            Label("MedalText", root.transform);
            Ui("Medal", root.transform).AddComponent<Image>();
        }
        return root;
    }

    static GameObject UpgradesPrefab()
    {
        var root = UiPrefab("AircraftUpgrades");
        var panel = root.AddComponent<AirplaneSettingsPanel>();
        panel.PointsText = Label("PointsText", root.transform);
        panel.ListParent = Ui("List", root.transform).transform;

        var item = UiPrefab("AirplaneSettingsItem");
        var settings = item.AddComponent<AirplaneSettingsItem>();
        // Each item slides in from 800. It has two images per stat and one button each for water
        // capacity, move speed, spread and refill rate.
        Slide(settings, 800);
        var t = item.transform;
        settings.Description = Label("Description", t);
        settings.WaterCapacityImg = Ui("WaterCapacityImg", t).AddComponent<Image>();
        settings.MoveSpeedImg = Ui("MoveSpeedImg", t).AddComponent<Image>();
        settings.SpreadImg = Ui("SpreadImg", t).AddComponent<Image>();
        settings.RefillRateImg = Ui("RefillRateImg", t).AddComponent<Image>();
        settings.WaterCapacityImg2 = Ui("WaterCapacityImg2", t).AddComponent<Image>();
        settings.MoveSpeedImg2 = Ui("MoveSpeedImg2", t).AddComponent<Image>();
        settings.SpreadImg2 = Ui("SpreadImg2", t).AddComponent<Image>();
        settings.RefillRateImg2 = Ui("RefillRateImg2", t).AddComponent<Image>();
        settings.WaterCapacityBtn = Btn("WaterCapacityBtn", t);
        settings.MoveSpeedBtn = Btn("MoveSpeedBtn", t);
        settings.SpreadBtn = Btn("SpreadBtn", t);
        settings.RefillRateBtn = Btn("RefillRateBtn", t);
        // The item gets its own confirm dialog template, separate from the one OptionsScreen
        // builds.
        settings.ConfirmDialogPrefab = ConfirmDialogPrefab();
        var graphics = Ui("Graphics", t).AddComponent<AirplaneGraphicsInstationator>();
        // The upgrade panel's map points at TYPEModel templates, while the level's Game map below
        // gets full aircraft from AircraftPrefab.
        FillGraphicsMap(graphics.GetComponent<AirplaneGraphicsMap>(), type => Engine.Prefab(type + "Model"));
        panel.SettingsItemPrefab = item;
        return root;
    }

    static void FillGraphicsMap(AirplaneGraphicsMap map, System.Func<AirplaneData.PlaneType, GameObject> prefab)
    {
        // Keys and Values are parallel lists: index i in each belongs to the same PlaneType, added
        // in Enum.GetValues order.
        foreach (AirplaneData.PlaneType type in System.Enum.GetValues(typeof(AirplaneData.PlaneType)))
        {
            map.Keys.Add(type);
            map.Values.Add(prefab(type));
        }
    }

    static GameObject AchievementsPrefab()
    {
        var root = UiPrefab("Achievements");
        var screen = root.AddComponent<AchievementsScreen>();
        // The cast to RectTransform relies on the RectTransform that Ui added.
        screen.EntriesContainer = (RectTransform)Ui("EntriesContainer", root.transform).transform;
        screen.ArrowLeft = Ui("ArrowLeft", root.transform);
        screen.ArrowRight = Ui("ArrowRight", root.transform);
        var entry = UiPrefab("AchievementEntry");
        entry.AddComponent<SlideInOut>();
        Label("Title", entry.transform);
        Label("Description", entry.transform);
        Label("Progress", entry.transform);
        screen.EntryPrefab = entry;
        return root;
    }

    static GameObject CreditsPrefab()
    {
        var root = UiPrefab("Credits");
        root.AddComponent<SlideInOut>().From = 800;
        Label("CreditsText", root.transform, "A game about water bombers and forest fires.");
        // Credits carries the same options controls as the in-game Options screen, on the credits
        // root.
        OptionsScreen(root);
        var links = root.AddComponent<ButtonInterface>();
        // Both links call ButtonInterface.OpenGameURL with the string argument stored on the
        // listener.
        Btn("FirstGameBtn", root.transform, links, "OpenGameURL", "forky");
        Btn("SecondGameBtn", root.transform, links, "OpenGameURL", "other");
        return root;
    }

    static void OptionsScreen(GameObject root)
    {
        var options = root.AddComponent<OptionsScreen>();
        options.DOFToggleButton = Btn("DOFToggleButton", root.transform);
        // The toggle's caption is a Text child of the button, which Commands.Show prints beside
        // the button.
        Label("Text", options.DOFToggleButton.transform);
        options.ResetAircraftButton = Btn("ResetAircraftButton", root.transform);
        options.ConfirmDialogPrefab = ConfirmDialogPrefab();
    }

    static GameObject PurchasePrefab()
    {
        var root = UiPrefab("Purchase");
        root.AddComponent<SlideInOut>().From = 800;
        var iap = root.AddComponent<IAPScreen>();
        // The buy and restore buttons call their IAPScreen methods directly. LoadingSpinner is a
        // bare RectTransform.
        iap.BuyBtn = Btn("BuyBtn", root.transform, iap, "BuyRemoveAds");
        Label("Text", iap.BuyBtn.transform, "Buy");
        iap.RestoreBtn = Btn("RestoreBtn", root.transform, iap, "RestoreItems");
        iap.LoadingSpinner = (RectTransform)Ui("LoadingSpinner", root.transform).transform;
        return root;
    }

    //////////////////////////////////////
    /// Levels: one layout under every scene name
    //////////////////////////////////////

    static void BuildLevel()
    {
        var input = Obj("Input");
        input.AddComponent<TouchInput>();
        // This is a layer mask, not a layer number: 1 << 8 is 256, which selects only objects on
        // InteractiveLayer, such as the aircraft and the tower.
        input.AddComponent<InputHelper>().InteractiveLayer = 1 << InteractiveLayer;

        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        // The camera sits at (0, 30, -22) and looks along (0, -30, 22), which points straight at
        // the origin. ViewScroll gets bounds at height 30, spanning x -15 to 15 and z -35 to -10.
        cam.transform.position = new Vector3(0, 30, -22);
        cam.transform.rotation = Quaternion.LookRotation(new Vector3(0, -30, 22));
        cam.AddComponent<Camera>();
        cam.AddComponent<BloomOptimized>();
        cam.AddComponent<ViewScroll>().ScrollBounds = new Volume { Min = new Vector3(-15, 30, -35), Max = new Vector3(15, 30, -10) };

        var ground = Obj("Ground");
        ground.tag = "GroundCollider";
        // A 200 by 1 by 200 box centred at y -0.5 has its top face at y 0, the ground plane that
        // Commands.ScreenPoint projects from.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.transform.localScale = new Vector3(200, 1, 200);
        ground.AddComponent<BoxCollider>();

        // Rectangles are given as x1, z1, x2, z2. They make a forest from -10 to 10 on both axes,
        // three 2 by 2 fires and three destroyed patches with group ids 0 to 2, water at x 13 to
        // 20, and an airplane area enclosing them all.
        Area("ForestArea", "ForestArea", 0, -10, -10, 10, 10);
        Area("FireArea", "FireArea", 0, -4, -2, -2, 0);
        Area("FireArea", "FireArea", 1, 2, 2, 4, 4);
        Area("FireArea", "FireArea", 2, -3, 3, -1, 5);
        Area("DestroyedArea", "DestroyedArea", 0, 4, -6, 6, -4);
        Area("DestroyedArea", "DestroyedArea", 1, -7, -7, -5, -5);
        Area("DestroyedArea", "DestroyedArea", 2, 5, -1, 7, 1);
        Area("WaterArea", "WaterArea", 0, 13, -5, 20, 5);
        Area("AirplaneArea", "AirplaneArea", 0, -28, -20, 28, 28);

        var building = Obj("Building");
        building.tag = "BuildingCircularArea";
        building.transform.position = new Vector3(8, 0, 8);
        building.AddComponent<CircleArea>().Radius = 1.5f;

        for (int i = 0; i < 3; i++)
        {
            var spawn = Obj("AircraftSpawn" + (i + 1));
            spawn.tag = "Airplane";
            // Spawn markers go at x -3, 3 and 9 on z -9, tagged Airplane like the aircraft
            // themselves.
            spawn.transform.position = new Vector3(-3 + 6 * i, 0, -9);
        }

        var game = Obj("Game");
        game.AddComponent<Game>();
        FillGraphicsMap(game.AddComponent<AirplaneGraphicsMap>(), AircraftPrefab);

        var fireGo = Obj("FireSimulation");
        var fire = fireGo.AddComponent<FireSimulation>();
        fire.GridSize = 1;
        fire.TreeTilePrefab = TreeTilePrefab();
        var emitter = fireGo.GetComponent<FireFXEmitter>();
        emitter.FireFX = Obj("FireFX", fireGo.transform).AddComponent<ParticleSystem>();
        emitter.IdleSmokeFX = Obj("SmokeFX", fireGo.transform).AddComponent<ParticleSystem>();

        Obj("Wind").AddComponent<Wind>();
        Obj("WaterManager").AddComponent<WaterManager>();
        Obj("WaterPainter").AddComponent<WaterPainter>();

        var train = Obj("Train").AddComponent<Train>();
        train.MoveSpeed = 3;
        // The railway is an Area tagged Untagged rather than with an area tag. It spans x -24 to
        // 24 and z -18 to 24, and carries three carts of length 1.5.
        train.Railway = Area("Railway", "Untagged", 0, -24, -18, 24, 24);
        train.Carts = new List<TrainCart>();
        for (int i = 0; i < 3; i++)
        {
            var cart = Obj("TrainCart" + (i + 1)).AddComponent<TrainCart>();
            cart.CartLength = 1.5f;
            train.Carts.Add(cart);
        }

        var bubble = SpeechBubblePrefab();
        var tower = Obj("Tower");
        // Being on InteractiveLayer with a collider lets the InputHelper mask above hit the tower.
        // A tap shows the bubble_tower text, removed after 3.
        tower.layer = InteractiveLayer;
        tower.transform.position = new Vector3(-14, 0, 6);
        tower.transform.localScale = new Vector3(2, 4, 2);
        tower.AddComponent<BoxCollider>();
        var onTap = tower.AddComponent<OpenSpeechBubbleOnTap>();
        onTap.SpeechBubblePrefab = bubble;
        onTap.Text = "bubble_tower";
        onTap.DestroyDelay = 3;

        var tutorial = Obj("Tutorial");
        // LevelIndex 0 with DestroyIfNot set ties the tutorial to the first level.
        var onlyFirst = tutorial.AddComponent<DestroyIfLevel>();
        onlyFirst.LevelIndex = 0;
        onlyFirst.DestroyIfNot = true;
        var tip = tutorial.AddComponent<SpeechBubble>();
        tip.SpeechBubblePrefab = bubble;
        tip.Text = "tutorial_drag";
        tip.StartDelay = 0.5f;
        tip.DestroyDelay = 6;
        tip.UseFirstAvailableAirCraft = true;
        tip.Offset = new Vector3(0, 2, 0);

        BuildHud();
    }

    static Area Area(string name, string tag, int group, float x1, float z1, float x2, float z2)
    {
        var go = Obj(name);
        go.tag = tag;
        // Corners go around the rectangle in order: (x1, z1), (x2, z1), (x2, z2), (x1, z2). The
        // parent stays at the origin, so these world positions are also the corners' local
        // positions.
        foreach (var corner in new[] { new Vector3(x1, 0, z1), new Vector3(x2, 0, z1), new Vector3(x2, 0, z2), new Vector3(x1, 0, z2) })
        {
            Obj("Corner", go.transform).transform.position = corner;
        }
        var area = go.AddComponent<Area>();
        area.GroupId = group;
        return area;
    }

    /// <summary>
    /// The aircraft chain is root, Height (raised 1 unit), Pitch, Bank, Model. UserPath gets Bank
    /// as its graphics container, and WaterBomber gets Height and Pitch, so each component is
    /// handed its own link of the chain.
    /// </summary>
    static GameObject AircraftPrefab(AirplaneData.PlaneType type)
    {
        var root = Engine.Prefab(type.ToString());
        root.tag = "Airplane";
        root.layer = InteractiveLayer;
        // A 1.5 by 1 by 1.5 box on InteractiveLayer lets touches pick the aircraft.
        root.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1, 1.5f);
        var height = Obj("Height", root.transform);
        height.transform.localPosition = new Vector3(0, 1, 0);
        var pitch = Obj("Pitch", height.transform);
        var bank = Obj("Bank", pitch.transform);
        var model = Obj("Model", bank.transform);

        var path = root.AddComponent<UserPath>();
        path.LineRenderer = Obj("PathLine", root.transform).AddComponent<CurveLineRenderer>();
        path.GfxContainer = bank.transform;
        var bomber = root.AddComponent<WaterBomber>();
        bomber.GfxContainer = height.transform;
        bomber.GfxContainerRotationX = pitch.transform;
        bomber.WaterBombFX = Effect("WaterBombFX");
        bomber.WaterRefillFX = Effect("WaterRefillFX");
        bomber.DropAudio = root.AddComponent<AudioSource>();
        var collision = root.AddComponent<ReplaceOnCollision>();
        collision.OffsetPoint = model.transform;
        // Every aircraft template gets its own Wreck template, placed relative to Model.
        collision.ReplaceWithPrefab = WreckPrefab();
        return root;
    }

    static GameObject Effect(string name)
    {
        var root = Engine.Prefab(name);
        root.AddComponent<ParticleSystem>();
        return root;
    }

    static GameObject WreckPrefab()
    {
        var root = Engine.Prefab("Wreck");
        root.AddComponent<AirplaneDestroyed>();
        for (int i = 0; i < 3; i++)
        {
            var piece = Obj("Piece" + (i + 1), root.transform);
            // Three pieces sit at local x -1, 0 and 1, each with its own Rigidbody and collider.
            piece.transform.localPosition = new Vector3(i - 1, 0, 0.5f);
            piece.AddComponent<Rigidbody>();
            piece.AddComponent<BoxCollider>();
        }
        return root;
    }

    static GameObject TreeTilePrefab()
    {
        var root = Engine.Prefab("TreeTile");
        var tile = root.AddComponent<TreeTile>();
        tile.DestroyedSplatPrefab = Engine.Prefab("DestroyedSplat");
        // A placeholder tree: a small four-sided pyramid.
        var tree = new Mesh();
        tree.vertices = new[] { new Vector3(0, 0.6f, 0), new Vector3(-0.1f, 0, -0.1f), new Vector3(0.1f, 0, -0.1f), new Vector3(0.1f, 0, 0.1f), new Vector3(-0.1f, 0, 0.1f) };
        // normals, uv and colors32 each hold 5 entries, one per vertex. The apex sits at height
        // 0.6 above a 0.2-wide square base.
        tree.normals = Enumerable.Repeat(Vector3.up, 5).ToArray();
        tree.uv = new Vector2[5];
        tree.colors32 = Enumerable.Repeat(new Color32(255, 255, 255, 255), 5).ToArray();
        // Four triangles, each joining the apex (vertex 0) to two neighbouring base corners, form
        // the sides; the base is left open.
        tree.triangles = new[] { 0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 1 };
        tile.SingleTree = tree;
        return root;
    }

    static GameObject SpeechBubblePrefab()
    {
        var root = UiPrefab("SpeechBubble");
        Label("BubbleText", root.transform);
        return root;
    }

    static void BuildHud()
    {
        var canvas = CanvasObject("HUD");
        var hud = canvas.gameObject.AddComponent<HUD>();
        var gameHud = Ui("GameHUD", canvas.transform).transform;
        hud.GameHUD = gameHud;
        foreach (TreesStatusText.StatusType type in System.Enum.GetValues(typeof(TreesStatusText.StatusType)))
        {
            // One label per StatusType, named after the type with a Trees suffix.
            Label(type + "Trees", gameHud).gameObject.AddComponent<TreesStatusText>().Type = type;
        }
        Ui("WindArrow", Ui("WindIndicator", gameHud).transform).AddComponent<WindIndicator>();
        var arrow = UiPrefab("FireArrow");
        arrow.AddComponent<Image>();
        Ui("FireIndicator", gameHud).AddComponent<FireIndicator>().ArrowPrefab = arrow;

        var meter = UiPrefab("WaterMeter");
        meter.AddComponent<Image>();
        // The WaterFill image is what Commands.Show reports as "fill" once it drops below 1.
        meter.AddComponent<AirplaneGUI>().FillImage = Ui("WaterFill", meter.transform).AddComponent<Image>();
        Ui("WaterMeters", gameHud).AddComponent<AirplaneGUIInstantionator>().WaterMeterPrefab = meter;

        var loadout = UiPrefab("LoadoutPanel");
        loadout.AddComponent<SlideInOut>().From = -800;
        loadout.AddComponent<LoadoutPanel>().Label = Label("Label", loadout.transform);
        Ui("Loadout", gameHud).AddComponent<LoadoutPanelInstantionator>().Prefab = loadout;
        Btn("ShowGameMenu", gameHud, hud, "ShowGameMenu");

        hud.LevelResultPrefab = ResultPrefab();
        hud.GameMenuPrefab = GameMenuPrefab();
    }

    static GameObject ResultPrefab()
    {
        var root = UiPrefab("LevelResult");
        root.AddComponent<Link>();
        var panel = root.AddComponent<LevelResultPanel>();
        var buttons = root.AddComponent<ButtonInterface>();
        var t = root.transform;
        panel.TitleText = Label("TitleText", t);
        panel.LevelComplete = Ui("LevelComplete", t);
        var stats = panel.LevelComplete.AddComponent<LevelCompletedStats>();
        var c = panel.LevelComplete.transform;
        stats.PercentageSaved = Label("PercentageSaved", c);
        stats.MedalAchieved = Label("MedalAchieved", c);
        stats.Record = Label("Record", c);
        stats.GoldReq = Label("GoldReq", c);
        stats.SilverReq = Label("SilverReq", c);
        stats.BronzeReq = Label("BronzeReq", c);
        panel.LevelFailed = Ui("LevelFailed", t);
        // LevelComplete and LevelFailed are sibling groups, each holding its own labels.
        panel.FailCauseText = Label("FailCauseText", panel.LevelFailed.transform);
        // NextButton and RetryButton are stored as transforms rather than Buttons. LoadMenu and
        // LoadUpgradesMenu are wired but not stored.
        panel.NextButton = Btn("NextButton", t, buttons, "NextLevel").transform;
        panel.RetryButton = Btn("RetryButton", t, buttons, "RestartLevel").transform;
        Btn("LoadMenu", t, buttons, "LoadMenu");
        Btn("LoadUpgradesMenu", t, buttons, "LoadUpgradesMenu");
        return root;
    }

    static GameObject GameMenuPrefab()
    {
        var root = UiPrefab("GameMenu");
        var buttons = root.AddComponent<ButtonInterface>();
        var list = Ui("MenuButtons", root.transform).transform;
        Btn("ResumeGame", list, buttons, "ResumeGame");
        Btn("RestartLevel", list, buttons, "RestartLevel");
        Btn("LoadMenu", list, buttons, "LoadMenu");
        Btn("LoadUpgradesMenu", list, buttons, "LoadUpgradesMenu");
        var optionsBtn = Btn("Options", list);
        // Clicking Options calls InstantiateGUIPrefab.Instantiate, with the button list as
        // DestroyBefore and the menu root as Parent.
        var open = optionsBtn.gameObject.AddComponent<InstantiateGUIPrefab>();
        open.DestroyBefore = list.gameObject;
        open.Parent = root.transform;
        var options = UiPrefab("Options");
        OptionsScreen(options);
        // The Options template has its own ButtonInterface and ResumeGame button, so that name
        // appears twice. Commands.Click tells same-named buttons apart by N.
        Btn("ResumeGame", options.transform, options.AddComponent<ButtonInterface>(), "ResumeGame");
        open.GUIPrefab = options;
        optionsBtn.onClick.AddPersistentListener(open, "Instantiate");
        AudioToggle("MusicBtn", root.transform, AudioButton.AudioGroup.Music);
        AudioToggle("SfxBtn", root.transform, AudioButton.AudioGroup.Sfx);
        return root;
    }
}
