using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start, which plays the host's part: it sets the player settings, builds the menu and race
/// scenes (Scenes.cs), opens the menu and feeds the game the commands read from standard input.
/// </summary>
public static partial class Host
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start()
    {
        Application.companyName = "Lanridor";
        Application.productName = "Water Race";
        Application.bundleIdentifier = "com.lanridor.waterrace";
        SceneManager.sceneBuilders = new Action[] { BuildMenu, BuildRace };
        Engine.OpenScene(0);
        Engine.Frame();
    }

    /// <summary>Runs one typed command: click TARGET METHOD [ARG], key NAME, wait SECONDS or show.</summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click" when words.Length > 2:
                Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "key" when words.Length > 1 && Enum.TryParse(words[1], out KeyCode key):
                Input.Press(key);
                break;
            case "wait" when words.Length > 1:
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(Engine.objects.First(go => go.name == "Canvas").transform, 0);
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Calls METHOD as a button's OnClick does, on the object of that name (or one of its
    /// components), or else on the first active component of that type.
    /// </summary>
    static void Click(string target, string method, string argument)
    {
        GameObject named = Engine.objects.FirstOrDefault(go => go.name == target);
        object[] owners = named != null
            ? new object[] { named }.Concat(named.GetComponents<Component>()).ToArray()
            : Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Component>())
                .Where(c => c.GetType().Name == target).Take(1).ToArray();
        foreach (object owner in owners)
        {
            MethodInfo m = owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (m == null) continue;
            m.Invoke(owner, m.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return;
        }
        Console.WriteLine($"Nothing to click: {target} {method}");
    }

    /// <summary>Prints each active object under the canvas with its text, fill and sprite.</summary>
    static void Show(Transform parent, int depth)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;
            if (!go.activeSelf) continue;
            string line = new string(' ', depth * 2) + go.name;
            if (go.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
            if (go.GetComponent<Image>() is Image image)
            {
                line += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + (image.sprite ? " " + image.sprite.name : "");
            }
            if (go.GetComponent<Button>() is Button button && !button.interactable) line += " (not interactable)";
            Console.WriteLine(line);
            Show(go.transform, depth + 1);
        }
    }
}
