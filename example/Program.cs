// Does the Unity host's part for src/: builds the scene, runs frames, takes typed commands in place
// of the mouse and the on-screen buttons, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Build empties any earlier scene, and the single frame after it lets every component's Start run
// before the first print.
var cam = Scene.Build();
GameObject.RunFrame(Scene.Step);
Scene.Print(cam);
// Reads until end of input, and the loop's update part prints the view after every line, including
// after a usage message.
for (string line; (line = Console.ReadLine()) != null; Scene.Print(cam)) {
    if (!Scene.Command(cam, line.Trim()))
        Console.WriteLine("usage: add elsavex|rennodor NAME|STUDENT|DESCRIPTION, click|hide|show NAME, next, prev, planet, run SECONDS [scroll V] [drag V]");
}

public static class Scene {
    public const float Step = 1 / 60f;
    /// <summary>
    /// Keyed by character name. Add with a name already present replaces the entry, so click, hide
    /// and show reach only the newest object of that name.
    /// </summary>
    static readonly Dictionary<string, Character> characters = new Dictionary<string, Character>();
    /// <summary>
    /// Each Add moves this 8 further along x before placing the creature, so the first stands at x
    /// 8 and the second at x 16.
    /// </summary>
    static float lastX;

    public static CameraControl Build() {
        GameObject.UnloadScene();
        characters.Clear();
        lastX = 0;
        var planet = new GameObject("Planet");
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 0, -15);
        var cam = camera.AddComponent<CameraControl>();
        cam.planet = planet.transform;
        cam.name = camera.AddComponent<Text>();
        cam.student = camera.AddComponent<Text>();
        cam.description = camera.AddComponent<Text>();
        cam.background = camera.AddComponent<Image>();
        cam.characterUI = new[] { new GameObject("Back to planet button") };
        return cam;
    }

    public static Character Add(string kind, string name, string student, string description) {
        var creature = new GameObject(name);
        creature.transform.position = new Vector3(lastX += 8, 0, 0);
        creature.AddComponent<Animator>();
        if (kind == "elsavex") creature.AddComponent<ElsavexMoves>();
        else creature.AddComponent<RennodorMove>();
        var c = characters[name] = creature.AddComponent<Character>();
        c.name = name;
        c.student = student;
        c.description = description;
        c.target = creature.transform;
        c.bgImage = new Sprite { name = name };
        return c;
    }

    /// <summary>
    /// Inputs hold for the whole run and are cleared afterwards, so no scroll, drag or held right
    /// button leaks into later frames. The right button is held only when drag is nonzero.
    /// </summary>
    public static void Run(float seconds, float scroll = 0, float drag = 0) {
        Input.axes["Mouse ScrollWheel"] = scroll;
        Input.axes["Mouse X"] = drag;
        if (drag != 0) Input.keys.Add(KeyCode.Mouse1);
        // Rounds to whole frames: 1 second runs 60 frames of Step, and 0.01 seconds rounds 0.6 up
        // to one frame.
        for (int i = 0; i < Math.Round(seconds / Step); i++) GameObject.RunFrame(Step);
        Input.axes.Clear();
        Input.keys.Clear();
    }

    public static bool Command(CameraControl cam, string line) {
        // Trace of "add elsavex Big Al|x|y": the words are add and the rest, and args start with
        // elsavex. Fields take what follows the first space of the rest, split on bars, giving Big
        // Al, x and y, so names may hold spaces.
        var words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        var args = rest.Split(' ');
        var fields = rest.Split(' ', 2).Last().Split('|');
        // Looks for the key after the first argument and returns the number that follows it, else
        // 0: "run 2 scroll 0.1" gives scroll 0.1 and drag 0.
        float Arg(string key) {
            int i = Array.IndexOf(args, key);
            return i > 0 && i + 1 < args.Length && float.TryParse(args[i + 1], out float v) ? v : 0;
        }
        // The whole rest is the name, so names with spaces match. With no such character c stays
        // null, and click, hide and show fall to default.
        characters.TryGetValue(rest, out Character c);
        switch (words[0]) {
            case "add" when (args[0] == "elsavex" || args[0] == "rennodor") && fields.Length == 3:
                Add(args[0], fields[0], fields[1], fields[2]);
                break;
            case "click" when c != null:
                c.gameObject.SendMessage("OnMouseDown");
                break;
            case "hide" or "show" when c != null:
                c.gameObject.SetActive(words[0] == "show");
                break;
            case "next" or "prev" or "planet":
                cam.gameObject.SendMessage(words[0] == "next" ? "NextCharacter" : words[0] == "prev" ? "PrevCharacter" : "ToPlanet");
                break;
            case "run" when float.TryParse(args[0], out float seconds):
                Run(seconds, Arg("scroll"), Arg("drag"));
                break;
            default:
                return false;
        }
        return true;
    }

    public static void Print(CameraControl cam) {
        var at = cam.transform.position;
        Console.WriteLine($"camera {at} on {cam.target.gameObject.name}, {Vector3.Distance(at, cam.target.position):F2} away");
        Console.WriteLine($"name: {cam.name.text} | student: {cam.student.text} | description: {cam.description.text}");
        Console.WriteLine($"background: {cam.background.sprite?.name} {(cam.background.color == Color.white ? "white" : "clear")}, character UI {(cam.characterUI[0].activeSelf ? "shown" : "hidden")}");
        foreach (var c in Character.allCharacters) {
            var anim = c.GetComponent<Animator>();
            var on = new[] { "isWalking", "isSpecial", "isSpecial01", "isSpecial02" }.Where(anim.GetBool);
            Console.WriteLine($"  {c.name} at {c.transform.position} facing {c.transform.forward} {string.Join(" ", on)}");
        }
    }
}
