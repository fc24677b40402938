// The engine's part and no more: the scenes "Comix" and "Grow" as code (what Unity keeps in scene
// files), frames of 1/60 s, input from standard input and what is on screen. Run it from
// 001_ComixController so that its Resources folder is found.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The static constructor registers both scene builders before Main runs. Main then passes one
/// command per input line to Execute. Every command that presses input or waits advances the engine
/// through Frames, so Awake, Start, Update and scene loads happen only there.
/// </summary>
public static class Program
{
    /// <summary>
    /// What the current scene wires to each GUI button's OnClick, by the button's name.
    /// </summary>
    public static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    /// <summary>
    /// The Application.quitting handler sets this. The read loop in Main and the loop in Frames
    /// both stop on it, and Start clears it so that an earlier quit does not end a fresh run.
    /// </summary>
    public static bool quit;

    static Program()
    {
        Engine.AddScene("Comix", Comix);
        Engine.AddScene("Grow", Grow);
        Application.quitting += () =>
        {
            quit = true;
            Console.WriteLine("The application quits.");
        };
    }

    public static void Main(string[] args)
    {
        // The first argument must match a RuntimePlatform member exactly, case included, such as
        // Android. Any other word throws out of Main, since this Parse is outside the catch in
        // Execute.
        if (args.Length > 0) Application.platform = (RuntimePlatform) Enum.Parse(typeof(RuntimePlatform), args[0]);
        Start("Comix");
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Execute(line);
    }

    /// <summary>
    /// Starts the application afresh in that scene and runs its first frame.
    /// </summary>
    public static void Start(string sceneName)
    {
        quit = false;
        Engine.Start(sceneName);
        Frames(1);
    }

