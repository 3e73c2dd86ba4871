// The start: plays Unity's part. Builds the scenes, loads MainMenu, then runs frames and turns typed
// commands into taps and keys. Commands come from the file named as the first argument, else from
// standard input; logs print as they come.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FlappyColors.Runtime.Components.DriverComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the game from text. GameScenes.Start loads MainMenu, then each non-blank line is echoed
/// with "&gt; " and run through Commands.Execute, whose output is printed after it.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var quit = false;
        // Application.quitting sets this flag, so a quit during a command's frames stops the loop
        // before the next line is read.
        Application.quitting += () => quit = true;

        GameScenes.Start();

        // A file argument replaces standard input. Reaching the end of either input ends the loop.
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            // Blank lines are skipped and run no frame. This also guarantees Execute always gets
            // at least one word.
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                Console.Write(Commands.Execute(line));
            }
        }
    }
}

public static class Commands
{
    public const string Help = "commands: frames N | tap NAME | type NAME TEXT | key escape | background on|off | load SCENE | look\n";

    /// <summary>Runs one command; returns what it prints besides the logs.</summary>
    public static string Execute(string line)
    {
        // The line splits into at most three words, so TEXT in "type NAME TEXT" keeps its inner
        // spaces. Empty entries are dropped, so repeated spaces between words do not matter.
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var argument = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "frames":
                // A count that is not an integer makes int.Parse throw. A count of 0 or less runs
                // no frames.
                Frames(int.Parse(argument, CultureInfo.InvariantCulture));
                return string.Empty;
            case "tap":
                var target = Find(argument);
                if (target == null)
                {
                    return "no active object named " + argument + "\n";
                }
                // Sends a pointer down, then a click, with one event data. TouchArea reacts to the
                // down and Clickable to the click.
                var data = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
                break;
            case "type":
                var field = Find(argument)?.GetComponent<InputField>();
                if (field == null)
                {
                    return "no input field named " + argument + "\n";
                }
                // With no TEXT the field is cleared. onEndEdit is invoked by hand because setting
                // text alone does not raise it.
                field.text = words.Length > 2 ? words[2] : string.Empty;
                field.onEndEdit.Invoke(field.text);
                break;
            // Any key other than escape falls to default and prints Help.
            case "key" when argument == "escape":
                EngineHost.PressKey(KeyCode.Escape);
                break;
            case "background":
                EngineHost.Background(argument == "on");
                break;
            case "load":
                SceneManager.LoadScene(argument);
                break;
            case "look":
                return Look();
            default:
                return Help;
        }

        // Every command that acts runs one frame, so its effects land before the next line.
        // Lookups, failures and look return without a frame.
        Frames(1);
        return string.Empty;
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            EngineHost.RunFrame();
        }
    }

    /// <summary>
    /// Takes the first Transform with that name. FindObjectsOfType skips inactive objects, hence
    /// the "no active object" reply.
    /// </summary>
    static GameObject Find(string name) =>
        Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

    /// <summary>The loaded scenes, every active Text, the bird and the score.</summary>
    public static string Look()
    {
        var text = new StringBuilder("scenes: ");
        // Lists the names of all loaded scenes, separated by commas.
        text.AppendLine(string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
        foreach (var label in Object.FindObjectsOfType<Text>())
        {
            // Newlines inside a label are shown as " / ", so each label stays on one line.
            text.AppendLine("text " + label.name + ": " + label.text.Replace("\n", " / "));
        }

        if (Bird.Exists)
        {
            var bird = Bird.Instance;
            var position = bird.transform.position;
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "bird: x={0:F2} y={1:F2} colour={2} {3}{4}",
                position.x, position.y, bird.GetComponent<ColorElement>().ColorIndex,
                bird.Alive ? "alive" : "dead", bird.Immortal ? " invulnerable" : string.Empty));
        }
        if (ScoreHolder.Instance != null)
        {
            text.AppendLine("score: " + ScoreHolder.Instance.Score);
        }
        // Progress is printed only when both a level driver and a bird exist.
        if (LevelDriver.Exists && Bird.Exists)
        {
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "progress: {0:F2}", LevelDriver.Instance.CurrentProgress));
        }
        return text.ToString();
    }
}
