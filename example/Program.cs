/*
 * Reads standard input line by line, acts on each non-empty line through Play, then prints one
 * status line for the loaded scene. A line is one of three things: a click at screen coordinates,
 * the name of a UI button to press, or held buttons and Name=value axes with an optional trailing
 * step count. Actions run host steps, so the status shows their effect.
 */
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
            // With missing or non-numeric coordinates, the line falls through to the held-input
            // path below, which reports click as an unknown word.
            case "click" when words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y):
                Host.Click(x, y);
                Host.Step();
                return;
            case "NextCamera":
                Press<CameraSwitch>(words[0], c => c.NextCamera());
                return;
            case "SceneLoad":
                // Without a scene name, words[1] throws inside the lambda, and Press catches the
                // exception and prints it.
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
        // A trailing integer is the step count. "Jump Horizontal=1 10" holds both for 10 steps,
        // and "5" alone runs 5 steps with nothing held; zero or a negative count runs no step.
        if (int.TryParse(words[^1], out int n))
        {
            steps = n;
            words = words[..^1];
        }
        foreach (string w in words.Where(w => !Known(w)))
            Console.WriteLine("unknown word, skipped: " + w);
        Host.Hold(words.Where(Known).ToArray());
        Host.Step(steps);
        // Releases all input, so the step of a later button press or click runs with nothing held.
        Host.Hold();
    }

    /// <summary>
    /// Accepts a button name, or a single '=' joining a known axis to a number, as in
    /// "Vertical=-1"; "Jump=1" is not known.
    /// </summary>
    static bool Known(string word) =>
        Buttons.Contains(word) || word.Split('=') is [string axis, string value] && Axes.Contains(axis) && Number(value, out _);

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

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
        // This step lets a scene load that the button requested take place before the status is
        // printed.
        Host.Step();
    }

    static string Status()
    {
        string scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(0).name;
        // The status depends on what the scene holds: Albus in a level, the camera switch in the
        // menu. Health and charge come through Host.Get, which also reaches non-public fields.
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
