/*
 * Runs the game without a screen, driven by text commands on standard input. Main sets the
 * invariant culture, points Application.dataPath at a Data folder it creates, loads the Menu
 * scene, then hands each input line to Run until Engine.quit is set or input ends. Run picks a
 * command by its first word. Only wait plays frames, so key, mouse and scroll input reaches
 * scripts at the next wait, and a scene requested during a click loads at the end of a later
 * frame. Click and Set find controls on live objects under an enabled canvas, while show and
 * inspect print the scene as text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start. It does the engine's part: it builds the scenes, starts in the Menu and plays frames
/// from the commands read on standard input, one a line, until quit, the end of input or
/// Application.Quit.
/// </summary>
public static class Program
{
    /// <summary>
    /// mapMarks holds one character for each entry of mapTags at the same index, and on a shared
    /// cell a later index outranks an earlier one.
    /// </summary>
    static readonly string[] mapTags = { "Tile", "Wall", "Potion", "Path", "Enemy", "Player" };
    const string mapMarks = ".#|@EP";

    public static void Main()
    {
        // With the invariant culture, float.Parse in Run and the numbers printed by Show and
        // Inspect use a dot as the decimal point on every machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.dataPath = Directory.CreateDirectory("Data").FullName;
        Begin();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Loads the Menu scene and plays its first frame.</summary>
    public static void Begin()
    {
        // LoadScene looks up its name in Engine.scenes, so the builders must be registered first.
        Scenes.Register();
        // Clearing quit lets a later call to Begin play again after a quit command.
        Engine.quit = false;
        Engine.LoadScene("Menu");
        // This first frame sends Start to the menu's scripts before any command is read.
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Runs of spaces collapse, so "click  Apply   Quality" gives the name "Apply Quality", but
        // a name containing two spaces in a row can never be matched.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string rest = string.Join(" ", w.Skip(1));
        try
        {
            switch (w[0])
            {
                case "click": Click(rest); break;
                // The last word is the value and the words between are the name: "set VSync true"
                // sets the toggle VSync, and "set Quality 2" sets the dropdown Quality to index 2.
                case "set": Set(string.Join(" ", w.Skip(1).SkipLast(1)), w.Last()); break;
                // An unknown key name makes Enum.Parse throw ArgumentException, and a missing word
                // throws IndexOutOfRangeException. Any third word other than "down" releases the
                // key.
                case "key": Input.SetKey(Enum.Parse<KeyCode>(w[1]), w[2] == "down"); break;
                case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0); break;
                case "look": Input.axes["Mouse X"] = float.Parse(w[1]); Input.axes["Mouse Y"] = float.Parse(w[2]); break;
                case "scroll": Input.axes["Mouse ScrollWheel"] = float.Parse(w[1]); break;
                // "wait 3" plays three frames and stops early if a frame sets Engine.quit. A zero
                // or negative count plays none.
                case "wait": for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) Engine.Frame(); break;
                case "show": Console.Write(Show()); break;
                case "inspect": Console.Write(Inspect(rest)); break;
                case "quit": Engine.quit = true; break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Only parse errors and missing arguments are caught here. Any other exception from a
            // command escapes Run and Main, which ends the program.
            Console.WriteLine("cannot read: " + line);
        }
    }

    static IEnumerable<GameObject> Live() => Engine.objects.Where(o => o.activeInHierarchy);

    /// <summary>A UI control of that name, on an active object under an enabled canvas.</summary>
    static T Control<T>(string name) => Live().Where(o => o.name == name && OnCanvas(o.transform))
        .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// The first Canvas found walking up from the object decides, so a disabled inner canvas hides
    /// its controls even under an enabled outer one. An object with no canvas up to its root gives
    /// false.
    /// </summary>
    static bool OnCanvas(Transform t) => t != null && (t.GetComponent<Canvas>() is Canvas c ? c.enabled : OnCanvas(t.parent));

    static void Click(string name)
    {
        Button button = Control<Button>(name);
        if (button == null)
        {
            Console.WriteLine("no button to click: " + name);
            return;
        }
        try
        {
            // The handlers run at once, outside any frame. An exception they throw is printed like
            // a script error, and the run goes on.
            button.onClick?.Invoke();
        }
        catch (Exception e)
        {
            Engine.LogException(e);
        }
    }

    static void Set(string name, string value)
    {
        // A dropdown of the name is tried before a toggle. The dropdown's value must be an integer
        // index and the toggle's must be true or false in any case; otherwise FormatException
        // reaches Run's catch.
        if (Control<Dropdown>(name) is Dropdown dropdown) dropdown.value = int.Parse(value);
        else if (Control<Toggle>(name) is Toggle toggle) toggle.isOn = bool.Parse(value);
        else Console.WriteLine("no dropdown or toggle to set: " + name);
    }

    /// <summary>The screen as text: scene, cameras, canvases, settings, then the map seen from above.</summary>
    public static string Show()
    {
        var s = new StringBuilder("scene " + Engine.scene + "\ncameras: ");
        s.AppendLine(string.Join(", ", Live().Where(o => o.GetComponent<Camera>() is Camera c && c.enabled).Select(o => o.name)));
        foreach (GameObject canvas in Live().Where(o => o.GetComponent<Canvas>() is Canvas c && c.enabled))
        {
            // Components appear in GetComponentsInChildren order. Buttons are listed whether
            // enabled or not, texts and images only when enabled, and all other components are
            // dropped.
            var parts = canvas.GetComponentsInChildren<Component>().Select(c => c switch
            {
                Button b => "[" + b.gameObject.name + "]",
                Text t when t.enabled => "\"" + t.text + "\"",
                Image i when i.enabled => "image " + i.gameObject.name,
                Toggle t => t.gameObject.name + " " + (t.isOn ? "on" : "off"),
                Dropdown d => d.gameObject.name + " " + d.value + " of " + string.Join(" | ", d.options),
                _ => null,
            }).Where(p => p != null);
            s.AppendLine("canvas " + canvas.name + ": " + string.Join(", ", parts));
        }
        s.AppendLine($"screen {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full screen" : "")}, quality {QualitySettings.names[QualitySettings.GetQualityLevel()]}, vSync {QualitySettings.vSyncCount}");
        var cells = new Dictionary<(int x, int z), int>();
        foreach (GameObject o in Live())
        {
            int mark = Array.IndexOf(mapTags, o.tag);
            Vector3 p = o.transform.position;
            // Positions round to the nearest cell, with halves going up: x 2.5 goes to cell 3, x
            // -0.5 to 0 and x 2.49 to 2.
            var cell = ((int)MathF.Floor(p.x + 0.5f), (int)MathF.Floor(p.z + 0.5f));
            // The -1 default lets the first tagged object claim an empty cell, after which only a
            // higher rank replaces it.
            if (mark >= 0) cells[cell] = Math.Max(mark, cells.GetValueOrDefault(cell, -1));
        }
        if (cells.Count == 0) return s.ToString();
        int minX = cells.Keys.Min(c => c.x), maxX = cells.Keys.Max(c => c.x);
        // Rows print from the largest z down and columns from the smallest x, and an empty cell
        // prints as a space. A Wall at (0,0), a Tile at (1,0) and a Player at (0,1) give the row
        // "P " above the row "#.".
        for (int z = cells.Keys.Max(c => c.z); z >= cells.Keys.Min(c => c.z); z--)
        {
            for (int x = minX; x <= maxX; x++) s.Append(cells.TryGetValue((x, z), out int m) ? mapMarks[m] : ' ');
            s.AppendLine();
        }
        return s.ToString();
    }

    /// <summary>A scene object: whether it is active, where it stands, and its components' public fields.</summary>
    public static string Inspect(string name)
    {
        // Inactive objects are searched too, and the first object in Engine.objects whose name is
        // either the exact name or that name plus "(Clone)" wins.
        GameObject o = Engine.objects.FirstOrDefault(g => g.name == name || g.name == name + "(Clone)");
        if (o == null) return "nothing named " + name + "\n";
        Transform t = o.transform;
        var s = new StringBuilder($"{o.name}: active {o.activeInHierarchy}, tag {o.tag}, position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}\n");
        // Only components on the object itself are listed, even though GetComponentsInChildren is
        // called. Transform is left out because the header line already shows it.
        foreach (Component c in o.GetComponentsInChildren<Component>().Where(c => c.gameObject == o && !(c is Transform)))
            s.AppendLine("  " + c.GetType().Name + ": " + string.Join(", ",
                c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + " " + Format(f.GetValue(c)))));
        return s.ToString();
    }

    /// <summary>
    /// Engine objects print as their name, which stops the walk at references. The string case
    /// comes before IEnumerable so text does not print as characters, and a collection of more than
    /// 20 items shows only its type and count.
    /// </summary>
    static string Format(object v) => v switch
    {
        null => "null",
        Component c => c.gameObject.name,
        UnityEngine.Object o => o.name,
        string text => "\"" + text + "\"",
        ICollection c when c.Count > 20 => c.GetType().Name + " of " + c.Count,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(v, CultureInfo.InvariantCulture),
    };
}
