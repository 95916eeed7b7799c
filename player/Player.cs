/*
 * The start: a console player that does the host's part for the Unity engine stand-in. It
 * registers the game's scenes, loads one, and runs frames on typed commands, one a line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
    static void Main(string[] args)
    {
        Boot(args);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Do(line);
        if (Application.quitRequested)
            Console.WriteLine("The game called Application.Quit: the player ends.");
    }

    // Arguments: [--editor] [--prefs FILE] [SCENE]; scene 0 (Logo) by default.
    public static void Boot(params string[] args)
    {
        // Invariant culture makes float.Parse in Number and the numbers printed by Show use a dot
        // as the decimal mark on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string root = AppContext.BaseDirectory;
        // Walks up from the program's folder until one holds Games.slnx; the game's sources under
        // src are then taken as its data path.
        while (!File.Exists(Path.Combine(root, "Games.slnx")))
            root = Path.GetDirectoryName(root);
        Application.dataPath = Path.Combine(root, "src");
        // Scripts see a device platform unless --editor is given.
        Application.platform = RuntimePlatform.Android;
        string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pipes-prefs");
        string scene = "Logo";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--editor")
                Application.platform = RuntimePlatform.WindowsEditor;
            else if (args[i] == "--prefs")
                prefs = args[++i];
            else
                scene = args[i];
        }
        // Preferences open before any scene is built, so the first scene's scripts can read them.
        PlayerPrefs.Open(prefs);
        Scenes.Register();
        // Start only marks the scene as pending; the Frame after it builds the scene and runs
        // Awake and Start, so the first typed command finds it loaded.
        Engine.Start(scene);
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // At most three words, so the last word of "type NAME TEXT" keeps its spaces; a blank line
        // gives no words and the null case.
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // Sixty frames per second asked: "wait 1.5" rounds 90 and runs 90 frames,
                    // stopping early once the game asks to quit.
                    for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0 && !Application.quitRequested; i--)
                        Engine.Frame();
                    break;
                case "key":
                    // The key is named exactly as a KeyCode member, for example Escape; an unknown
                    // name throws and the catch below reports it.
                    Input.Press(Enum.Parse<KeyCode>(w[1]));
                    Engine.Frame();
                    break;
                case "click":
                    // Substring(6) drops "click " and keeps the whole rest of the line, so a label
                    // may hold spaces.
                    Click(line.Trim().Substring(6));
                    break;
                case "tap":
                case "shift-tap":
                    if (w[0] == "shift-tap")
                        Input.Press(KeyCode.LeftShift);
                    Input.Tap(new Vector3(Number(w[1]), Number(w[2]), 0));
                    Engine.Frame();
                    break;
                case "type":
                    // Sets the field's text with no frame; the first field whose object has that
                    // name is used, and none found throws.
                    Object.FindObjectsOfType<InputField>().First(f => f.gameObject.name == w[1]).text = w.Length > 2 ? w[2] : "";
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Commands: wait SECONDS, key NAME, click LABEL, tap X Y, shift-tap X Y, type NAME TEXT, show, quit");
                    break;
            }
        }
        catch (Exception e)
        {
            // A missing word, a number that won't parse or a name not found ends up here, and the
            // player goes on reading lines.
            Console.WriteLine("Cannot do \"" + line.Trim() + "\": " + e.Message);
        }
    }

    static float Number(string s) => float.Parse(s);

    static void Click(string label)
    {
        // A Button or Toggle matches by its object's name or by the text of its child named Text,
        // as Scenes.Button builds them; the first match in scene order wins.
        Component control = Object.FindObjectsOfType<Component>().FirstOrDefault(c => (c is Button || c is Toggle)
            && (c.gameObject.name == label || c.transform.FindChild("Text")?.GetComponent<Text>()?.text == label));
        if (control == null)
            Console.WriteLine("No button or toggle reads " + label);
        else if (!Engine.Click(control))
            Console.WriteLine(label + " can't be clicked now");
        // A frame runs even when nothing was clicked, so time still moves on.
        Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        // Only objects active in the hierarchy are listed, and templates never are.
        foreach (Text t in Object.FindObjectsOfType<Text>())
            Console.WriteLine("  text \"" + t.text + "\" alpha " + t.color.a.ToString("0.00"));
        foreach (SpriteRenderer s in Object.FindObjectsOfType<SpriteRenderer>())
            Console.WriteLine("  sprite " + s.gameObject.name + " (" + s.sprite?.name + ") at " + s.transform.position + " z " + s.transform.eulerAngles.z + " " + s.color);
        foreach (CanvasGroup g in Object.FindObjectsOfType<CanvasGroup>())
            Console.WriteLine("  group " + g.gameObject.name + " alpha " + g.alpha.ToString("0.00"));
        foreach (InputField f in Object.FindObjectsOfType<InputField>())
            Console.WriteLine("  field " + f.gameObject.name + " \"" + f.text + "\"");
        foreach (Toggle t in Object.FindObjectsOfType<Toggle>())
            Console.WriteLine("  toggle " + t.gameObject.name + (t.isOn ? " on" : " off"));
        foreach (ScrollRect r in Object.FindObjectsOfType<ScrollRect>())
            Console.WriteLine("  scroll " + r.gameObject.name + " at " + r.verticalNormalizedPosition);
        foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
            Console.WriteLine("  audio " + a.gameObject.name + (a.isPlaying ? " playing" : " stopped") + " volume " + a.volume);
        // With no camera tagged MainCamera this throws, and Do reports it.
        Console.WriteLine("  camera size " + Camera.main.orthographicSize + " background " + Camera.main.backgroundColor);
    }
}
