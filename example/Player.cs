// The start: `dotnet run --project example [--edit [SCENE]] [--platform NAME]`. It plays the engine's
// part: builds the prefabs and scenes (Scenes.cs), loads a scene, then runs frames on the commands read
// from standard input, one a line, until the input ends (PlayerPrefs are then saved).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    static void Main(string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        EngineHost.Quit();
    }

    public static void Start(params string[] args)
    {
        int scene = 0;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--edit")
            {
                Application.isPlaying = false;
                Application.isEditor = true;
                scene = 1;
                if (i + 1 < args.Length && int.TryParse(args[i + 1], out var index))
                {
                    scene = index;
                    i++;
                }
            }
            else if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
        }
        Scenes.Register();
        EngineHost.OpenScene(scene);
    }

    public static void Run(string line)
    {
        // Splitting on spaces with empty entries removed lets commands carry extra spacing. Blank
        // lines and lines starting with "#" return before the echo, so they act as silent comments
        // in a script.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // The invariant culture makes "0.5" parse as one half whatever the machine's locale is.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            // The wait is given in seconds and rounded to whole frames. With a FrameStep of 0.02,
            // "wait 0.5" runs 25 frames. A wait shorter than half a step rounds to 0 and runs
            // none.
            case "wait": Frames((int)Math.Round(Number(1) / EngineHost.FrameStep)); break;
            // The optional third word is a 1-based index among the matching buttons and defaults
            // to 1. "click Btn 2" presses the second visible, interactable Btn in depth-first
            // order.
            case "click": Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
            case "toggle":
                // This flips isOn on the first visible, enabled, interactable match. The frame
                // still runs when nothing is found.
                var toggle = Find<Toggle>(words[1], 1);
                if (toggle != null) toggle.isOn = !toggle.isOn;
                Frames(1);
                break;
            case "drag": Drag(new Vector3(Number(1), Number(2)), new Vector3(Number(3), Number(4))); break;
            // A tap is a drag whose start and end are the same world point, with zero steps. Drag
            // turns that into a single press, then the release.
            case "tap": Drag(new Vector3(Number(1), Number(2)), new Vector3(Number(1), Number(2)), 0); break;
            case "show": Show(words.Length > 1 ? words[1] : null); break;
            case "pause":
            case "resume":
                EngineHost.Pause(words[0] == "pause");
                Frames(1);
                break;
            // Every word after the field name is joined back with single spaces, so a value may
            // contain spaces. Runs of spaces in it collapse to one.
            case "set": Set(words[1], words[2], string.Join(" ", words.Skip(3))); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame();
    }

    // ---- finding objects ----

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>
    /// Besides an exact name, a slash-separated tail of the path matches. "Panel/Btn" matches
    /// "MessageModal/Panel/Btn". The leading "/" stops a partial segment such as "tn" from matching
    /// "Btn".
    /// </summary>
    static bool Matches(GameObject go, string name) => go.name == name || ("/" + Path(go.transform)).EndsWith("/" + name);

    /// <summary>The object and everything under it, inactive ones included, depth first.</summary>
    static IEnumerable<GameObject> Hierarchy(GameObject go) =>
        go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject);

    /// <summary>
    /// Only parentless objects with no hide flags seed the walk, so a HideAndDontSave object such
    /// as Animate's runner is left out, together with everything under it.
    /// </summary>
    static IEnumerable<GameObject> All() =>
        EngineHost.SceneObjects.Where(go => go.transform.parent == null && go.hideFlags == HideFlags.None).SelectMany(Hierarchy);

    /// <summary>Active and under no disabled Canvas.</summary>
    static bool Visible(GameObject go)
    {
        // The walk starts at the object itself. A disabled Canvas on it or on any ancestor hides
        // it, such as a dialog built with its canvas off.
        if (!go.activeInHierarchy) return false;
        for (var t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled) return false;
        return true;
    }

    static T Find<T>(string name, int nth) where T : Behaviour
    {
        // nth counts only candidates that pass every filter: matching, visible, having an enabled
        // T, and interactable if T is a Selectable. Skip with 0 or a negative count skips nothing,
        // so such an nth yields the first match.
        var found = All().Where(go => Matches(go, name) && Visible(go)).Select(go => go.GetComponent<T>())
                         .Where(c => c != null && c.enabled && (!(c is Selectable s) || s.interactable)).Skip(nth - 1).FirstOrDefault();
        if (found == null) Console.WriteLine("no visible " + typeof(T).Name + " " + name);
        return found;
    }

    // ---- input ----

    static void Click(string name, int nth)
    {
        // The button's onClick is invoked directly rather than through a pointer event. One frame
        // runs even when no button was found.
        Find<Button>(name, nth)?.onClick.Invoke();
        Frames(1);
    }

    /// <summary>Press at a world point, move to the other over a few frames, release there.</summary>
    static void Drag(Vector3 from, Vector3 to, int steps = 10)
    {
        var camera = Camera.main;
        if (camera == null)
        {
            Console.WriteLine("no camera in this scene");
            return;
        }
        // This presses at steps+1 evenly spaced points from start to end inclusive, with one frame
        // after each. With steps 10 the points are at t = 0, 0.1, …, 1. With steps 0 the divisor
        // is avoided and a single press lands at the end point.
        for (int i = 0; i <= steps; i++)
        {
            EngineHost.Pointer(camera.WorldToScreenPoint(Vector3.Lerp(from, to, steps == 0 ? 1 : (float)i / steps)), true);
            Frames(1);
        }
        EngineHost.Pointer(camera.WorldToScreenPoint(to), false);
        Frames(1);
    }

    // ---- show and set ----

    static readonly Dictionary<Color, string> colourNames = new Dictionary<Color, string>
    {
        [Color.green] = "green", [Color.gray] = "gray", [Color.blue] = "blue", [Color.red] = "red",
        [Color.yellow] = "yellow", [Color.black] = "black", [Color.magenta] = "magenta"
    };

    static void Show(string name)
    {
        // With a name, only the first matching object and its subtree are listed. Without one,
        // every scene object is listed.
        var roots = name == null ? All() : All().Where(go => Matches(go, name)).Take(1).SelectMany(Hierarchy);
        foreach (var go in roots.Where(Visible))
        {
            var graphic = go.GetComponent<Graphic>();
            var renderer = go.GetComponent<SpriteRenderer>();
            // Objects whose Graphic is disabled or fully transparent, or whose SpriteRenderer is
            // disabled, are left out. An object with neither component is still listed.
            if ((graphic != null && (!graphic.enabled || graphic.color.a <= 0)) || (renderer != null && !renderer.enabled)) continue;
            var p = go.transform.position;
            var line = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##})", Path(go.transform), p.x, p.y);
            if (go.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
            var sprite = (graphic as Image)?.sprite ?? renderer?.sprite;
            if (sprite != null) line += " [" + sprite.name + "]";
            // The precedence reads as "Image colour, else renderer colour, else white". A Text's
            // colour is therefore never reported, and white adds nothing to the line.
            var colour = graphic is Image ? graphic.color : renderer?.color ?? Color.white;
            // The dictionary needs exact Color equality. Any other colour prints through
            // Color.ToString.
            if (colour != Color.white) line += " " + (colourNames.TryGetValue(colour, out var n) ? n : colour.ToString());
            // The Triggers are listed first, then the names of the Bools whose value is true.
            // Bools that are false are not shown.
            if (go.GetComponent<Animator>() is Animator anim && (anim.Triggers.Count > 0 || anim.Bools.Count > 0))
                line += " anim(" + string.Join(",", anim.Triggers.Concat(anim.Bools.Where(b => b.Value).Select(b => b.Key))) + ")";
            Console.WriteLine(line);
        }
    }

    /// <summary>Sets a serialized field of a component on the object, as the inspector would.</summary>
    static void Set(string name, string field, string value)
    {
        // Unlike Find, this takes the first name match with no visibility check. It then takes the
        // first component whose type has a public field of that name.
        var go = All().FirstOrDefault(g => Matches(g, name));
        var target = go?.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(field) != null);
        if (target == null)
        {
            Console.WriteLine("no field " + field + " on " + name);
            return;
        }
        var info = target.GetType().GetField(field);
        // Enum values are parsed by member name. Anything else goes through Convert.ChangeType
        // with the invariant culture, so "0.5" becomes a float half.
        info.SetValue(target, info.FieldType.IsEnum ? Enum.Parse(info.FieldType, value)
                                                     : Convert.ChangeType(value, info.FieldType, CultureInfo.InvariantCulture));
    }
}
