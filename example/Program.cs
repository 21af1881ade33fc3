// The host's part that Unity would play: builds the game scene in code with the inspector's values,
// feeds the player's mouse from typed commands and shows the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Name under which Start registers Build and then loads it; SceneManager looks builders up by
    /// this exact string.
    /// </summary>
    public const string Scene = "Road";
    const string Usage = "commands: start, quit, wait SECONDS, drag TOOL X Y";
    // The cars drive right along y = 0 from the spawner; the tools wait below the road.
    public static readonly Vector2[] Slots = { new Vector2(-3, -3), new Vector2(0, -3), new Vector2(3, -3) };
    /// <summary>
    /// Set by Build on every load of the scene, so Command and Screen need Start to have run its
    /// first frame or they hit a null.
    /// </summary>
    static UI ui;

    /// <summary>
    /// Reads one command per line until Application.isPlaying turns false or input ends, and
    /// redraws the screen after every line. A bad number (FormatException), a missing argument
    /// (IndexOutOfRangeException) or an unknown tool name (InvalidOperationException from First)
    /// only prints the usage.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.Write(Screen());
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null; )
        {
            try
            {
                Command(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
            {
                Console.WriteLine(Usage);
            }
            Console.Write(Screen());
        }
    }

    public static void Start()
    {
        // Numbers typed in commands, built by the tests and printed on screen all use a dot as the
        // decimal mark, whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset so that a run which quit earlier in the same process can play again.
        Application.isPlaying = true;
        SceneManager.Add(Scene, Build);
        // LoadScene only marks the scene as pending. The frame below is what clears the old
        // objects and calls Build, so without it ui stays null.
        SceneManager.LoadScene(Scene);
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // Runs of spaces are ignored. An empty line gives no words, so FirstOrDefault returns null
        // and the switch falls to the usage.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word.FirstOrDefault())
        {
            case "start":
                ui.StartGame();
                Engine.Frame();
                break;
            case "quit":
                ui.QuitGame();
                break;
            case "wait":
                // Seconds become whole frames of Engine.step: wait 3.1 gives 3.1 / 0.02 = 155
                // frames, and a negative value or anything under 0.01 second runs none.
                for (int i = (int)Math.Round(float.Parse(word[1]) / Engine.step); i > 0; i--)
                    Engine.Frame();
                break;
            // Tool names match case-insensitively, so drag wrench finds Wrench.
            case "drag":
                // Press on the tool, move to X Y, release: one frame each.
                var tool = Engine.objects.First(o => o.name.Equals(word[1], StringComparison.OrdinalIgnoreCase));
                var to = new Vector3(float.Parse(word[2]), float.Parse(word[3]), 0);
                // Pressing exactly at the tool's center puts the engine's zero-size press point
                // inside its box. The first frame sees the button go down and the last sees it
                // come up.
                Input.mousePosition = tool.transform.position;
                Input.mouseHeld = true;
                Engine.Frame();
                Input.mousePosition = to;
                Engine.Frame();
                Input.mouseHeld = false;
                Engine.Frame();
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    // The title and its buttons while shown, the score, the game-over text, then each visible sprite on screen.
    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (var shown in new[] { ui.titleImage, ui.startButton, ui.quitButton }.Where(o => o.activeSelf))
            screen.AppendLine($"[{shown.name}]");
        if (ui.scoreText.enabled)
            screen.AppendLine(ui.scoreText.text);
        if (ui.gameOverImage.activeSelf)
            screen.AppendLine(ui.gameOverText.text);
        foreach (var o in Engine.objects)
        {
            var sprite = o.GetComponent<SpriteRenderer>();
            var p = o.transform.position;
            // Prefabs are never in Engine.objects, so only scene objects show. Anything outside x
            // in [-10, 10] or y in [-6, 6] is off screen and left out.
            if (o.activeSelf && sprite != null && sprite.enabled && Math.Abs(p.x) <= 10 && Math.Abs(p.y) <= 6)
                screen.AppendLine($"{o.name,-14}{o.tag,-10}{sprite.sprite.name,-14}({p.x:0.0}, {p.y:0.0})" + (o.GetComponent<Animator>()?.enabled == true ? " smoke" : ""));
        }
        // A blank line ends each screen so successive ones stay apart.
        return screen.AppendLine().ToString();
    }

    /// <summary>
    /// The engine calls this on each load of the scene, so it rebuilds everything and replaces ui.
    /// The UI component is added before its fields are set, and because Canvas is already in the
    /// scene, any Awake it has runs at that moment.
    /// </summary>
    static void Build()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        ui = new GameObject("Canvas").AddComponent<UI>();
        ui.titleImage = new GameObject("Title");
        ui.startButton = new GameObject("Start");
        ui.quitButton = new GameObject("Quit");
        ui.scoreText = new GameObject("Score").AddComponent<Text>();
        ui.gameOverImage = new GameObject("Game Over");
        ui.gameOverText = ui.gameOverImage.AddComponent<Text>();
        // Hidden at first, so Screen prints no game-over text until something shows it.
        ui.gameOverImage.SetActive(false);

        // The car is a prefab: it stays out of the scene, and its scripts get no Awake or messages
        // until the spawner clones it. Its Animator starts disabled, and each clone copies that.
        var car = Body("Car", true);
        car.AddComponent<Animator>().enabled = false;
        car.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        var controller = car.AddComponent<CarController>();
        controller.fixedCar = Art("fixedCar");
        controller.noTireLeft = Art("noTireLeft");
        controller.noTireRight = Art("noTireRight");
        controller.flatTireLeft = FlatTire("flatTireLeft");
        controller.flatTireRight = FlatTire("flatTireRight");
        var spawner = new GameObject("Car Spawner");
        // The spawner sits on the left edge of the shown area, at x = -10 on the road line.
        spawner.transform.position = new Vector3(-10, 0, 0);
        spawner.AddComponent<CarSpawner>().car = car;

        // One score100 prefab is shared by the extinguisher and the wrench.
        var score100 = Popup("score100");
        var tools = new[] { Tool("Extinguisher", 0), Tool("Wrench", 1), Tool("SpareTire", 2) };
        tools[0].AddComponent<FireExtinguisher>().score100 = score100;
        tools[1].AddComponent<Wrench>().score100 = score100;
        tools[2].AddComponent<SpareTire>().score200 = Popup("score200");
        var randomizer = new GameObject("Randomizer").AddComponent<Randomizer>();
        randomizer.toolPrefabs = tools;
        randomizer.newPositions = Slots;
    }

    // Sprites are blank placeholders named after their field.
    static Sprite Art(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// prefab decides whether the object joins the scene. The sprite is named after the object, and
    /// that name is what Screen prints.
    /// </summary>
    static GameObject Body(string name, bool prefab)
    {
        var body = new GameObject(name, prefab);
        body.AddComponent<SpriteRenderer>().sprite = Art(name);
        return body;
    }

    static GameObject FlatTire(string name)
    {
        var tire = Body(name, true);
        tire.tag = "Flat Tire";
        // With no gravity, a flat tire stays in place in Rigidbody2D.Step until its gravityScale
        // is changed.
        tire.AddComponent<Rigidbody2D>().gravityScale = 0;
        tire.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        return tire;
    }

    static GameObject Popup(string name)
    {
        var popup = Body(name, true);
        popup.AddComponent<Rigidbody2D>().gravityScale = 0;
        popup.AddComponent<FloatUp>();
        return popup;
    }

    static GameObject Tool(string name, int slot)
    {
        var tool = Body(name, false);
        tool.transform.position = Slots[slot];
        tool.AddComponent<Drag>();
        // Default 1 x 1 box, which mouse presses and overlaps are tested against.
        tool.AddComponent<BoxCollider2D>();
        return tool;
    }
}
