using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;

/// <summary>
/// The player's part: loads scene 0 of the build list, then reads one line at a time from standard
/// input, feeds keyboard, mouse and UI buttons, runs the steps and prints what a player would see
/// and hear.
/// </summary>
public static class Program
{
    static readonly string[] Axes = { "Horizontal", "Vertical" }, Buttons = { "Attack", "Jump" };

    public static void Main()
    {
        Host.Print = Console.WriteLine;
        Host.Boot(Scenes.BuildList);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Play(words);
            Console.WriteLine(Status());
        }
    }

    static void Play(string[] words)
    {
        switch (words[0])
        {
            case "click":
                Host.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                Host.Step();
                return;
            case "NextCamera":
                Press<CameraSwitch>(words[0], c => c.NextCamera());
                return;
            case "SceneLoad":
                Press<SceneAndURLLoader>(words[0], l => l.SceneLoad(words[1]));
                return;
            case "LoadURL":
                Press<SceneAndURLLoader>(words[0], l => l.LoadURL(words[1]));
                return;
            case "Reset":
                Press<LevelReset>(words[0], r => r.OnPointerClick(new PointerEventData()));
                return;
        }
        int steps = 1;
        if (int.TryParse(words[^1], out int n))
        {
            steps = n;
            words = words[..^1];
        }
        foreach (string w in words.Where(w => !Buttons.Contains(w) && !Axes.Contains(w.Split('=')[0])))
            Console.WriteLine("unknown word, skipped: " + w);
        Host.Hold(words.Where(w => Buttons.Contains(w) || Axes.Contains(w.Split('=')[0])).ToArray());
        Host.Step(steps);
        Host.Hold();
    }

    /// <summary>A UI button of the loaded scene, as its onClick or the EventSystem would call it.</summary>
    static void Press<T>(string word, Action<T> click) where T : Component
    {
        T target = Host.Find<T>();
        if (target == null)
        {
            Console.WriteLine($"no {word} button in this scene, skipped");
            return;
        }
        try
        {
            click(target);
        }
        catch (Exception e)
        {
            Console.WriteLine($"exception in {word}: {e.GetType().Name}: {e.Message}");
        }
        Host.Step();
    }

    static string Status()
    {
        string scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(0).name;
        AlbusScript albus = Host.Find<AlbusScript>();
        if (albus != null)
            return $"[{scene}] t={albus.temps:0.00} Albus {albus.transform.position} health {Host.Get<ProgressBar>(albus, "pb").Val:0.#}"
                + $" gems {GameObject.Find("GemsUI").transform.Find("Text").GetComponent<Text>().text}"
                + $" boost {albus.boost} charge {Host.Get<PowerCharge>(albus, "powerCharge").Valeur:0.00}";
        CameraSwitch cameras = Host.Find<CameraSwitch>();
        if (cameras != null)
            return $"[{scene}] camera {cameras.text.text} target {Host.Find<PlaceTargetWithMouse>().transform.position}";
        return $"[{scene}]";
    }
}
