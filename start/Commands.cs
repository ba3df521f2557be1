// Reads the typed commands of the start: tap, frames, key, mouse and show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    const string Help = "commands: tap BUTTON | frames N | key Escape | mouse down X Y | mouse move X Y | mouse up | show";

    /// <summary>
    /// Invariant culture makes "1.5" parse the same on any machine; text that is no number throws
    /// FormatException, which Run turns into the help answer.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command line and returns what it answers (empty when nothing).</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so a run of spaces separates words like a single space does,
        // and a blank line answers nothing.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        try
        {
            switch (words[0])
            {
                case "tap":
                    if (words.Length == 2) return Tap(words[1]);
                    break;
                case "frames":
                    if (words.Length == 2)
                    {
                        int n = int.Parse(words[1], CultureInfo.InvariantCulture);
                        // The loop stops as soon as the game quits, so a long run after an exit
                        // runs fewer frames; a count of zero or less runs none.
                        for (int i = 0; i < n && !Host.Quit; i++) Host.Frame();
                        return "";
                    }
                    break;
                case "key":
                    // Any name Enum.TryParse accepts, a number included, is handed to Host.Key
                    // unless it is None.
                    if (words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && key != KeyCode.None) { Host.Key(key); return ""; }
                    break;
                case "mouse":
                    if (words.Length == 4 && words[1] == "down") { Host.MouseDown(Number(words[2]), Number(words[3])); return ""; }
                    if (words.Length == 4 && words[1] == "move") { Host.MouseMove(Number(words[2]), Number(words[3])); return ""; }
                    if (words.Length == 2 && words[1] == "up") { Host.MouseUp(); return ""; }
                    break;
                case "show":
                    if (words.Length == 1) return Show();
                    break;
            }
        }
        catch (FormatException) { }
        // Every unknown command, wrong word count or unparsable number ends here, echoing the
        // trimmed line ahead of the help.
        return "? " + line.Trim() + "\n" + Help;
    }

    static string Tap(string name)
    {
        // Unlike a null check, the bool test of a Unity object also fails for a destroyed one, so
        // a button left over from a level that has since been replaced counts as missing.
        if (!Levels.buttons.TryGetValue(name, out Levels.Button button) || !button.target)
            return "no loaded level has a button " + name;
        if (!button.target.active) return "the button " + name + " is not shown";
        // An exception from the click is logged and the tap still answers empty, so the command
        // loop carries on.
        try { button.click(); }
        catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message + " (in tap " + name + ")"); }
        return "";
    }

    /// <summary>
    /// Adding 0.0 turns a negative zero into positive zero: -0.004 rounds to -0, and this prints
    /// 0.00 rather than -0.00.
    /// </summary>
    static string F(float f) { return (Math.Round(f, 2) + 0.0).ToString("0.00", CultureInfo.InvariantCulture); }

    /// <summary>What the screen shows: levels, world objects in view, visible texts, then the saved settings.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        s.Append("levels: ").Append(string.Join(", ", Host.Levels)).Append('\n');
        s.Append("objects:\n");
        var texts = new List<string>();
        foreach (GameObject g in Host.Live())
        {
            Vector3 p = g.transform.position;
            // UI objects, those with a RectTransform, go only to the texts list; world objects are
            // listed only for z from -10 to 40.
            if (!(g.transform is RectTransform) && p.z >= -10 && p.z <= 40)
                s.Append("  ").Append(g.name).Append(' ').Append(F(p.x)).Append(' ').Append(F(p.y)).Append(' ').Append(F(p.z)).Append('\n');
            Text text = g.GetComponent<Text>();
            // A label with alpha 0 counts as hidden and is left out of the texts.
            if (text != null && text.color.a > 0) texts.Add(g.name + ": " + text.text);
            TextMesh mesh = g.GetComponent<TextMesh>();
            if (mesh != null && mesh.color.a > 0) texts.Add(g.name + ": " + mesh.text);
        }
        s.Append("texts:\n");
        foreach (string text in texts) s.Append("  ").Append(text.Replace("\n", "\\n")).Append('\n');
        s.Append("prefs:\n");
        // The file is read from the working directory; when it is absent, only the prefs header
        // appears.
        if (File.Exists("playerprefs.txt"))
            foreach (string pref in File.ReadAllLines("playerprefs.txt")) s.Append("  ").Append(pref).Append('\n');
        return s.ToString();
    }
}
