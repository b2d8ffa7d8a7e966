// The console example: does the engine's host part that Unity does on a phone. It registers the scenes, loads
// "Menu", runs the frames on the engine stand-in, takes the player's input as typed lines and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const int FramesPerSecond = 50;

    /// <summary>Starts the game on an empty engine, as the phone does: "Menu" is loaded and its first frame runs.</summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.Scenes["Menu"] = Scenes.Menu;
        for (int level = 1; level <= 20; level++)
            Engine.Scenes["Level_" + level] = Scenes.Level;
        Application.LoadLevel("Menu");
        Engine.Frame(1.0 / FramesPerSecond);
    }

    /// <summary>Taps the active button of that name; false when there is none or it isn't interactable.</summary>
    public static bool Tap(string name)
    {
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (!button || !button.interactable)
            return false;
        button.onClick.Invoke();
        return true;
    }

    public static bool Stick(float horizontal, float vertical)
    {
        var joystick = GameObject.Find("CNJoystickMovement")?.GetComponent<CNJoystick>();
        joystick?.SetStick(horizontal, vertical);
        return joystick;
    }

    public static void Escape() => Engine.Press(KeyCode.Escape);

    public static void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * FramesPerSecond); frame++)
            Engine.Frame(1.0 / FramesPerSecond);
    }

    /// <summary>What the screen shows, and the sounds, ads and prints since the last call.</summary>
    public static string Screen()
    {
        var shown = Engine.Active.ToList();
        var texts = shown.Select(o => o.GetComponent<Text>()).Where(t => t).Select(t => $"{t.name}=\"{t.text}\"");
        var buttons = shown.Select(o => o.GetComponent<Button>()).Where(b => b).Select(b =>
        {
            float alpha = b.GetComponent<Image>().color.a;
            return b.name + (b.interactable ? "" : " (off)") + (alpha < 1 ? FormattableString.Invariant($" (alpha {alpha})") : "");
        });
        var screen = $"== {Application.loadedLevelName}\ntexts: {string.Join(", ", texts)}\nbuttons: {string.Join(", ", buttons)}\n";
        var menu = GameObject.Find("MenuControl")?.GetComponent<MenuControl>();
        if (menu)
            screen += "sound icon: " + string.Join(", ", menu._imgSound.Select(i => i.sprite?.name)) + "\n";
        var player = GameObject.FindWithTag("Player")?.GetComponent<PlayerControls>();
        if (player)
            screen += FormattableString.Invariant($"player: at {player.transform.position}, heading {player.transform.eulerAngles.y:F0}, {player.animationClipName}\n");
        if (Engine.Output.Count > 0)
            screen += "since then: " + string.Join(" | ", Engine.Output) + "\n";
        Engine.Output.Clear();
        return screen;
    }
}

public static class Program
{
    const string Commands = "commands: tap NAME | stick H V | esc | wait SECONDS | quit";

    public static void Main()
    {
        Host.Start();
        Console.Write(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
            string command = words.FirstOrDefault();
            if (command == "quit")
                break;
            if (command == "tap" && words.Length == 2)
                Host.Tap(words[1]);
            else if (command == "stick" && numbers.Length == 2 && !numbers.Any(float.IsNaN))
                Host.Stick(numbers[0], numbers[1]);
            else if (command == "esc" && words.Length == 1)
                Host.Escape();
            else if (command == "wait" && numbers.Length == 1 && numbers[0] >= 0)
                Host.Wait(numbers[0]);
            else
            {
                Console.WriteLine($"unknown: {line.Trim()}; {Commands}");
                continue;
            }
            if (command != "wait")
                Host.Wait(1f / Host.FramesPerSecond); // the frame that draws the screen
            Console.Write(Host.Screen());
        }
    }
}
