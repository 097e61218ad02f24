/*
 * Sets up the data folder, registers the scenes, loads "startPage" and lets it run for 0.1 seconds
 * of frames, then reads standard input one line at a time. Each non-blank line is echoed and
 * handed to Command. The loop ends on end of input, on Engine.QuitRequested, or when Command
 * returns false for "quit", and Main then calls Engine.Quit. Command separates the verb from its
 * argument and drives UIDriver or Engine.Run. Show prints the active object tree.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does Unity's part and no more. It registers the scenes, loads "startPage", runs
/// frames and takes commands from standard input (click, type, wait, show, quit).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = "playerdata";
        for (int i = 0; i < args.Length; i++)
        {
            // A trailing "--data" with no value after it is ignored, and the default "playerdata"
            // folder is kept.
            if (args[i] == "--data" && i + 1 < args.Length)
                dataPath = args[++i];
            else if (args[i] == "--offline")
                Social.StandInSignInFails(true);
        }
        Engine.SetDataPath(Path.GetFullPath(dataPath));
        // Scenes must be registered before LoadScene, because LoadScene looks "startPage" up by
        // name.
        Scenes.Register();
        SceneManager.LoadScene("startPage");
        Engine.Run(0.1f);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            if (!Command(line))
                break;
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>Runs one command; false once the player quits.</summary>
    public static bool Command(string line)
    {
        // The count of 2 keeps the rest of the line in one piece, so "type nameInput Bob Lee"
        // gives the verb "type" and the argument "nameInput Bob Lee".
        string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click":
                GameObject target = Engine.Find(arg);
                if (target == null)
                    Console.WriteLine("no object " + arg);
                else if (!target.activeInHierarchy)
                    Console.WriteLine("not shown: " + arg);
                else
                    UIDriver.Click(target);
                // Time advances after every click, even a failed one, so the UI's reaction is
                // visible before the next command.
                Engine.Run(0.1f);
                break;
            case "type":
                // Text starts after the first space: "nameInput Bob Lee" gives the path
                // "nameInput" and the text "Bob Lee". With no space, the text is empty.
                int space = arg.IndexOf(' ');
                string path = space < 0 ? arg : arg.Substring(0, space);
                GameObject input = Engine.Find(path);
                if (input == null)
                    Console.WriteLine("no object " + path);
                else
                    UIDriver.Type(input, space < 0 ? "" : arg.Substring(space + 1));
                Engine.Run(0.1f);
                break;
            case "wait":
                float seconds;
                // The invariant culture makes "1.5" parse the same way whatever the machine's
                // locale is.
                if (float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    Engine.Run(seconds);
                else
                    Console.WriteLine("wait takes seconds, e.g. wait 1.5");
                break;
            case "show":
                foreach (GameObject root in Engine.Roots())
                    Show(root.transform, root.name);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: click PATH, type PATH TEXT, wait SECONDS, show, quit");
                break;
        }
        return true;
    }

    static void Show(Transform t, string path)
    {
        // An inactive object is skipped together with its whole subtree. Because the walk starts
        // at the roots, only objects active in the hierarchy are printed.
        if (!t.gameObject.activeSelf)
            return;
        string shown = UIDriver.Describe(t.gameObject);
        if (shown != null)
            Console.WriteLine(path + ": " + shown);
        foreach (Transform child in t)
            Show(child, path + "/" + child.name);
    }
}
