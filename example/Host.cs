/*
 * Turns each line of text into scene input and advances the stub engine, printing to the given
 * writer. Most commands either set state that the next frame reads (Input, GvrControllerInput,
 * Engine.HeadPose) or fire a UI event, and then Run calls Frame once. The show, frames and quit
 * commands, unknown words and blank lines run no extra frame. Frame clears the controller's
 * button-down flags after each engine frame, so a press lasts one frame. Find resolves the slash
 * paths that click, enter, exit and show take.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of the player: takes the typed commands of shared/scene.md, runs the frames and
/// prints what is shown.
/// </summary>
public sealed class Host
{
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        // Once Application.quitting is raised, Quit stops a running frames loop and also ends
        // Program's read loop.
        Application.quitting += () => Quit = true;
    }

    public bool Quit { get; private set; }

    /// <summary>Runs one command; every command but show and frames is followed by one frame.</summary>
    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "frames":
                // Zero or a negative count runs no frame. A non-number throws FormatException,
                // which Program reports as a bad command.
                for (int i = int.Parse(argument); i > 0 && !Quit; i--) Frame();
                return;
            case "show":
                // Without a path, prints each root whose activeSelf is true. With a path, prints
                // that object's subtree, or a not-found line when Find gives null.
                foreach (GameObject g in argument.Length > 0 ? new[] { Find(argument) } : Engine.Roots.Where(r => r.activeSelf).ToArray())
                    if (g == null) output.WriteLine("no active object " + argument);
                    else Show(g, 0);
                return;
            case "quit":
                Quit = true;
                return;
            case "click":
            case "enter":
            case "exit":
                Event(words[0], argument);
                break;
            case "fire":
                Input.fire = true;
                break;
            case "tap":
                Input.tapCount = int.Parse(argument);
                break;
            case "key":
                Input.key = Enum.Parse<KeyCode>(argument);
                break;
            case "controller":
                GvrControllerInput.State = argument == "on" ? GvrConnectionState.Connected : GvrConnectionState.Disconnected;
                break;
            case "press":
                GvrControllerInput.ClickButtonDown = argument == "click";
                GvrControllerInput.AppButtonDown = argument == "app";
                GvrControllerInput.HomeButtonDown = argument == "home";
                break;
            case "look":
                // Needs three single-spaced angles with a dot decimal separator. Fewer than three
                // throw IndexOutOfRangeException, and a double space gives an empty string that
                // float.Parse rejects.
                float[] angles = argument.Split(' ').Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                Engine.HeadPose = Quaternion.Euler(angles[0], angles[1], angles[2]);
                break;
            default:
                output.WriteLine("unknown command " + words[0]);
                return;
        }
        Frame();
    }

    void Frame()
    {
        Engine.Frame();
        GvrControllerInput.ClickButtonDown = GvrControllerInput.AppButtonDown = GvrControllerInput.HomeButtonDown = false;
    }

    /// <summary>The first active object of that name, then its active children by name: "Blue Lagoon/Play".</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // The first name may sit at any depth, but only among objects active in hierarchy. Each
        // later name is looked up only among direct children with activeSelf set, and a miss turns
        // the rest of the path to null through ?.
        GameObject g = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).FirstOrDefault(t => t.name == names[0])?.gameObject;
        foreach (string name in names.Skip(1))
            g = g?.transform.Cast<Transform>().FirstOrDefault(t => t.name == name && t.gameObject.activeSelf)?.gameObject;
        return g;
    }

    void Event(string kind, string path)
    {
        GameObject g = Find(path);
        Toggle toggle = g?.GetComponent<Toggle>();
        EventTrigger trigger = g?.GetComponent<EventTrigger>();
        // A Toggle takes precedence: click on it flips isOn and invokes no Button. An object
        // without the matching component is silently ignored.
        if (g == null) output.WriteLine("no active object " + path);
        else if (kind == "click" && toggle != null) toggle.isOn = !toggle.isOn;
        else if (kind == "click") g.GetComponent<Button>()?.onClick.Invoke();
        else if (trigger != null) (kind == "enter" ? trigger.pointerEnter : trigger.pointerExit).Invoke();
    }

    void Show(GameObject g, int depth)
    {
        Vector3 a = g.transform.rotation.eulerAngles;
        var line = new StringBuilder(new string(' ', 2 * depth) + g.name + " " + g.transform.position + " rot " + new Vector3(Degrees(a.x), Degrees(a.y), Degrees(a.z)));
        foreach (Component c in g.GetComponents<Component>())
        {
            if (c is Text text) line.Append($" text \"{text.text}\" {text.color}");
            if (c is RawImage raw) line.Append($" image {Describe(raw.texture)} size {((RectTransform)g.transform).sizeDelta} {raw.color}");
            if (c is Image image) line.Append($" sprite {image.sprite?.name}");
            if (c is Renderer renderer) line.Append($" texture {Describe(renderer.sharedMaterial.mainTexture)} {renderer.sharedMaterial.color}");
            if (c is Toggle toggle) line.Append(toggle.isOn ? " toggle on" : " toggle off");
            if (c is UIFixedAnimation animation && animation.elapsed >= 0) line.Append($" fading {animation.elapsed:0.00}s");
            if (c == GvrPointerInputModule.Pointer) line.Append(" pointer");
        }
        output.WriteLine(line);
        foreach (Transform child in g.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
    }

    /// <summary>
    /// For example, 359.6 rounds to 360 and wraps to 0. Adding 0f turns a rounded -0 into 0, so a
    /// minus sign never prints.
    /// </summary>
    static float Degrees(float angle) => (float)Math.Round(angle) % 360 + 0f;

    /// <summary>
    /// A texture with a null name prints as downloaded; Blank in Scenes always sets a name.
    /// </summary>
    static string Describe(Texture t) => t == null ? "none" : $"{t.name ?? "downloaded"} {t.width}x{t.height}";
}
