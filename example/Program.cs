/*
 * Boots the game, then reads standard input one line at a time, echoing each non-blank line and
 * printing what Execute returns. Execute splits the line into a command word and an argument, runs
 * the command, turns any exception into an "error:" line, and then plays a few frames. Output goes
 * into a shared StringBuilder that Execute replaces for each command, so Show, Print, Click and
 * Set must only run inside Execute. Click and Set find their targets by object name, by path, by
 * label text or by the text in a nearby row, and take the last match.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: adds the assets and scenes, loads the menu and plays frames, one typed command a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Played after booting and after each command, so scene and UI changes happen before the next
    /// line is read.
    /// </summary>
    const int FramesPerCommand = 5;

    static bool booted;
    static StringBuilder output;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Boot();
        bool any = false;
        string line;
        // Reading stops at the end of input or once quitting has been requested. Blank lines are
        // skipped and are not counted in any.
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            any = true;
            Console.WriteLine("> " + line.Trim());
            Console.Write(Execute(line));
        }
        // With no commands at all, the run still prints the active hierarchy once.
        if (!any) Console.Write(Execute("show"));
        // Quits here only when no command has already asked to quit.
        if (!EngineLoop.QuitRequested) Application.Quit();
    }

    /// <summary>
    /// Adds the assets and the scenes, loads the menu and plays its first frames; once per process.
    /// </summary>
    public static void Boot()
    {
        // Later calls return at once, so the assets and scenes are added only once.
        if (booted) return;
        booted = true;
        Assets.AddAll();
        // The screen is halved once a run, as by a first scene kept alive.
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("SetResolution").AddComponent<SetResolution>());
        SceneManager.AddScene("Menu", MenuScene.Build);
        foreach (var level in new[] { "Level1", "Level2", "Arena1" })
        {
            // Each foreach pass has its own level variable, so every lambda builds its own scene
            // rather than the last one.
            SceneManager.AddScene(level, () => LevelScene.Build(level));
        }
        SceneManager.LoadScene(0);
        EngineLoop.Run(FramesPerCommand);
    }

    /// <summary>
    /// Runs one typed command, then a few frames; returns what it printed.
    /// </summary>
    public static string Execute(string line)
    {
        output = new StringBuilder();
        line = line.Trim();
        // The line is split at its first space. For example, "set Music Volume 0.3" gives the
        // command "set" and the argument "Music Volume 0.3". A line without a space is all
        // command, with an empty argument.
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        try
        {
            switch (command)
            {
                case "show": Show(); break;
                case "click": Click(arg); break;
                case "set": Set(arg); break;
                // Enum.Parse matches the name exactly and throws on an unknown one, which the
                // catch below reports.
                case "signal": Dispather.GetInstance().Signal.Dispatch((Signal)Enum.Parse(typeof(Signal), arg)); break;
                case "walk": output.AppendLine(PlayerControl.Walk(arg)); break;
                case "look": PlayerControl.Look(arg); break;
                // Parsed with the invariant culture, so "1.5" means one and a half seconds in any
                // locale.
                case "wait": EngineLoop.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "quit": Application.Quit(); break;
                default: output.AppendLine("commands: show, click NAME or LABEL, set NAME or LABEL VALUE, signal NAME, walk NAME, look NAME, wait SECONDS, quit"); break;
            }
        }
        catch (Exception e)
        {
            // A failing command still reaches the frame run below.
            output.AppendLine("error: " + e.Message);
        }
        if (!EngineLoop.QuitRequested) EngineLoop.Run(FramesPerCommand);
        return output.ToString();
    }

    static void Show()
    {
        // FindObjectsOfType returns only active objects; Print walks from each root down through
        // all its children.
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            Print(root, 0);
        }
    }

    static void Print(Transform t, int depth)
    {
        // An inactive object ends the walk for its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        // Indents by two spaces per level of depth.
        var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        var text = t.GetComponent<Text>();
        if (text != null) line.Append(" \"").Append(text.text).Append('"');
        var tmp = t.GetComponent<TextMeshProUGUI>();
        if (tmp != null) line.Append(" \"").Append(tmp.text).Append('"');
        var button = t.GetComponent<Button>();
        if (button != null) line.Append(button.interactable ? " [button]" : " [button, not interactable]");
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null) line.Append(" [toggle ").Append(toggle.isOn ? "on" : "off").Append(']');
        var slider = t.GetComponent<Slider>();
        if (slider != null) line.Append(" [slider ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
        var dropdown = t.GetComponent<Dropdown>();
        if (dropdown != null) line.Append(" [dropdown ").Append(dropdown.value).Append(": ").Append(string.Join(", ", dropdown.options.Select(o => o.text))).Append(']');
        output.AppendLine(line.ToString());
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), depth + 1);
        }
    }

    /// <summary>
    /// The last active button (the newest window on top) on an object of that name or Parent/Child path,
    /// else labelled so, else an unlabelled one whose row (its nearest parent that holds texts) has a text of that name.
    /// </summary>
    static void Click(string name)
    {
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>();
        // There are three passes, and an earlier pass always wins: first the object's name or
        // path, then a text on the button or its children, and last an unlabelled button found by
        // its row.
        var button = buttons.LastOrDefault(b => At(b.transform, name))
            ?? buttons.LastOrDefault(b => Texts(b.transform).Contains(name))
            ?? buttons.LastOrDefault(b => Texts(b.transform).Length == 0 && InRow(b.transform, name));
        if (button == null) throw new ArgumentException("no active button named " + name);
        // A button that is found but cannot be interacted with is reported, not clicked, and this
        // is not an error.
        if (!button.interactable)
        {
            output.AppendLine(name + " is not interactable");
            return;
        }
        button.onClick.Invoke();
    }

    static bool At(Transform t, string path)
    {
        var parts = path.Split('/');
        // Matching runs from the last part of the path upward. "Panel/OK" needs a button named OK
        // whose parent is Panel; ancestors above that are not checked.
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || t.name != parts[i]) return false;
        }
        return true;
    }

    static bool InRow(Transform t, string name)
    {
        for (var row = t.parent; row != null; row = row.parent)
        {
            var texts = Texts(row);
            // Only the nearest ancestor that has any text decides; ancestors farther up are not
            // consulted.
            if (texts.Length > 0) return texts.Contains(name);
        }
        return false;
    }

    static string[] Texts(Transform t)
    {
        // TextMeshPro texts come first, then legacy Text, from t itself and its active
        // descendants.
        return t.GetComponentsInChildren<TextMeshProUGUI>().Select(text => text.text)
            .Concat(t.GetComponentsInChildren<Text>().Select(text => text.text)).ToArray();
    }

    static void Set(string arg)
    {
        // The line is split at its last space, so the name may contain spaces. For example, "Music
        // Volume 0.3" gives the name "Music Volume" and the value "0.3". With no space,
        // Substring(0, -1) throws, and Execute reports the exception.
        int space = arg.LastIndexOf(' ');
        string name = arg.Substring(0, space), value = arg.Substring(space + 1);
        var toggle = Named<Toggle>(name);
        var slider = Named<Slider>(name);
        var dropdown = Named<Dropdown>(name);
        // When several controls share the name, a toggle wins over a slider, and a slider over a
        // dropdown. "1", "on" and "true" in any case switch a toggle on; any other value switches
        // it off.
        if (toggle != null) toggle.isOn = value == "1" || value == "on" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        else if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (dropdown != null)
        {
            int index = dropdown.options.FindIndex(o => o.text == value);
            // A value equal to an option's label selects that option; otherwise the value is read
            // as an index, so "2" selects the third option.
            dropdown.value = index >= 0 ? index : int.Parse(value);
        }
        else throw new ArgumentException("no active toggle, slider or dropdown named " + name);
    }

    /// <summary>
    /// The last active control of that name, else the last one whose row (its parent) has a text of that name.
    /// </summary>
    static T Named<T>(string name) where T : Component
    {
        var all = UnityEngine.Object.FindObjectsOfType<T>();
        // The row match looks only at the parent's direct children, and only at their
        // TextMeshProUGUI texts.
        return all.LastOrDefault(c => c.gameObject.name == name)
            ?? all.LastOrDefault(c => c.transform.parent != null && c.transform.parent.Cast<Transform>().Any(t => t.GetComponent<TextMeshProUGUI>() != null && t.GetComponent<TextMeshProUGUI>().text == name));
    }
}
