// The start: what the Unity player does for this app. It loads the first scene (which holds the
// GameManager object), runs frames paced to real time, and turns the commands read from standard
// input into what a user does: wait SECONDS, click PATH, key Escape, see TARGET, lose TARGET, screen.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class Player
{
    public const float FrameTime = 1f / 30;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { Execute(line, RunRealTime); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }
    }

    /// <summary>The first scene: the object that holds GameManager.</summary>
    public static void Start()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
    }

    public static void Execute(string line, Action<float> run)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "wait":
                run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(argument);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
                Engine.Step(FrameTime);
                break;
            case "see":
                if (!CameraDevice.Instance.See(argument)) Console.WriteLine("[Player] no image target " + argument);
                break;
            case "lose":
                CameraDevice.Instance.Lose(argument);
                break;
            case "screen":
                Console.Write(TextScreen.Render());
                break;
            default:
                Console.WriteLine("[Player] unknown command: " + line);
                break;
        }
    }

    /// <summary>Clicks the Button or Toggle at a hierarchy path such as UICanvas/TipLayer/Panel/Button.</summary>
    public static bool Click(string path)
    {
        GameObject target = Find(path);
        Button button = target == null ? null : target.GetComponent<Button>();
        Toggle toggle = target == null ? null : target.GetComponent<Toggle>();
        if (button != null && target.activeInHierarchy) button.Click();
        else if (toggle != null && target.activeInHierarchy) toggle.Click();
        else
        {
            Console.WriteLine("[Player] nothing to click at " + path);
            return false;
        }
        return true;
    }

    /// <summary>The object at a hierarchy path whose first part names an active root object.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject root = Engine.RootObjects().FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
        Transform found = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
        return found == null ? null : found.gameObject;
    }

    private static void RunRealTime(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 1; i <= frames && !Engine.QuitRequested; i++)
        {
            Engine.Step(FrameTime);
            int ahead = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
    }
}
