// The start: stands in for the Unity player that loads this game. It builds the scenes and
// prefabs as the scene files would hold them, runs the frames and hands the player's commands,
// read from standard input, to the engine.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float Frame = 1f / 60f;

    public static void Main()
    {
        Start();
        Console.WriteLine("Commands: wait SECONDS, click NAME, toggle NAME, key Escape, press X Y, move X Y, release, show");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Execute(line));
        }
    }

    /// <summary>
    /// Registers the scenes and prefabs and loads the menu, scene 1.
    /// </summary>
    public static void Start()
    {
        SceneManager.sceneBuilders[1] = MenuScene.Build;
        SceneManager.sceneBuilders[2] = FightScene.Build;
        FightScene.RegisterPrefabs();
        Application.quitRequested = false;
        SceneManager.LoadScene(1);
        Host.Step(Frame);
    }

    /// <summary>
    /// Runs one command; each input is followed by one frame. Returns what to print.
    /// </summary>
    public static string Execute(string command)
    {
        string[] parts = command.Trim().Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1] : "";
        float[] xy = arg.Split(' ').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
        string result = "";
        switch (parts[0])
        {
            case "wait":
                for (int i = 1; i < Math.Round(xy[0] / Frame); i++)
                {
                    Host.Step(Frame);
                }
                break;
            case "click":
            case "toggle":
                GameObject target = Find(arg);
                result = target != null && EventSystem.Click(target) ? "" : "nothing to " + parts[0] + " named " + arg + "\n";
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(arg));
                break;
            case "press":
                Input.Press(new Vector3(xy[0], xy[1]));
                break;
            case "move":
                Input.mousePosition = new Vector3(xy[0], xy[1]);
                break;
            case "release":
                Input.Release();
                break;
            case "show":
                return Show();
            default:
                return "unknown command: " + command + "\n";
        }
        Host.Step(Frame);
        return result;
    }

    /// <summary>
    /// A shown object by its name, else the button or toggle whose label says it.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject named = GameObject.Find(name);
        if (named != null)
        {
            return named;
        }
        Text label = UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.text == name && t.transform.parent != null && (t.transform.parent.GetComponent<Button>() != null || t.transform.parent.GetComponent<Toggle>() != null));
        return label != null ? label.transform.parent.gameObject : null;
    }

    /// <summary>
    /// What the screen shows: texts, open forms, toggles and the fighters.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
        {
            sb.AppendLine("text " + t.name + ": " + t.text.Replace("\n", " | "));
        }
        foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>())
        {
            sb.AppendLine("toggle " + t.name + ": " + (t.isOn ? "on" : "off"));
        }
        if (GUIManager.instance != null)
        {
            foreach (FormBase form in GUIManager.instance.formStack)
            {
                FormSelectHero select = form as FormSelectHero;
                FormStory story = form as FormStory;
                sb.AppendLine("form " + form.name + (select != null ? " tab " + select.selectedTabIndex : story != null ? " tab " + story.selectedTabIndex : ""));
            }
        }
        if (GameManager.instance != null && GameManager.instance.player != null)
        {
            foreach (BaseCharacter bc in new[] { GameManager.instance.player, GameManager.instance.enemy })
            {
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "fighter {0} at {1} clip {2} health {3:F1} mana {4:F1}", bc.name, bc.transform.position, bc.currentClipName, bc.health, bc.mana));
            }
        }
        return sb.ToString();
    }
}
