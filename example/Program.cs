using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: loads the scene, runs the frame loop on the simulated clock and
/// takes one command a line from standard input, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Launch(Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "match-chat"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            Execute(line, Console.Out);
        }
    }

    /// <summary>
    /// Points the engine at the game's data and at the folder for saved data, then loads the scene
    /// and runs its first frame.
    /// </summary>
    public static void Launch(string saveFolder)
    {
        Application.dataPath = GameScene.DataPath();
        Application.persistentDataPath = saveFolder;
        SceneManager.Register(0, GameScene.Build);
        SceneManager.LoadScene(0);
        Time.Advance(0);
    }

    /// <summary>
    /// Runs one command, then at least one frame: show, click PATH, type PATH TEXT,
    /// send PATH METHOD [ARG], axis NAME VALUE, wait SECONDS.
    /// </summary>
    public static void Execute(string line, TextWriter output)
    {
        var words = line.Trim().Split(' ');
        var rest = line.Trim().Substring(words[0].Length).Trim();
        var seconds = 0f;
        try
        {
            switch (words[0])
            {
                case "show":
                    foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
                        Show(root, root.name, output);
                    return;
                case "click":
                    Find(rest).GetComponent<Button>().onClick.Invoke();
                    break;
                case "type":
                    Find(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
                    break;
                case "send":
                    Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "axis":
                    Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0] + " (show, click, type, send, axis, wait)");
                    return;
            }
            Time.Advance(seconds);
        }
        catch (Exception e)
        {
            output.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// The active object at a path of names; "Name[2]" is the second child of that name.
    /// </summary>
    public static GameObject Find(string path)
    {
        IEnumerable<GameObject> level = SceneManager.GetActiveScene().GetRootGameObjects();
        GameObject found = null;
        foreach (var part in path.Split('/'))
        {
            var indexed = Regex.Match(part, @"^(.*)\[(\d+)\]$");
            var name = indexed.Success ? indexed.Groups[1].Value : part;
            found = level.Where(g => g.name == name).ElementAtOrDefault(indexed.Success ? int.Parse(indexed.Groups[2].Value) - 1 : 0);
            if (found == null)
                break;
            level = Children(found);
        }
        if (found == null || !found.activeInHierarchy)
            throw new ArgumentException("nothing at " + path);
        return found;
    }

    private static IEnumerable<GameObject> Children(GameObject parent)
    {
        return Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject);
    }

    /// <summary>
    /// Prints an active object's path with what it holds, then its active children.
    /// </summary>
    private static void Show(GameObject shown, string path, TextWriter output)
    {
        if (!shown.activeSelf)
            return;
        var held = new List<string>();
        var text = shown.GetComponent<Text>();
        if (text != null && text.text.Trim().Length > 0)
            held.Add("\"" + text.text + "\"");
        var input = shown.GetComponent<InputField>();
        if (input != null)
            held.Add("input \"" + input.text + "\"");
        var image = shown.GetComponent<Image>();
        if (image != null && image.sprite != null)
            held.Add("sprite " + image.sprite.name);
        if (image != null && !image.color.Equals(Color.white))
            held.Add(FormattableString.Invariant($"colour ({image.color.r:0.##}, {image.color.g:0.##}, {image.color.b:0.##})"));
        var animator = shown.GetComponent<Animator>();
        if (animator != null)
            held.AddRange(animator.floats.Select(f => FormattableString.Invariant($"{f.Key} {f.Value:0.##}")).Concat(animator.triggers.TakeLast(1).Select(t => "trigger " + t)));
        if (shown.GetComponent<Button>() != null)
            held.Add("[button]");
        var position = shown.transform.position;
        if (!position.Equals(default(Vector3)))
            held.Add(FormattableString.Invariant($"position ({position.x:0.##}, {position.y:0.##}, {position.z:0.##})"));
        output.WriteLine(string.Join("  ", new[] { path }.Concat(held)));

        var children = Children(shown).ToList();
        foreach (var child in children)
        {
            var sameName = children.Where(c => c.name == child.name).ToList();
            Show(child, path + "/" + child.name + (sameName.Count > 1 ? "[" + (sameName.IndexOf(child) + 1) + "]" : ""), output);
        }
    }
}
