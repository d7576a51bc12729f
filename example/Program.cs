// The start: plays Unity's part. It builds what each scene would hold from the game's own classes, wired
// as the inspector would wire them, holds the typed axes and prints the screen after each command.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        // --data takes the word after it as the folder for save files and PlayerPrefs; without it
        // the folder is magnet-boat under the user's local application data.
        int data = Array.IndexOf(args, "--data");
        Application.persistentDataPath = data >= 0 ? args[data + 1] : Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "magnet-boat");
        // The folder is created up front so that the first write of PlayerPrefs.txt or of a save
        // file finds it.
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.isWebPlayer = args.Contains("--webplayer");
        // Both builders must be registered before Load, which only reports a name it cannot find.
        // The level scenes are added later by Map, one for each level.
        Host.Scenes["Preloader"] = Preloader;
        Host.Scenes["Map"] = Map;
        Host.Load("Preloader");

        // Each line of standard input is one command: run that many seconds with the given axes
        // held, then print one screen line. The loop ends at the end of input.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Axes hold only for the command they are typed on, so a bare "2" runs two seconds
            // with every axis at 0.
            Host.Axes.Clear();
            // A line is refused when it is empty, its first word is not a number, an axis word is
            // not exactly NAME=VALUE with a number, or an axis repeats (TryAdd fails).
            // InvariantCulture keeps "1.5" a number in every locale. For "1.5 Horizontal=1", Run
            // gets 1.5 s, which is 75 frames of 0.02 s.
            if (words.Length == 0 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) ||
                !words.Skip(1).All(w => w.Split('=') is [string axis, string value] &&
                    float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) && Host.Axes.TryAdd(axis, v)))
            {
                Console.Error.WriteLine("usage: SECONDS [AXIS=VALUE ...], e.g. 1.5 Horizontal=1 Fire1=1");
                continue;
            }
            Host.Run(seconds);
            // The screen line is the scene name, then "name: text" for each object with a Text,
            // then each SpriteRenderer's colour under its parent's name, all in creation order.
            // The renderers are the map tokens' "color" children, so they print as "Token1:
            // RGBA(0, 1, 0, 1)".
            Console.WriteLine(string.Join(" | ", Host.Objects.Where(g => g.GetComponent<Text>())
                .Select(g => g.name + ": " + g.GetComponent<Text>().text)
                .Concat(Host.Objects.Where(g => g.GetComponent<SpriteRenderer>())
                    .Select(g => g.transform.parent.gameObject.name + ": " + g.GetComponent<SpriteRenderer>().color))
                .Prepend(Host.Scene)));
        }
    }

    /// <summary>
    /// Creates a named, tagged object at (x, y) and returns the one component it adds, so the
    /// caller can wire that component's fields in place.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0, string tag = "Untagged") where T : Component, new()
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y);
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Adds the box to the object that holds c and returns it, so a call can chain on through
    /// .gameObject.
    /// </summary>
    static BoxCollider2D Box(Component c, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = c.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Preloader()
    {
        ProgressBarController bar = Add<ProgressBarController>("ProgressBar");
        bar.gameObject.AddComponent<RectTransform>();
        bar.loadText = Add<Text>("LoadText");
        Add<PreLoader>("PreLoader").progressBar = bar;
    }

    static void Map()
    {
        MapUI hud = Add<MapUI>("HUD", tag: "HUD");
        hud.LevelThumbnail = hud.gameObject.AddComponent<Image>();
        hud.CurrentScore = Add<Text>("Total");
        hud.LevelName = Add<Text>("LevelName");
        hud.LevelAccessScore = Add<Text>("Entry");
        // Only the player has a Rigidbody2D, and Host reports a pair only when one side has a
        // body, so tokens touch the player but never each other. The player's 0.5 box at x 0 and a
        // token's at x 1 are 1 apart against a half-sum of 0.5, so nothing touches at start.
        Box(Add<Rigidbody2D>("Player"), 0.5f, 0.5f).gameObject.AddComponent<MapPlayerToken>();
        // Tokens stand in a column at x 1, one unit apart, the player one unit to their left.
        for (int id = 1; Game.GetLevel(id) != null; id++)
        {
            // Each level the game knows gets a scene under its name, all built by Level. The loop
            // stops at the first id for which GetLevel returns null.
            Host.Scenes[Game.GetLevel(id).Name] = Level;
            MapLevelToken token = Add<MapLevelToken>("Token" + id, 1, id - 1);
            token.levelID = id;
            Box(token, 0.5f, 0.5f, true);
            // The colour object is a child of the token so that the screen line prints it under
            // the token's name.
            Add<SpriteRenderer>("color").transform.parent = token.transform;
        }
    }

    static void Level()
    {
        Camera camera = Add<Camera>("Main Camera", tag: "MainCamera");
        camera.gameObject.AddComponent<GameplayController>();
        GameplayUI ui = Add<GameplayUI>("HUD");
        ui.levelInfoTextBox = Add<Text>("Level");
        ui.ScoreBox = Add<Text>("Score");
        ui.HighScoreBox = Add<Text>("HighScore");
        ui.TimerBox = Add<Text>("Time");

        BoatController boat = Add<BoatController>("Boat", 0, 4, "Boat");
        boat.gameObject.AddComponent<Animator>();
        boat.hull = boat.gameObject.AddComponent<Rigidbody2D>();
        // The magnet has no body of its own. Host walks up to the boat's hull instead, so the
        // magnet's trigger box, centred at (0, 3.5), counts as the boat's and never pairs with the
        // hull.
        GameObject magnet = new GameObject("Magnet") { tag = "Magnet" };
        magnet.transform.parent = boat.transform;
        boat.magnetBox = Box(magnet.transform, 1, 0.5f, true);
        boat.magnetBox.offset = new Vector2(0, -0.5f);

        // One treasure under the magnet, one in the first fish's path, one in the rapids.
        foreach ((float x, float y) in new[] { (0f, 0f), (4f, -2f), (-4f, -3f) })
        {
            TreasureController treasure = Add<TreasureController>("Treasure", x, y, "Treasure");
            treasure.collectSound = new AudioClip { name = "collect" };
            Box(treasure, 0.5f, 0.5f).gameObject.AddComponent<Rigidbody2D>();
        }
        // Neither the abyss nor the rapids has a body, so they never pair with each other. The
        // abyss's default 1x1 box sits on the rapids' left end.
        Add<BoxCollider2D>("Abyss", -6.5f, -3, "Abyss").isTrigger = true;

        // Prefab takes the explosion out of the scene's objects, so it gets no frames or contacts;
        // it runs only as copies made by Instantiate.
        GameObject explosion = Host.Prefab(new GameObject("Explosion"));
        explosion.AddComponent<ExplosionController>();
        explosion.AddComponent<CircleCollider2D>().isTrigger = true;
        explosion.AddComponent<AudioSource>().clip = new AudioClip { name = "explosion" };
        // The second fish trails the first into its blast.
        foreach (float x in new[] { 2f, 1.2f })
        {
            // The fish at x 2 and x 1.2 are 0.8 apart, more than their boxes' half-sum of 0.5, so
            // they start apart.
            BombfishController fish = Add<BombfishController>("Bombfish", x, -2, "Fish");
            fish.explosionPrefab = explosion;
            fish.Direction = BombfishController.DirEnum.RIGHT;
            Box(fish, 0.5f, 0.5f).gameObject.AddComponent<Rigidbody2D>();
        }

        RapidsController rapids = Add<RapidsController>("Rapids", -4.5f, -3);
        rapids.speed = 5;
        rapids.direction = RapidsController.RapidsDirection.LEFT;
        rapids.particles = rapids.gameObject.AddComponent<ParticleSystem>();
        // The 4x1 box spans x -6.5 to -2.5 and y -3.5 to -2.5, so it holds the treasure at (-4,
        // -3).
        Box(rapids, 4, 1, true);

        // Edge colliders take no part in Host's contacts or raycasts, so the floor only holds its
        // two points.
        Add<AlignColliderPoints>("Floor", 0, -4).gameObject.AddComponent<EdgeCollider2D>().points =
            new[] { new Vector2(-8.2f, 0.1f), new Vector2(8.3f, -0.2f) };
    }
}
