// Builds in code what Unity's scene and prefab files would hold: plain objects with the components
// the scripts expect, their fields set as a scene would set them. Art and sounds are blank.
using System.Collections.Generic;
using FlappyColors.Runtime.Components.CameraComponents;
using FlappyColors.Runtime.Components.DebugComponents;
using FlappyColors.Runtime.Components.DriverComponents;
using FlappyColors.Runtime.Components.ElementComponents;
using FlappyColors.Runtime.Components.MenuComponents;
using FlappyColors.Runtime.Components.PlayerComponents;
using FlappyColors.Runtime.Components.UIComponents;
using HyperCasual.Core.Components.UIComponents;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene's objects in code. Register gives EngineHost one builder method per scene
/// name and per prefab. BuildPrefabs fills the three prefab fields below inside Register, before
/// the first LoadScene in Start.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// Guards Register. A second Start then only reloads MainMenu, instead of calling every
    /// AddScene and AddPrefab again.
    /// </summary>
    static bool registered;
    /// <summary>
    /// The ball prefab that the Shower segment's spawner fires. BuildPrefabs sets it.
    /// </summary>
    static GameObject ball;
    /// <summary>
    /// The first segment of endless mode: 8 long, with floor and ceiling of colour 2. Endless hands
    /// it to SegmentHolder.
    /// </summary>
    static GameObject startSegment;
    /// <summary>
    /// One asset shared by the Settings scene's EndlessSegmentSelection and by Endless's
    /// SegmentHolder, so both work from the same prefab list.
    /// </summary>
    static EndlessLevelData endlessData;

    /// <summary>Registers the scenes and prefabs (once), then loads MainMenu.</summary>
    public static void Start()
    {
        if (!registered)
        {
            registered = true;
            Register();
        }
        // MainMenu must already be registered when this load runs, which is why Register comes
        // first.
        SceneManager.LoadScene("MainMenu");
        // Runs one frame straight away, so the MainMenu load has been carried out before Main
        // reads its first command.
        EngineHost.RunFrame();
    }

    static void Register()
    {
        // The project's settings: its 2D gravity, and switcher blasts never touch the player.
        Physics2D.gravity = new Vector2(0f, -5f);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Switcher-Blast"));

        // Fills ball, startSegment and endlessData, which the Shower, Endless and Settings
        // builders read.
        BuildPrefabs();

        // Each entry pairs a scene name, as passed to SceneManager.LoadScene or the "load"
        // command, with the method that creates that scene's objects.
        EngineHost.AddScene("MainMenu", MainMenu);
        EngineHost.AddScene("Settings", Settings);
        EngineHost.AddScene("LevelSelection", LevelSelection);
        // Both levels share one builder and only Level2 adds the trap segment. The two UI scenes
        // likewise share GameUI and differ only by its flag.
        EngineHost.AddScene("Level1", () => Level(false));
        EngineHost.AddScene("Level2", () => Level(true));
        EngineHost.AddScene("LevelUI", () => GameUI(false));
        EngineHost.AddScene("LevelCompleted", LevelCompleted);
        EngineHost.AddScene("Endless", Endless);
        EngineHost.AddScene("EndlessUI", () => GameUI(true));
    }

    static void MainMenu()
    {
        var driver = Make("MainMenuDriver").AddComponent<MainMenuDriver>();
        driver.LoadingView = Label("LoadingView", "Loading...");
        // Created inactive. MainMenuDriver holds the only reference to it.
        driver.TouchBlock = Make("MenuTouchBlock");
        driver.TouchBlock.SetActive(false);

        SoundButton();
        // Each menu choice is a Text object carrying its loader component. "tap EndlessButton" or
        // "tap LevelsButton" reaches it by this name.
        Label("EndlessButton", "Endless").AddComponent<LoadEndlessMode>();
        Label("LevelsButton", "Levels").AddComponent<LoadLevelSelection>();

        var scores = Make("Scores").AddComponent<MenuScoreDisplay>();
        // MenuScoreDisplay is given the Text components themselves, each starting at "0".
        scores.LastScore = Label("LastScore", "0").GetComponent<Text>();
        scores.Highscore = Label("Highscore", "0").GetComponent<Text>();
    }

    static void Settings()
    {
        Make("SettingsDriver").AddComponent<MainSettingsDriver>();
        SoundButton();

        var invulnerable = Make("InvulnerableButton");
        var invulnerableToggle = invulnerable.AddComponent<InvulnerableToggle>();
        // The Button is added by hand and wired to Toggle, as a scene's OnClick entry would be. A
        // click event on this object therefore calls Toggle.
        invulnerableToggle.Button = invulnerable.AddComponent<Button>();
        invulnerableToggle.Button.onClick.AddListener(invulnerableToggle.Toggle);
        Label("Invulnerable", "Off", invulnerable);

        var unlock = Make("UnlockLevelsButton");
        var unlockToggle = unlock.AddComponent<UnlockLevels>();
        unlockToggle.Button = unlock.AddComponent<Button>();
        unlockToggle.Button.onClick.AddListener(unlockToggle.Toggle);
        Label("UnlockLevels", "Off", unlock);

        var field = Make("SegmentField");
        var selection = field.AddComponent<EndlessSegmentSelection>();
        selection.Field = field.AddComponent<InputField>();
        // ChangeIndex receives the typed text when editing ends. The "type" command sets the
        // field's text and invokes this same event.
        selection.Field.onEndEdit.AddListener(selection.ChangeIndex);
        selection.SegmentNameDisplay = Label("TestSegment", string.Empty).GetComponent<Text>();
        selection.Data = endlessData;
    }

    static void LevelSelection()
    {
        var driver = Make("LevelSelectionDriver").AddComponent<LevelSelectionDriver>();
        // TouchArea sends Pressed on pointer down, the first event a "tap" delivers.
        driver.TouchBlock = Make("SelectionTouchBlock").AddComponent<TouchArea>();

        // Level3 is not in the build, so it shows the coming-soon note.
        for (var id = 1; id <= 3; id++)
        {
            // Ids run from 1 to 3. Each button gets three child labels named from its id: id 2
            // gives Level2Open "Level 2", Level2Locked "Level 2 locked" and Level2Done "Level 2
            // completed".
            var button = Make("Level" + id).AddComponent<LevelButton>();
            button.LevelId = id;
            button.Current = Label("Level" + id + "Open", "Level " + id, button.gameObject);
            button.Locked = Label("Level" + id + "Locked", "Level " + id + " locked", button.gameObject);
            button.Completed = Label("Level" + id + "Done", "Level " + id + " completed", button.gameObject);
            // Every button gets its own new one-sample clips, made by Clip.
            button.SuccessSound = Clip("success");
            button.FailSound = Clip("fail");
        }

        var comingSoon = Make("ComingSoon").AddComponent<ComingSoonDisplay>();
        comingSoon.TextDisplay = Label("ComingSoonText", "Coming soon");
        // The note and its touch block both start inactive.
        comingSoon.TextDisplay.SetActive(false);
        comingSoon.TouchBlock = Make("ComingSoonBlock").AddComponent<TouchArea>();
        comingSoon.TouchBlock.gameObject.SetActive(false);

        Make("TouchBlocker").AddComponent<TouchBlocker>();
    }

    // Level segments are longer than the camera's view plus the half second its trigger is off
    // after a revive, so the next segment's start enters the view while the trigger is on.
    static void Level(bool withTrap)
    {
        var root = Make("LevelDriver");
        var driver = root.AddComponent<LevelDriver>();
        // The bird starts at x=1, inside Start's span from its Start marker at 0 to its End marker
        // at 14.
        driver.BirdStartNode = Make("BirdStart", root, 1f).transform;
        // Every segment is a child of the driver built at its origin. Its Start marker sits at
        // local x=0 and its End marker at x=14.
        driver.Start = NewSegment("Start", 0, 14f, root);

        var gates = NewSegment("Gates", 1, 14f, root);
        // Gates holds a switcher at x=2 giving colour 1, a colour-1 wall at x=6 and a neutral
        // colour-0 wall at x=9. Both walls are 12 tall, centred on y=0, so they cover y=-6 to 6.
        Switcher(gates.gameObject, 2f, 1);
        Block("Wall", gates.gameObject, 6f, 0f, 1f, 12f, 1);
        Block("NeutralWall", gates.gameObject, 9f, 0f, 1f, 12f, 0);
        driver.Middle = new List<Segment> { gates };

        if (withTrap)
        {
            // A wall of another colour than the switcher before it, from top to bottom.
            var trap = NewSegment("Trap", 2, 14f, root);
            Switcher(trap.gameObject, 2f, 1);
            // The wall is 100000 tall, centred on y=0, so it reaches y=50000 above and below.
            Block("WrongWall", trap.gameObject, 6f, 0f, 1f, 100000f, 2);
            driver.Middle.Add(trap);
        }

        driver.End = NewSegment("End", 0, 14f, root);
        // A solid 1 by 100000 box at x=4 inside End carries LevelEnd. It is not a trigger.
        var finish = Make("Finish", driver.End.gameObject, 4f);
        finish.AddComponent<BoxCollider2D>().size = new Vector2(1f, 100000f);
        finish.AddComponent<LevelEnd>();

        // Each level scene gets its own camera rig, and Endless builds one too.
        CameraRig();
    }

    static void GameUI(bool endless)
    {
        var start = Make("StartTap");
        // StartText is the only object handed to DisableTargets.
        var targets = new List<GameObject> { Label("StartText", "TAP TO START") };
        if (endless)
        {
            start.AddComponent<StartEndless>().DisableTargets = targets;
        }
        else
        {
            start.AddComponent<StartLevel>().DisableTargets = targets;
        }

        Make("FlapTap").AddComponent<FlapTap>();
        var segmentName = Label("SegmentName", string.Empty);
        // SegmentNameDisplay is given the Text on its own object, which starts empty.
        segmentName.AddComponent<SegmentNameDisplay>().Line = segmentName.GetComponent<Text>();

        // Only the endless UI gets a score label.
        if (endless)
        {
            var score = Label("Score", "0");
            score.AddComponent<EndlessScoreDisplay>().Display = score.GetComponent<Text>();
        }
    }

    static void LevelCompleted()
    {
        var driver = Make("LevelCompletedDriver").AddComponent<LevelCompletedDriver>();
        driver.Sound = Clip("completed");
        driver.InputBlock = Make("InputBlock");

        // The text keeps the literal "{0}". LevelCompletedDisplay is given this same Text
        // component.
        var display = Label("CompletedText", "Level {0} completed");
        display.AddComponent<LevelCompletedDisplay>().Display = display.GetComponent<Text>();
        Label("NextButton", "Next level").AddComponent<LoadNextLevel>();
        SoundButton();

        var rateUs = Label("RateUs", "Enjoying the game? Rate us!");
        var hud = rateUs.AddComponent<RateUsHud>();
        // The three answer buttons are children of the RateUs label. Each Button calls one
        // RateUsHud method directly, the way scene OnClick entries would.
        Tappable("RateButton", "Rate", hud.RateButtonClicked, rateUs);
        Tappable("LaterButton", "Later", hud.LaterButtonClicked, rateUs);
        Tappable("NoThanksButton", "No thanks", hud.NoThanksButtonClicked, rateUs);
    }

    static void Endless()
    {
        var gm = Make("GM").AddComponent<GM>();
        gm.BirdStartNode = Make("BirdStart").transform;

        var holder = Make("SegmentHolder").AddComponent<SegmentHolder>();
        holder.StartSegmentPrefab = startSegment;
        // StartPoint is at x=-2, two units behind BirdStart at the origin.
        holder.StartPoint = Make("SegmentStartPoint", null, -2f).transform;
        // Both fields get the one shared asset.
        holder.EndlessData = endlessData;
        holder.EndlessSegmentData = endlessData;

        CameraRig();
        Make("CollisionManager").AddComponent<CollisionManager>();
        Make("ScoreHolder").AddComponent<ScoreHolder>();
    }

    static void BuildPrefabs()
    {
        // Only the bird and the particle prefab are given paths. The other prefabs are reached
        // through the references kept in the fields.
        EngineHost.AddPrefab("Players/Bird", BirdPrefab);
        EngineHost.AddPrefab("Particles/ObjectDestroyed", () => Particles("ObjectDestroyed", null, true));
        // A 0.5 square neutral body with gravity scale 0, so only the velocity it is given moves
        // it.
        ball = EngineHost.AddPrefab(null, () => Body("Ball", null, 0f, 0f));

        // Walls reads the length 8 back from the End marker and adds floor and ceiling in colour
        // 2.
        startSegment = EngineHost.AddPrefab(null, () => Walls(NewSegment("Start", 0, 8f), 2));
        endlessData = ScriptableObject.CreateInstance<EndlessLevelData>();
        endlessData.name = "EndlessLevelData";
        // The list follows build order. Gate and Mover have difficulty 1, while Shower and Hunter
        // have difficulty 2.
        endlessData.SegmentPrefabList = new List<GameObject>
        {
            EngineHost.AddPrefab(null, GateSegment),
            EngineHost.AddPrefab(null, MoverSegment),
            EngineHost.AddPrefab(null, ShowerSegment),
            EngineHost.AddPrefab(null, HunterSegment),
        };
        // The first level has DifRange 1 to 1, which only Gate and Mover match, and SegmentCount
        // Min 2, Max 3. The second has DifRange 1 to 2, open to all four prefabs, and SegmentCount
        // 4.
        endlessData.DifLevelList = new List<DifficultyLevel>
        {
            new DifficultyLevel { DifRange = new IntRange { Min = 1, Max = 1 }, SegmentCount = new IntRange { Min = 2, Max = 3 } },
            new DifficultyLevel { DifRange = new IntRange { Min = 1, Max = 2 }, SegmentCount = new IntRange { Min = 4, Max = 4 } },
        };
    }

    static GameObject BirdPrefab()
    {
        // The bird and its Feet child both go on the Player layer, so after Register's layer rule
        // neither collides with Switcher-Blast objects.
        var player = LayerMask.NameToLayer("Player");
        var go = Make("Bird");
        go.tag = "Player";
        go.layer = player;
        go.AddComponent<Rigidbody2D>();
        // The body is a 0.8 square, with its bottom at y=-0.4. The Feet trigger below is 0.6 by
        // 0.2, centred at -0.4, so it covers -0.5 to -0.3 and reaches 0.1 under the body.
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        go.AddComponent<ColorElement>();
        // The bird's contacts go out through ColliderTriggerReporter2D's static events.
        go.AddComponent<ColliderTriggerReporter2D>();
        var sounds = go.AddComponent<PlayerSoundPack>();
        sounds.FlapSounds = new List<AudioClip> { Clip("flap") };
        sounds.DeathSounds = new List<AudioClip> { Clip("death") };
        go.AddComponent<AudioSource>();

        var bird = go.AddComponent<Bird>();
        // The sprite and the Animator sit on the Model child, not on the root.
        var model = Make("Model", go);
        model.AddComponent<SpriteRenderer>();
        bird.Animator = model.AddComponent<Animator>();
        // Both particle objects are created inactive.
        bird.DeathParticles = Particles("DeathParticles", go, false);
        bird.ColorChangeParticles = Particles("ColorChangeParticles", go, false);
        bird.JetpackTrail = Make("JetpackTrail", go).AddComponent<ParticleSystem>();
        Make("Trail", go).AddComponent<TrailRenderer>();

        var feet = Make("Feet", go, 0f, -0.4f);
        feet.layer = player;
        var feetCollider = feet.AddComponent<BoxCollider2D>();
        feetCollider.isTrigger = true;
        feetCollider.size = new Vector2(0.6f, 0.2f);
        // Feet reaches the bird through Owner.
        feet.AddComponent<Feet>().Owner = bird;
        return go;
    }

    // Endless segments are 8 long, with a floor and a ceiling of a colour other than the switcher's.
    static GameObject GateSegment()
    {
        var segment = NewSegment("Gate", 1, 8f).gameObject;
        Switcher(segment, 1f, 1);
        // Gate is colour 1 and 7 tall, covering y=-3.5 to 3.5. GateTop and GateBottom are colour
        // 2, 6.5 tall at y=±6.75, covering 3.5 to 10 and -10 to -3.5. The only way through is
        // therefore the colour-1 block.
        Block("GateTop", segment, 5f, 6.75f, 1f, 6.5f, 2);
        Block("Gate", segment, 5f, 0f, 1f, 7f, 1);
        Block("GateBottom", segment, 5f, -6.75f, 1f, 6.5f, 2);
        return Walls(segment.GetComponent<Segment>(), 2);
    }

    static GameObject MoverSegment()
    {
        var segment = NewSegment("Mover", 1, 8f).gameObject;
        Switcher(segment, 1f, 3);
        // The block is 1 by 2, neutral, at (5,0). Mover gets y from -2 to 2, taking 1 second, on a
        // linear curve, repeating.
        var mover = Block("Moving", segment, 5f, 0f, 1f, 2f, 0).AddComponent<Mover>();
        mover.MoveStartPos = new Vector3(0f, -2f);
        mover.MoveEndPos = new Vector3(0f, 2f);
        mover.MoveDuration = 1f;
        mover.Repeat = true;
        mover.Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // The walls take colour 4, not the switcher's colour 3.
        return Walls(segment.GetComponent<Segment>(), 4);
    }

    static GameObject ShowerSegment()
    {
        var segment = NewSegment("Shower", 2, 8f).gameObject;
        Switcher(segment, 1f, 2);
        // Shoots neutral balls back at the switcher, whose blast destroys them.
        var spawner = Make("Spawner", segment, 6f).AddComponent<Spawner>();
        spawner.prefab = ball;
        spawner.ActivationDistance = 8f;
        spawner.SpawnInterval = 0.6f;
        spawner.SpawnVector = new Vector2(-1f, 0f);
        spawner.SpawnVelocity = 4f;
        spawner.maxObjects = 5;
        // The walls are colour 1, against the switcher's colour 2.
        return Walls(segment.GetComponent<Segment>(), 1);
    }

    static GameObject HunterSegment()
    {
        var segment = NewSegment("Hunter", 2, 8f).gameObject;
        Switcher(segment, 1f, 4);
        // The pursuer is a neutral body at (6,3) with gravity scale 0.
        var persue = Body("Hunter", segment, 6f, 3f).AddComponent<Persue>();
        persue.activationDistance = 8f;
        persue.activationDistanceRange = 0f;
        persue.vel = 0.3f;
        persue.MaxVel = 3f;
        persue.minPersueAngle = 15f;

        var impulse = Body("Rock", segment, 4f, -3f).AddComponent<TriggeredImpulse>();
        impulse.ActivationDistance = 4f;
        impulse.ImpulseDir = new Vector2(0f, 1f);
        // Applied as a force for one step: 150 gives the rock 3 units a second.
        impulse.ImpulsePower = 150f;

        // A 2 by 2 trigger at (4,0) tagged ShockWave, three units above the rock at (4,-3), whose
        // contacts ColliderTriggerReporter2D sends out.
        var wave = Make("ShockWave", segment, 4f, 0f);
        wave.tag = "ShockWave";
        var trigger = wave.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(2f, 2f);
        wave.AddComponent<ShockWaveMaker>();
        wave.AddComponent<ColliderTriggerReporter2D>();
        // The walls are colour 3, against the switcher's colour 4.
        return Walls(segment.GetComponent<Segment>(), 3);
    }

    /// <summary>
    /// Start and End are marker children at local x=0 and x=length. Walls reads the length back
    /// from End's local x.
    /// </summary>
    static Segment NewSegment(string name, int difficulty, float length, GameObject parent = null)
    {
        var segment = Make(name, parent).AddComponent<Segment>();
        segment.difficulty = difficulty;
        segment.Start = Marker("Start", segment.gameObject, 0f);
        segment.End = Marker("End", segment.gameObject, length);
        return segment;
    }

    static Transform Marker(string name, GameObject segment, float x)
    {
        var marker = Make(name, segment, x);
        // Each marker carries a SpriteRenderer on a child.
        Make("Sprite", marker).AddComponent<SpriteRenderer>();
        return marker.transform;
    }

    static GameObject Walls(Segment segment, int colorIndex)
    {
        // With length 8, the floor and ceiling are 8 wide, centred on x=4, covering x=0 to 8. The
        // floor sits at y=-10 and the ceiling at y=10, each 1 thick.
        var length = segment.End.localPosition.x;
        Block("Floor", segment.gameObject, length / 2f, -10f, length, 1f, colorIndex);
        Block("Ceiling", segment.gameObject, length / 2f, 10f, length, 1f, colorIndex);
        return segment.gameObject;
    }

    static GameObject Block(string name, GameObject parent, float x, float y, float width, float height, int colorIndex)
    {
        var block = Make(name, parent, x, y);
        // Every block is tagged ColorElement and carries ColorElement with the given index.
        // Neutral pieces use 0.
        block.tag = "ColorElement";
        block.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<ColorElement>().ColorIndex = colorIndex;
        return block;
    }

    // A neutral moving body.
    static GameObject Body(string name, GameObject parent, float x, float y)
    {
        var body = Block(name, parent, x, y, 0.5f, 0.5f, 0);
        // Gravity scale 0 keeps the project gravity of -5 set in Register from pulling on it.
        body.AddComponent<Rigidbody2D>().gravityScale = 0f;
        return body;
    }

    static void Switcher(GameObject segment, float x, int colorIndex)
    {
        var switcher = Make("Switcher", segment, x);
        switcher.tag = "Switcher";
        var trigger = switcher.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        // The trigger is 2000 tall, covering y=-1000 to 1000, far past the walls at ±10.
        trigger.size = new Vector2(0.5f, 2000f);
        switcher.AddComponent<SpriteRenderer>();
        switcher.AddComponent<ColorSwitcher>().ColorIndex = colorIndex;

        // Destroys the bodies that fly into the switcher.
        var blast = Make("Blast", switcher);
        blast.tag = "Switcher";
        // This is the layer Register stops from colliding with Player. The bird never meets the
        // blast, but it still meets the switcher's own trigger.
        blast.layer = LayerMask.NameToLayer("Switcher-Blast");
        var blastTrigger = blast.AddComponent<BoxCollider2D>();
        blastTrigger.isTrigger = true;
        // Same size as the switcher's trigger, and centred on it as a child at local 0.
        blastTrigger.size = trigger.size;
        blast.AddComponent<ColliderTriggerReporter2D>();
    }

    static void CameraRig()
    {
        var holder = Make("CameraHolder");
        holder.AddComponent<CameraHolder>();
        var camera = Make("Camera", holder);
        camera.AddComponent<Camera>();
        // Created disabled. CameraHolder.InitializeSegmentDisable finds it, inactive children
        // included, and enables it.
        camera.AddComponent<CameraBoundsCollider>().enabled = false;
    }

    static void SoundButton()
    {
        var button = Make("SoundButton");
        button.AddComponent<Button>();
        var toggle = button.AddComponent<SoundToggle>();
        toggle.Enabled = Label("SoundOn", "Sound: on", button);
        toggle.Disabled = Label("SoundOff", "Sound: off", button);
    }

    static GameObject Particles(string name, GameObject parent, bool active)
    {
        var particles = Make(name, parent);
        particles.AddComponent<ParticleSystem>();
        particles.SetActive(active);
        return particles;
    }

    static void Tappable(string name, string text, UnityAction onClick, GameObject parent)
    {
        // Label and Button share one object, and onClick calls the given action directly.
        Label(name, text, parent).AddComponent<Button>().onClick.AddListener(onClick);
    }

    static GameObject Label(string name, string text, GameObject parent = null)
    {
        var label = Make(name, parent);
        label.AddComponent<Text>().text = text;
        return label;
    }

    /// <summary>
    /// One mono sample at 44100 Hz, not streamed. It exists so the sound fields are not null.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays is false, so the local position set next is relative to the
            // parent. z is always 0.
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }
}
