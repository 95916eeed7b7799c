/*
 * The game's scenes, built in code with the objects and fields that each Unity scene would hold
 * (no scene file is written). Art is not here: sprites are named blank placeholders.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Five shared sprites, indexed by tile type 0 to 4, used by both the game's tile templates and
    /// the editor's tile.
    /// </summary>
    static readonly Sprite[] tileSprites = Enumerable.Range(0, 5).Select(t => new Sprite("Tile" + t)).ToArray();

    public static void Register()
    {
        // The build index is what LoadScene(int) looks up; registering a name again replaces its
        // builder and index.
        SceneManager.Register("Logo", 0, Logo);
        SceneManager.Register("Menu", 1, Menu);
        SceneManager.Register("Levels", 2, Levels);
        SceneManager.Register("Level", 3, () => Play(false, false));
        SceneManager.Register("Endless", 4, () => Play(false, true));
        SceneManager.Register("Time", 5, () => Play(true, false));
        SceneManager.Register("TimeEnd", 6, TimeEnd);
        SceneManager.Register("HowTo", 7, () => Info("Tap a tile to turn it. A level is solved when every pipe end meets another."));
        SceneManager.Register("Donate", 8, () => Info("Donate: thank you for supporting the game."));
        SceneManager.Register("Editor", 9, Editor);
    }

    static GameObject MainCamera()
    {
        GameObject go = new GameObject("Main Camera", typeof(Camera));
        // Camera.main finds the camera only through this tag.
        go.tag = "MainCamera";
        return go;
    }

    static Text Label(string name, string text, GameObject parent = null)
    {
        Text t = new GameObject(name, typeof(RectTransform)).AddComponent<Text>();
        t.text = text;
        // A null parent leaves the label as a root object.
        t.transform.parent = parent?.transform;
        return t;
    }

    // A button named after its label, with the label in a child "Text".
    static GameObject Button(string label, Action onClick)
    {
        GameObject go = new GameObject(label, typeof(RectTransform));
        Button b = go.AddComponent<Button>();
        // The Levels screen passes null for its template button, which then gets no listener here.
        if (onClick != null)
            b.onClick.AddListener(onClick);
        // The child must be named Text: Player.Click matches buttons by it, and Play reaches the
        // Back label through FindChild("Text").
        Label("Text", label, go);
        return go;
    }

    static Image Fade()
    {
        Image fade = new GameObject("Fade", typeof(RectTransform)).AddComponent<Image>();
        // Opaque black, so the screen starts fully covered.
        fade.color = new Color(0, 0, 0, 1);
        return fade;
    }

    static void Logo()
    {
        MainCamera();
        new GameObject("Logo").AddComponent<SpriteRenderer>().sprite = new Sprite("Logo");
        CanvasGroup fade = new GameObject("Fade", typeof(RectTransform)).AddComponent<CanvasGroup>();
        // Starts transparent, unlike the Image fades, which start opaque.
        fade.alpha = 0;
        new GameObject("LogoManager").AddComponent<LogoManager>().fade = fade;
    }

    static void Menu()
    {
        MainCamera();
        MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        menu.fade = Fade();
        menu.exit = new GameObject("Exit", typeof(RectTransform)).AddComponent<CanvasGroup>();
        menu.exit.alpha = 0;
        // The exit notice sits under its CanvasGroup, whose alpha of 0 keeps it invisible.
        Label("Text", "Press again to exit", menu.exit.gameObject);
        Button("Levels", menu.Levels);
        Button("Time", menu.TimeRun);
        Button("Endless", menu.Endless);
        Button("Donate", menu.Donate);
        Button("HowTo", menu.HowTo);
        GameObject music = new GameObject("Music", typeof(AudioSource), typeof(Music));
        music.tag = "Music";
        Toggle toggle = new GameObject("Mute", typeof(RectTransform)).AddComponent<Toggle>();
        Mute mute = toggle.gameObject.AddComponent<Mute>();
        mute.muteToggle = toggle;
        // The listener drops the toggle's new value; Engine.Click has already flipped isOn before
        // invoking it.
        toggle.onValueChanged.AddListener(on => mute.MuteToggle());
        new GameObject("AdManager").AddComponent<AdManager>();
    }

    // How-to, and the Donate screen that has no script of its own: text, a Back button, a fade.
    static void Info(string text)
    {
        MainCamera();
        HowToManager info = new GameObject("HowToManager").AddComponent<HowToManager>();
        info.scrollRect = new GameObject("Scroll", typeof(RectTransform)).AddComponent<ScrollRect>();
        Label("Text", text, info.scrollRect.gameObject);
        Button("Back", info.Back);
        info.fade = Fade();
    }

    static void Levels()
    {
        MainCamera();
        LevelsManager levels = new GameObject("LevelsManager").AddComponent<LevelsManager>();
        // As a template the button stays out of the scene, gets no Awake or Start and can't be
        // clicked; only copies made with Instantiate enter the scene.
        levels.buttonPrefab = Engine.Template(Button("Button", null));
        levels.root = new GameObject("Content", typeof(RectTransform));
        levels.fade = Fade();
        levels.total = 3;
        Button("Back", levels.Back);
    }

    // A numbered level, an endless puzzle or a timed one: the same Game with its scene's objects.
    static void Play(bool timed, bool endless)
    {
        MainCamera();
        Game game = new GameObject("Game").AddComponent<Game>();
        if (timed)
            game.timeText = Label("Time", "");
        game.errorText = Label("Error", "");
        // Inactive, so FindObjectsOfType and Show skip it until it is set active.
        game.errorText.gameObject.SetActive(false);
        game.levelNrText = Label("LevelNr", "");
        // Alpha 0 makes the level number invisible at first.
        game.levelNrText.color = new Color(0, 0, 0, 0);
        // The Back button's label text is handed to the game rather than the button.
        game.backText = Button("Back", game.Back).transform.FindChild("Text").GetComponent<Text>();
        game.nextButton = Button("Next", game.NextLevel).AddComponent<CanvasGroup>();
        game.nextButton.alpha = 0;
        // Engine.Click refuses a control under a CanvasGroup that is not both interactable and
        // blocking raycasts, so Next can't be clicked until both are set.
        game.nextButton.interactable = game.nextButton.blocksRaycasts = false;
        game.fadeGo = new GameObject("FadeGo").AddComponent<SpriteRenderer>();
        game.fadeGo.color = new Color(0, 0, 0, 1);
        game.fadeUI = Fade();
        game.tiles = Enumerable.Range(0, 5).Select(type =>
        {
            // Each tile type is a template copied by Instantiate; Instantiate names the copies
            // with "(Clone)" appended.
            GameObject tile = Engine.Template(new GameObject("Tile" + type));
            tile.tag = "Tile";
            tile.AddComponent<SpriteRenderer>().sprite = tileSprites[type];
            tile.AddComponent<Tile>().type = type;
            return tile;
        }).ToArray();
        game.backgroundColor = new[] { new Color(0.98f, 0.85f, 0.55f), new Color(0.6f, 0.85f, 0.95f), new Color(0.75f, 0.95f, 0.7f) };
        game.tileColor = new[] { new Color(0.45f, 0.25f, 0.1f), new Color(0.1f, 0.25f, 0.5f), new Color(0.15f, 0.4f, 0.15f) };
        // The 15 kinds of tile, each type in each of its rotations, with the exits that Tile gives it.
        int[] rotations = { 4, 4, 4, 1, 2 };
        game.c = Enumerable.Range(0, 5).SelectMany(type => Enumerable.Range(0, rotations[type]).Select(rotation =>
        {
            // These Tiles are made with new, outside any GameObject and the engine, so they get no
            // Awake or Start; they only serve UpdateExits.
            Tile t = new Tile { type = type, currentRotation = rotation };
            t.UpdateExits();
            // Names read type, then rotation: type 4 at rotation 1 gives "Tile4.1".
            return new TileBuildInfo { name = "Tile" + type + "." + rotation, type = type, rotation = rotation, left = t.left, right = t.right, up = t.up, down = t.down };
        })).ToArray();
        if (endless)
            new GameObject("Endless").AddComponent<Endless>().tiles = game.tiles;
    }

    static void TimeEnd()
    {
        MainCamera();
        TimeEnd end = new GameObject("TimeEnd").AddComponent<TimeEnd>();
        end.completed = Label("Completed", "");
        end.best = Label("Best", "");
        Button("Back", end.Back);
        Button("Again", end.Again);
        // The fade group keeps CanvasGroup's default alpha of 1.
        end.fadeUI = new GameObject("Fade", typeof(RectTransform)).AddComponent<CanvasGroup>();
    }

    static void Editor()
    {
        MainCamera();
        LevelBuild build = new GameObject("LevelBuild").AddComponent<LevelBuild>();
        // The fields' object names are what "type LevelNr 3" or "type SizeX 8" address.
        build.levelNr = new GameObject("LevelNr", typeof(RectTransform)).AddComponent<InputField>();
        build.sizeX = new GameObject("SizeX", typeof(RectTransform)).AddComponent<InputField>();
        build.sizeY = new GameObject("SizeY", typeof(RectTransform)).AddComponent<InputField>();
        build.tile = Engine.Template(new GameObject("Tile"));
        TileBuild tile = build.tile.AddComponent<TileBuild>();
        // The Blank sprite is both drawn and kept as the tile's blank.
        tile.blank = build.tile.AddComponent<SpriteRenderer>().sprite = new Sprite("Blank");
        tile.sprites = tileSprites;
        tile.type = -1;
        for (int type = -1; type < 5; type++)
        {
            // Copying the loop variable gives each lambda its own type; capturing type directly
            // would give every button the loop's final value, 5.
            int selected = type;
            // Buttons are named "-1" to "4", so "click -1" selects the blank type.
            Button(type.ToString(), () => build.SelTileType(selected));
        }
        Button("Build", build.BuildGrid);
        Button("SaveRight", build.SaveRight);
        Button("LoadRight", build.LoadRight);
        Button("Mix", build.Mix);
        Button("Save", build.SaveLevel);
        Button("Load", build.LoadLevel);
        Button("Next", build.Next);
    }
}
