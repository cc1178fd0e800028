// The start: does the engine's part. It registers the scenes in build order, loads scene 0, and
// runs one frame of simulated time after each typed command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Make;

public static class Host
{
    /// <summary>
    /// Holds the finger ids currently held down, in press order. touch adds to it, release empties
    /// it, and Frames keeps each held finger on screen.
    /// </summary>
    static List<int> fingers = new List<int>();

    public static void Main(string[] args)
    {
        // Returns the word after --name in args, or else the environment variable. For example
        // "--prefs saves.txt" gives saves.txt. A trailing "--prefs" with nothing after it gives
        // null and falls back to the environment.
        string Setting(string name, string env) =>
            args.SkipWhile(a => a != "--" + name).Skip(1).FirstOrDefault() ?? Environment.GetEnvironmentVariable(env);
        // Enum.Parse ignores case, so french and French both work. An unknown name throws here,
        // before any scene is loaded.
        if (Setting("language", "GAME_LANGUAGE") is string language) Application.systemLanguage = Enum.Parse<SystemLanguage>(language, true);
        if (Setting("prefs", "GAME_PREFS") is string prefs) PlayerPrefs.Load(prefs);
        // The folder is set even when the setting is null.
        WWW.folder = Setting("www", "GAME_WWW");
        Start();
        string line;
        // The loop ends when quit is requested or input runs out. Prefs are saved after every
        // command and once more at the end.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Command(line);
            PlayerPrefs.Save();
        }
        PlayerPrefs.Save();
    }

    /// <summary>Registers the scenes and the prefabs that Resources serves, then loads scene 0.</summary>
    public static void Start()
    {
        // The list is cleared so that calling Start again does not append duplicates. A scene's
        // position in the list is its build index: Splash 0, Menu 1, EasyLevel 2, NumberSmash 3,
        // Infiltrate 4, Loose 5, Examples 6.
        Engine.scenes.Clear();
        Engine.scenes.AddRange(new (string, Action)[]
        {
            ("Splash", Scenes.Splash), ("Menu", Scenes.Menu), ("EasyLevel", Scenes.EasyLevel), ("NumberSmash", Scenes.NumberSmash),
            ("Infiltrate", Scenes.Infiltrate), ("Loose", Scenes.Loose), ("Examples", Scenes.Examples),
        });
        Engine.sceneLoaded = name => Engine.Print("== Scene " + name);
        // Three prefabs, each with a sprite of its own name, are registered in Resources.prefabs
        // under that name. SlowCameraText gets a TextMesh instead of a sprite.
        foreach (var name in new[] { "DoorAnimation", "zzz", "CatchingGuard" })
        {
            var prefab = Engine.Prefab(Obj(name));
            prefab.Art(name);
            Resources.prefabs[name] = prefab;
        }
        var slow = Engine.Prefab(Obj("SlowCameraText"));
        slow.Add<TextMesh>();
        Resources.prefabs["SlowCameraText"] = slow;
        SceneManagerLoad("0");
    }

    static void SceneManagerLoad(string scene)
    {
        // A numeric argument is a build index, so "2" loads EasyLevel. Anything else is looked up
        // by name.
        int index = int.TryParse(scene, out var i) ? i : Engine.SceneIndex(scene);
        Engine.LoadScene(index);
        Engine.LoadNow();
    }

    /// <summary>Finds an active object by name; "NAME#2" is the second of that name.</summary>
    public static GameObject Find(string name, bool activeOnly = true)
    {
        // For "Cube#2", hash is 4, nth is 2 and the name becomes Cube, so the search skips the
        // first match and returns the second. A name that starts with # is kept whole, and so is
        // "Cube#0", because nth must be above 0 for the suffix to be cut.
        int hash = name.LastIndexOf('#');
        int nth = hash > 0 && int.TryParse(name.Substring(hash + 1), out var k) ? k : 1;
        if (hash > 0 && nth > 0) name = name.Substring(0, hash);
        // Returns null when there are fewer matches. With activeOnly false, inactive objects count
        // too.
        return Engine.Objects().Where(g => g.name == name && (!activeOnly || g.activeInHierarchy)).Skip(nth - 1).FirstOrDefault();
    }

    /// <summary>Runs one typed command and the frame after it; prints and returns the answer.</summary>
    public static string Command(string line)
    {
        // Splits off the verb from the rest. The verb is lowercased, while the rest is trimmed but
        // keeps its case and inner spaces.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1].Trim() : null;
        string answer;
        // Any exception from a command becomes an answer starting with error:, so a bad command
        // never ends the input loop. The frame that command would have run is skipped.
        try { answer = Do(words[0].ToLowerInvariant(), arg); }
        catch (Exception e) { answer = "error: " + e.Message; }
        // Empty answers, such as the one from load, print nothing.
        if (answer.Length > 0) Engine.Print(answer);
        return answer;
    }

    static string Do(string verb, string arg)
    {
        switch (verb)
        {
            case "click":
                // Only active objects are found. A missing name, an object without a Button, or a
                // non-interactable button each return a message without running a frame.
                var target = Find(arg ?? "");
                var button = target?.GetComponent<Button>();
                if (button == null) return "no active button " + arg;
                if (!button.interactable) return arg + " is not interactable";
                button.onClick.Invoke();
                Frames(1);
                return "clicked " + arg;
            case "touch":
                // The new id is the number of fingers already held, so the first touch is 0 and
                // the second is 1. The finger stays down until release.
                int finger = fingers.Count;
                fingers.Add(finger);
                var picked = Touch(arg, finger, EasyTouch.EvtType.On_TouchStart);
                Frames(1);
                return "finger " + finger + " down on " + (picked?.name ?? "nothing");
            case "release":
                // Each held finger gets an Ended touch and a TouchUp event before the list is
                // cleared.
                foreach (var f in fingers)
                {
                    Input.SetTouch(new UnityEngine.Touch { fingerId = f, phase = TouchPhase.Ended, position = Centre });
                    EasyTouch.Raise(EasyTouch.EvtType.On_TouchUp, new Gesture { fingerIndex = f, position = Centre });
                }
                int lifted = fingers.Count;
                fingers.Clear();
                Frames(1);
                return lifted + " finger(s) lifted";
            case "tap":
                // A tap uses the next free id without adding it to the list. It raises TouchStart,
                // SimpleTap and TouchUp within one command, so nothing stays held.
                picked = Touch(arg, fingers.Count, EasyTouch.EvtType.On_TouchStart);
                EasyTouch.Raise(EasyTouch.EvtType.On_SimpleTap, new Gesture { pickedObject = picked, fingerIndex = fingers.Count, position = Centre });
                EasyTouch.Raise(EasyTouch.EvtType.On_TouchUp, new Gesture { pickedObject = picked, fingerIndex = fingers.Count, position = Centre });
                Frames(1);
                return "tapped " + (picked?.name ?? "nothing");
            case "doubletap":
                // A double tap raises only On_DoubleTap, with no touch phases.
                picked = EasyTouch.Pick(Find(arg ?? ""));
                EasyTouch.Raise(EasyTouch.EvtType.On_DoubleTap, new Gesture { pickedObject = picked, position = Centre });
                Frames(1);
                return "double-tapped " + (picked?.name ?? "nothing");
            case "swipe":
                // A swipe moves 300 pixels from the centre with finger id 0, over three frames of
                // Began, Moved and Ended. Any other argument throws, and Command turns that into
                // the answer "error: swipe left or right".
                float dx = arg == "left" ? -300 : arg == "right" ? 300 : throw new ArgumentException("swipe left or right");
                Input.SetTouch(new UnityEngine.Touch { phase = TouchPhase.Began, position = Centre });
                Frames(1);
                Input.SetTouch(new UnityEngine.Touch { phase = TouchPhase.Moved, position = Centre + new Vector2(dx, 0) });
                Frames(1);
                Input.SetTouch(new UnityEngine.Touch { phase = TouchPhase.Ended, position = Centre + new Vector2(dx, 0) });
                Frames(1);
                return "swiped " + arg;
            case "key":
                if (arg != "escape") return "only the escape key is known";
                Input.SetKeyUp(KeyCode.Escape);
                Frames(1);
                return "escape";
            case "wait":
                float seconds = float.Parse(arg, CultureInfo.InvariantCulture);
                // Seconds are rounded up to whole steps, with at least one frame. wait 0 runs one
                // frame, and with a step of 0.02, wait 0.05 runs 3 frames (2.5 rounded up). The
                // number is read with the invariant culture, so the decimal mark is a dot, and a
                // missing number throws and becomes an error answer.
                Frames(Math.Max(1, (int)Math.Ceiling(seconds / Engine.step)));
                return "waited " + arg + " s";
            case "load":
                SceneManagerLoad(arg);
                Frames(1);
                // Returns an empty answer, since the sceneLoaded hook has already printed the
                // scene name.
                return "";
            case "show":
                return arg == null ? ShowAll() : Show(arg);
            case "quit":
                // Both the main loop and Frames check this flag.
                Application.quitRequested = true;
                return "bye";
            default:
                return "unknown command " + verb + " (click, touch, release, tap, doubletap, swipe, key, wait, load, show, quit)";
        }
    }

    /// <summary>
    /// Every touch lands on the screen centre. The object that is hit is chosen by name through
    /// Find and EasyTouch.Pick, not by position.
    /// </summary>
    static Vector2 Centre => new Vector2(Screen.width / 2f, Screen.height / 2f);

    static GameObject Touch(string name, int finger, EasyTouch.EvtType type)
    {
        // A touch with no name passes null to Pick.
        var picked = EasyTouch.Pick(name == null ? null : Find(name));
        Input.SetTouch(new UnityEngine.Touch { fingerId = finger, phase = TouchPhase.Began, position = Centre });
        EasyTouch.Raise(type, new Gesture { pickedObject = picked, fingerIndex = finger, position = Centre });
        return picked;
    }

    /// <summary>Runs frames; held fingers stay on the screen between them.</summary>
    public static void Frames(int count)
    {
        // Stops early once quit is requested. After each frame the EasyTouch gesture is reset and
        // every held finger is sent again as Stationary. So a touch reads Began in its first frame
        // and Stationary after that, until release.
        for (int i = 0; i < count && !Application.quitRequested; i++)
        {
            Engine.Frame();
            EasyTouch.current = new Gesture();
            foreach (var f in fingers) Input.SetTouch(new UnityEngine.Touch { fingerId = f, phase = TouchPhase.Stationary, position = Centre });
        }
    }

    /// <summary>
    /// Returns the first text found among Text, TextMeshProUGUI and TextMesh, or null if the object
    /// has none.
    /// </summary>
    static string Text(GameObject g) =>
        g.GetComponent<Text>()?.text ?? g.GetComponent<TextMeshProUGUI>()?.text ?? g.GetComponent<TextMesh>()?.text;

    static string ShowAll()
    {
        // Gives one line per active object with text, then one line listing buttons, with
        // non-interactable ones marked locked. In the Examples scene only, it adds a line of
        // EasyTouch settings.
        var live = Engine.Objects().Where(g => g.activeInHierarchy).ToList();
        var lines = live.Where(g => Text(g) != null).Select(g => g.name + ": " + Text(g)).ToList();
        lines.Add("buttons: " + string.Join(", ", live.Where(g => g.GetComponent<Button>() != null)
            .Select(g => g.name + (g.GetComponent<Button>().interactable ? "" : " (locked)"))));
        if (SceneManagerName() == "Examples")
            lines.Add($"EasyTouch: {EasyTouch.cameras.Count} camera(s), auto-select {EasyTouch.autoSelect}, auto-update {EasyTouch.autoUpdatePickedObject}, pickable layers {EasyTouch.Get3DPickableLayer().value}");
        return string.Join("\n", lines);
    }

    static string SceneManagerName() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    static string Show(string name)
    {
        // Finds inactive objects too, so hidden panels can be inspected.
        var g = Find(name, false);
        if (g == null) return "no object " + name;
        var parts = new List<string> { g.activeInHierarchy ? "active" : "inactive", "position " + g.transform.position, "rotation " + g.transform.eulerAngles };
        // A SpriteRenderer's sprite wins over an Image's. The colour below prefers a
        // SpriteRenderer, then any Graphic, then a Renderer's material.
        var sprite = g.GetComponent<SpriteRenderer>()?.sprite ?? g.GetComponent<Image>()?.sprite;
        if (sprite != null) parts.Add("sprite " + sprite.name);
        var colour = g.GetComponent<SpriteRenderer>()?.color ?? g.GetComponent<Graphic>()?.color ?? g.GetComponent<Renderer>()?.material.color;
        if (colour != null) parts.Add("colour " + colour);
        // The fill is listed only when it is below 1, with two decimals.
        if (g.GetComponent<Image>() is Image image && image.fillAmount < 1) parts.Add("fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        if (g.GetComponent<RawImage>() is RawImage raw) parts.Add("texture " + (raw.texture?.name ?? "none"));
        if (g.GetComponent<Canvas>() is Canvas canvas) parts.Add("canvas " + (canvas.enabled ? "shown" : "hidden"));
        if (Text(g) is string text) parts.Add("text \"" + text + "\"");
        // The animator's state is appended only when it has one.
        if (g.GetComponent<Animator>() is Animator anim) parts.Add("animator " + (anim.enabled ? "on" : "off") + (anim.state == null ? "" : " " + anim.state));
        if (g.GetComponent<Button>() is Button b) parts.Add(b.interactable ? "interactable" : "not interactable");
        return name + ": " + string.Join(", ", parts);
    }
}
