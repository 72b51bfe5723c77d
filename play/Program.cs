// The start program: does the engine host's part. It loads MainMono, runs frames, delivers the
// clicks and touches typed on standard input, one command a line, and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using drabeZa;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Loads the scene's one object, MainMono, and runs its first frame.
    /// </summary>
    public static void Start()
    {
        new GameObject("MainMono").AddComponent<MainMono>();
        Engine.Frame();
    }

    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click": Click(string.Join(" ", words.Skip(1))); break;
            case "press": Touch(words, true, false); break;
            case "move": Touch(words, false, false); break;
            case "release": Engine.Frame(false, true); break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * Engine.FramesPerSecond); i > 0; i--)
                {
                    Engine.Frame();
                }
                break;
            case "show": Show(); break;
            case null: break;
            default: Console.WriteLine("commands: click PATH, press X Y, move X Y, release, wait S, show"); break;
        }
    }

    private static void Touch(string[] words, bool down, bool up)
    {
        Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
        Engine.Frame(down, up);
    }

    /// <summary>
    /// Clicks the active Button at PATH below a layer of the UI root, or flips a Toggle there.
    /// </summary>
    private static void Click(string path)
    {
        Transform target = Children(GameObject.Find("UIRoot").transform).Select(layer => layer.Find(path)).FirstOrDefault(t => t != null);
        Toggle toggle = target?.GetComponent<Toggle>();
        Button button = target?.GetComponent<Button>();
        if (target == null || !target.gameObject.activeInHierarchy)
        {
            Console.WriteLine("no active " + path);
        }
        else if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        else if (button != null && button.interactable)
        {
            button.onClick.Invoke();
        }
    }

    /// <summary>
    /// Each active panel with its active widgets and bare objects by path, then the map's
    /// colliders by screen position and the pools by how many they spawned.
    /// </summary>
    private static void Show()
    {
        foreach (Transform layer in Children(GameObject.Find("UIRoot").transform))
        {
            foreach (Transform panel in Children(layer).Where(p => p.gameObject.activeSelf))
            {
                Console.WriteLine("[" + layer.name + "] " + panel.name);
                ShowUnder(panel, "");
            }
        }
        foreach (BoxCollider box in UnityEngine.Object.FindObjectsOfType<BoxCollider>())
        {
            Vector3 p = Camera.main.WorldToScreenPoint(box.transform.position);
            Console.WriteLine("[map] " + box.name + " " + Math.Round(p.x) + " " + Math.Round(p.y));
        }
        foreach (var pool in PathologicalGames.PoolManager.Pools)
        {
            Console.WriteLine("[pool] " + pool.Key + " " + pool.Value.group.childCount);
        }
    }

    private static void ShowUnder(Transform parent, string prefix)
    {
        foreach (Transform child in Children(parent).Where(c => c.gameObject.activeSelf))
        {
            string path = prefix + child.name;
            Text text = child.GetComponent<Text>();
            Button button = child.GetComponent<Button>();
            Toggle toggle = child.GetComponent<Toggle>();
            Slider slider = child.GetComponent<Slider>();
            string line = text != null ? path + " = " + text.text
                : button != null ? path + " [button" + (button.interactable ? "]" : ", not interactable]")
                : toggle != null ? path + " [toggle " + (toggle.isOn ? "on]" : "off]")
                : slider != null ? path + " [slider " + slider.value.ToString("0.00") + "]"
                : child.childCount == 0 ? path : null;
            if (line != null)
            {
                Console.WriteLine("  " + line);
            }
            ShowUnder(child, path + "/");
        }
    }

    private static Transform[] Children(Transform parent)
    {
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();
    }
}