    public static void Execute(string line)
    {
        // Empty entries are dropped, so runs of spaces act as one. A blank line gives no words at
        // all and falls through to the help line.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Each handled case returns. An unknown word, or a command whose arguments are missing
            // or fail to parse, ends at the help line below; "click 1" does so when words[2]
            // throws IndexOutOfRangeException.
            switch (words.Length > 0 ? words[0] : "")
            {
                case "key":
                    // Case is ignored, so "key space" presses Space. The press counts only for the
                    // single frame run next, since each frame clears input at its end.
                    Input.PressKey((KeyCode) Enum.Parse(typeof(KeyCode), words[1], true));
                    Frames(1);
                    return;
                case "click":
                    Input.PressMouse(new Vector3(Number(words[1]), Number(words[2]), 0));
                    Frames(1);
                    return;
                case "button":
                    // Every word after the first is joined back with single spaces, so "button
                    // Right Button" looks up "Right Button".
                    string name = string.Join(" ", words.Skip(1));
                    Action onClick;
                    // The action runs only while an active object of that name exists, so a button
                    // under an inactive parent counts as not on screen.
                    if (buttons.TryGetValue(name, out onClick) && GameObject.Find(name) != null) onClick();
                    else Console.WriteLine("No button " + name + " on screen.");
                    Frames(1);
                    return;
                case "wait":
                    // Seconds become frames at sixty per second, rounded: wait 0.5 runs 30 frames,
                    // wait 0.01 runs 1, and zero or a negative time runs none.
                    Frames((int) Math.Round(Number(words[1]) * 60));
                    return;
                case "show":
                    Show();
                    return;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
        }
        Console.WriteLine("Commands: key NAME, click X Y, button NAME, wait SECONDS, show");
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Frames(int count)
    {
        // The loop stops as soon as the application quits, so a quit in the middle of a wait runs
        // no further frames.
        for (int i = 0; i < count && !quit; i++) Engine.RunFrame();
    }

    static void Show()
    {
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string line = o.name + " at " + o.transform.position + " turned " + o.transform.rotation;
            var text = o.GetComponent<Text>();
            if (text != null && text.enabled) line += " text \"" + text.text + "\" " + text.color;
            var image = o.GetComponent<Image>();
            if (image != null && image.enabled) line += " image " + (image.sprite != null ? image.sprite.name + " " : "") + image.color;
            var sprite = o.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled) line += " sprite " + sprite.sprite?.name;
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Transform keeps world positions, so each child is placed at the point given here and does
    /// not follow its parent. The builders therefore pass each child its parent's own coordinates.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        var label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Button(string name, string labelName, Transform parent, float x, float y, string text, Action onClick)
    {
        var button = Make(name, parent, x, y);
        button.AddComponent<Image>();
        Label(labelName, button.transform, x, y, text);
        buttons[name] = onClick;
    }

    static void Comix()
    {
        buttons.Clear();
        Make("Page", null, 0, 0).AddComponent<Image>();
        Label("Hint", null, 0, -2, "");
        var controller = Make("Comix Controller", null, 0, 0).AddComponent<ComixController.ComixController>();
        controller.comixName = "Intro";
        controller.buttonColor = new Color(0.2f, 0.2f, 0.2f, 0.8f);
        controller.buttonTextColor = new Color(1, 1, 1, 1);
        controller.hintTextColor = new Color(1, 1, 0, 1);
        controller.previousSceneName = "Menu";
        controller.nextSceneName = "Grow";
        Button("Left Button", "Left Button Text", null, -4, -3, "Previous", controller.OnLeftButton);
        Button("Right Button", "Right Button Text", null, 4, -3, "Next", controller.OnRightButton);
        Button("Back Button", "Back Button Text", null, -4, 3, "Back", controller.OnBackButton);
        Button("Skip Button", "Skip Button Text", null, 4, 3, "Skip", controller.OnSkipButton);
    }

    /// <summary>
    /// One tile per cell, 1.0 apart in x and 0.6 in y around the centre, where
    /// SoilTileBehaviour reads its cell back from.
    /// </summary>
    static void Grow()
    {
        buttons.Clear();
        Make("Main Camera", null, 0, 0).AddComponent<Camera>();
        Make("Input Handler", null, 0, 0).AddComponent<InputHandler>();
        var gui = Make("GUI Handler", null, 0, 0).AddComponent<GUIHandler>();
        var field = Make("Field", null, 0, 0).AddComponent<FieldBehaviour>();
        var food = Enumerable.Range(1, 5).Select(i => new Sprite { name = "Food " + i }).ToArray();
        for (int w = 0; w < field.width; w++)
        {
            for (int h = 0; h < field.height; h++)
            {
                // Integer division centres the grid. For width 5, width / 2 is 2, so columns run
                // from x -2 to 2 and rows from y -1.2 to 1.2 in steps of 0.6. An even width of 4
                // would give x from -2 to 1.
                float x = w - field.width / 2, y = (h - field.height / 2) * 0.6f;
                var tile = Make("Soil Tile " + w + " " + h, null, x, y);
                tile.AddComponent<SoilTileBehaviour>().sprites = food;
                // The box matches the tile spacing, so neighbouring boxes share edges. A click on
                // a shared edge lies in both and goes to the tile made first, because Physics2D
                // returns the first match.
                tile.AddComponent<BoxCollider2D>().size = new Vector2(1.0f, 0.6f);
                var allowed = Make("Allowed", tile.transform, x, y);
                allowed.AddComponent<AllowedBehaviour>();
                Make("Allow", allowed.transform, x, y).AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Allow" };
                var denied = Make("Denied", tile.transform, x, y);
                denied.AddComponent<DeniedBehaviour>();
                Make("Deny", denied.transform, x, y).AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Deny" };
                Make("Sprout", tile.transform, x, y).AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Sprout" };
                Make("Capture SFX", tile.transform, x, y);
                Make("Lost SFX", tile.transform, x, y);
            }
        }
        var info = Make("App Info", null, -5, -3.5f).AddComponent<AppInfoDisplayBehaviour>();
        Label("VersionInfo", info.transform, -5, -3.5f, "");
        // The cast lets the two method groups be added into one delegate, which runs
        // OnPrivacyPolicy first and then OnGUIButtonPressed.
        Button("PrivacyPolicyButton", "Text", info.transform, -5, -4, "Privacy policy", (Action) info.OnPrivacyPolicy + gui.OnGUIButtonPressed);
        var demo = Make("Demo Label", null, 0, 3.5f).AddComponent<DemoLabelBehaviour>();
        Label("DemoLabelText", demo.transform, 0, 3.5f, "DEMO");
        Label("RemaningTimeIndicator", demo.transform, 0, 3, "");
        Label("Regeneration Text", null, 0, -3.5f, "Regeneration").gameObject.AddComponent<RegenerationTextBehaviour>();
        Make("Flare Holder", null, 0, 0).AddComponent<RotateFlareHolder>();
    }
}
