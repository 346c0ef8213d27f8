// The command shell of the start program: one command a line plays the game as a player would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Shell
{
    public const string DefaultPrefs = "game.prefs";
    const string Usage = "commands: wait S | press KEY | hold KEY S | button NAME | axis NAME V | click PATH | slide PATH V | hover [PATH] | show PATH | opponent | quit";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static Hover hovered;

    // Resets the engine and the server, sets the seed and the settings file, registers the scenes and loads the title.
    public static void Start(int? seed, string prefsFile, TextWriter output)
    {
        EngineHost.Reset();
        PhotonServer.Reset();
        EngineHost.Out = output ?? Console.Out;
        hovered = null;
        if (seed.HasValue)
        {
            UnityEngine.Random.seed = seed.Value;
        }
        PlayerPrefs.FilePath = prefsFile ?? DefaultPrefs;
        Scenes.RegisterAll();
        EngineHost.LoadScene("titleGreenLight");
    }

    // Runs one command line; false when the program should end.
    public static bool Execute(string line)
    {
        string text = (line ?? "").Trim();
        if (text.Length == 0 || text.StartsWith("#"))
        {
            return true;
        }
        // The command word, then its arguments; a PATH may hold spaces ("Main Camera"), a number ends the line.
        int sp = text.IndexOf(' ');
        string cmd = sp < 0 ? text : text.Substring(0, sp), rest = sp < 0 ? "" : text.Substring(sp + 1).Trim();
        int last = rest.LastIndexOf(' ');
        string head = last < 0 ? rest : rest.Substring(0, last).Trim(), tail = last < 0 ? "" : rest.Substring(last + 1);
        bool one = rest.Length > 0, two = last > 0;
        try
        {
            switch (cmd)
            {
                case "wait" when one: EngineHost.Run(Num(rest)); break;
                case "press" when one: EngineHost.PressKey(Key(rest)); EngineHost.Frame(); break;
                case "hold" when two:
                    EngineHost.HoldKey(Key(head), true);
                    EngineHost.Run(Num(tail));
                    EngineHost.HoldKey(Key(head), false);
                    break;
                case "button" when one: EngineHost.PressButton(rest); EngineHost.Frame(); break;
                case "axis" when two: EngineHost.SetAxis(head, Num(tail)); break;
                case "click" when one: Click(rest); break;
                case "slide" when two: Slide(head, Num(tail)); break;
                case "hover": HoverOn(one ? rest : null); break;
                case "show" when one: Show(rest); break;
                case "opponent" when !one: PhotonServer.OpponentJoins(); break;
                case "quit" when !one:
                    // Closing the game: the scripts get OnApplicationQuit, as when the player closes the window.
                    Application.Quit();
                    EngineHost.Frame();
                    return false;
                default: Say(Usage); break;
            }
        }
        catch (FormatException e)
        {
            Say("[shell] " + e.Message);
            Say(Usage);
        }
        return !EngineHost.QuitRequested;
    }

    static void Say(string s)
    {
        EngineHost.Out.WriteLine(s);
    }

    static float Num(string s)
    {
        if (!float.TryParse(s, NumberStyles.Float, Inv, out float v))
        {
            throw new FormatException("not a number: " + s);
        }
        return v;
    }

    static KeyCode Key(string s)
    {
        if (!Enum.TryParse(s, true, out KeyCode k) || int.TryParse(s, out _))
        {
            throw new FormatException("not a key: " + s);
        }
        return k;
    }

    // An object by path from a root, inactive objects below an active root included, as GameObject.Find reaches them.
    public static GameObject Find(string path)
    {
        GameObject g = GameObject.Find(path);
        if (g == null)
        {
            Say("[shell] no object " + path);
        }
        return g;
    }

    // Clicks as a player would: only an active, enabled, interactable button or toggle reacts.
    static void Click(string path)
    {
        GameObject g = Find(path);
        if (g == null)
        {
            return;
        }
        Button b = g.GetComponent<Button>();
        Toggle t = g.GetComponent<Toggle>();
        Selectable s = (Selectable)b ?? t;
        if (s == null)
        {
            Say("[shell] nothing to click on " + path);
        }
        else if (!g.activeInHierarchy || !s.enabled || !s.interactable)
        {
            Say("[shell] " + path + " does not react");
        }
        else if (b != null)
        {
            b.onClick.Invoke();
        }
        else
        {
            t.isOn = true;
        }
    }

    static void Slide(string path, float v)
    {
        GameObject g = Find(path);
        Slider s = g == null ? null : g.GetComponent<Slider>();
        if (s == null)
        {
            Say("[shell] no slider " + path);
        }
        else if (!g.activeInHierarchy || !s.enabled || !s.interactable)
        {
            Say("[shell] " + path + " does not react");
        }
        else
        {
            s.value = v;
        }
    }

    // Moves the pointer onto an object (or off all when no path): exit on the old one, enter on the new one.
    static void HoverOn(string path)
    {
        GameObject g = path == null ? null : Find(path);
        Hover h = g == null ? null : g.GetComponent<Hover>();
        if (path != null && h == null)
        {
            Say("[shell] nothing reacts to the pointer on " + path);
        }
        if (hovered != null && hovered != h)
        {
            hovered.exit.Invoke();
        }
        if (h != null && h != hovered && g.activeInHierarchy)
        {
            h.enter.Invoke();
        }
        hovered = h;
    }

    static string F(float v)
    {
        return v.ToString("0.###", Inv);
    }

    static string F(Color c)
    {
        return "(" + F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a) + ")";
    }

    // One line: active, position and the state of the UI, sprite and animator components.
    static void Show(string path)
    {
        GameObject g = Find(path);
        if (g == null)
        {
            return;
        }
        Vector3 p = g.transform.position;
        List<string> s = new List<string> { path + ":", "active=" + g.activeInHierarchy, "pos=(" + F(p.x) + "," + F(p.y) + "," + F(p.z) + ")" };
        Vector3 sc = g.transform.localScale;
        if (sc != new Vector3(1, 1, 1))
        {
            s.Add("scale=(" + F(sc.x) + "," + F(sc.y) + "," + F(sc.z) + ")");
        }
        if (g.GetComponent<Camera>() != null)
        {
            s.Add("volume=" + F(AudioListener.volume) + " screen=" + Screen.width + "x" + Screen.height + " fullScreen=" + Screen.fullScreen);
        }
        Text text = g.GetComponent<Text>();
        if (text != null)
        {
            s.Add("text=\"" + text.text + "\" color=" + F(text.color));
        }
        Image image = g.GetComponent<Image>();
        if (image != null)
        {
            s.Add("image=" + F(image.color));
        }
        Toggle toggle = g.GetComponent<Toggle>();
        if (toggle != null)
        {
            s.Add("isOn=" + toggle.isOn + " interactable=" + toggle.interactable + " enabled=" + toggle.enabled);
        }
        Slider slider = g.GetComponent<Slider>();
        if (slider != null)
        {
            s.Add("value=" + F(slider.value));
        }
        SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            s.Add("sprite=" + (sr.sprite == null ? "none" : sr.sprite.name) + " color=" + F(sr.color) + " material=" + F(sr.material.color));
        }
        Animator an = g.GetComponent<Animator>();
        if (an != null)
        {
            s.Add("animator=" + an.CurrentStateName);
        }
        AudioSource au = g.GetComponent<AudioSource>();
        if (au != null)
        {
            s.Add("clip=" + (au.clip == null ? "none" : au.clip.name) + " playing=" + au.isPlaying);
        }
        Say(string.Join(" ", s));
    }
}

// What a scene's pointer-enter and pointer-exit event triggers call (the `hover` command drives it).
public class Hover : MonoBehaviour
{
    public UnityEvent enter = new UnityEvent();
    public UnityEvent exit = new UnityEvent();
}
