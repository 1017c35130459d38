// The start: plays Unity's part. It registers the two scenes, loads scene 0, runs frames and takes a
// player's commands, one a line, from standard input until its end or Application.Quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each command word here is a case in Command; a line whose first word matches none of them
    /// prints this text again.
    /// </summary>
    const string Help = "commands: click NAME | type NAME TEXT | slide NAME VALUE | key KEYCODE | wait SECONDS | send NAME METHOD [ARG] | show";

    public static void Main()
    {
        // Register fills Engine.scenes with the two builders before Load(0) is asked for scene 0.
        Scenes.Register();
        Engine.Load(0);
        Engine.Frame();
        Console.WriteLine(Help);
        string line;
        // The loop stops when a command sets Engine.quit or when standard input ends; quit is
        // tested before the next line is read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // A failing command, such as one naming an object that isn't found (go is null) or
            // giving an unparsable number, is printed and the loop goes on.
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("cannot do \"" + line + "\": " + e.Message); }
        }
    }

    public static void Command(string line)
    {
        // Send keeps four parts and every other command three, so the last part may hold spaces:
        // "type janame a b" sets the text "a b".
        string[] w = line.Split(' ', line.StartsWith("send") ? 4 : 3);
        // Only click checks for a missing object; the other commands throw on it and end in the
        // catch in Main.
        GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
        switch (w[0])
        {
            case "click":
                Button b = go?.GetComponent<Button>();
                if (b == null) Console.WriteLine("no visible button " + w[1]);
                else if (!b.interactable) Console.WriteLine(w[1] + " is not interactable");
                else b.onClick.Invoke();
                break;
            case "type":
                go.GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
                break;
            case "slide":
                go.GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
                break;
            case "key":
                // Case is ignored in the KeyCode name, and one frame is run right after the press.
                Engine.Press(Enum.Parse<KeyCode>(w[1], true));
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "send":
                go.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "show":
                foreach (GameObject g in Engine.scene) Show(g);
                foreach (string label in Engine.labels) Console.WriteLine("gui: " + label);
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    // Each visible UI element with its state, and each object of the world with a collider.
    static void Show(GameObject g)
    {
        var parts = new List<string>();
        if (g.GetComponent<Text>() is Text t) parts.Add("\"" + t.text.Replace("\n", "\\n") + "\"");
        if (g.GetComponent<Image>() is Image i) parts.Add(string.Format(CultureInfo.InvariantCulture, "image fill={0:0.00} alpha={1:0.00}", i.fillAmount, i.color.a));
        if (g.GetComponent<Slider>() is Slider s) parts.Add(string.Format(CultureInfo.InvariantCulture, "slider {0:0.00}", s.value));
        if (g.GetComponent<InputField>() is InputField f) parts.Add("field \"" + f.text + "\"");
        if (g.GetComponent<Button>() is Button b) parts.Add(b.interactable ? "button" : "button, not interactable");
        bool world = g.GetComponent<Collider>() != null;
        if (world) parts.Add("at " + g.transform.position);
        string name = g.name;
        // Parent names are prefixed only for objects with a collider, so a world object b under a
        // shows as a/b, while UI objects keep their bare name.
        for (Transform p = g.transform.parent; p != null && world; p = p.parent) name = p.gameObject.name + "/" + name;
        if (parts.Count > 0) Console.WriteLine(name + ": " + string.Join(", ", parts));
    }
}
