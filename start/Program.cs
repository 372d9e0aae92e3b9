// Plays Unity's part: loads the Logo scene, runs frames of 1/60 s, and hands on the commands typed on standard
// input, one a line. Saved values are kept in playerprefs.txt in the current folder.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1 / 60f;
    const string Commands = "commands: wait SECONDS, click NAME, key NAME, swipe DX DY, show";

    public static void Main() {
        PlayerPrefs.Load("playerprefs.txt");
        Scenes.Register();
        Engine.LoadScene("Logo");
        Console.WriteLine(Commands);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try {
                switch (words.FirstOrDefault()) {
                    case "wait": Wait(Number(words[1])); break;
                    case "click": Click(words[1]); break;
                    case "key": Key(words[1]); break;
                    case "swipe": Swipe(Number(words[1]), Number(words[2])); break;
                    case "show": Show(); break;
                    case null: break;
                    default: Console.WriteLine(Commands); break;
                }
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine(Commands);
            }
        }
        if (Engine.quit) Console.WriteLine("game quit");
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>Runs frames for that long, or until the game quits.</summary>
    public static void Wait(float seconds) {
        for (int frame = 0; frame < Math.Round(seconds / FrameTime) && !Engine.quit; frame++) {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>Clicks the button if it is on the screen, then runs one frame.</summary>
    public static void Click(string name) {
        GameObject button = Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null);
        if (button == null) {
            Console.WriteLine(name + " is not on the screen");
            return;
        }
        if (button.GetComponent<Button>().onClick != null) button.GetComponent<Button>().onClick();
        Engine.Frame(FrameTime);
    }

    public static void Key(string name) {
        KeyCode key;
        if (Enum.TryParse(name, out key)) Input.keysDown.Add(key); else Console.WriteLine("no key " + name);
        Engine.Frame(FrameTime);
    }

    /// <summary>Presses the mouse, moves it by dx, dy screen pixels and releases it, a frame each.</summary>
    public static void Swipe(float dx, float dy) {
        Input.mousePosition = new Vector3(200, 300, 0);
        Input.mouseDown = true;
        Engine.Frame(FrameTime);
        Input.mousePosition += new Vector3(dx, dy, 0);
        Engine.Frame(FrameTime);
        Input.mouseUp = true;
        Engine.Frame(FrameTime);
    }

    /// <summary>Prints each text, button and shape on the screen, the last swipe's direction and the camera.</summary>
    public static void Show() {
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) {
            if (o.GetComponent<Text>() != null) Console.WriteLine(o.name + ": " + o.GetComponent<Text>().text);
            if (o.GetComponent<Button>() != null) Console.WriteLine("[" + o.name + "]");
            if (o.GetComponent<Renderer>() != null) {
                Color color = o.GetComponent<Renderer>().material.color;
                Console.WriteLine(o.name + " at " + o.transform.position + ", " + Scenes.palette.FirstOrDefault(p => p.Value.Equals(color)).Key);
            }
        }
        GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
        if (game != null) Console.WriteLine("swipe: " + game.moveDir);
        if (Camera.main != null) Console.WriteLine("camera at " + Camera.main.transform.position + ", field of view " + Camera.main.fieldOfView);
    }
}
