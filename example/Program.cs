// The start: does the engine's part and no more. It builds scene 0, runs frames at 60 a second,
// turns typed commands into taps and button clicks, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

const string help = "Commands: tap (or an empty line), wait SECONDS, click NAME, quit";
GameScene.Register();
Host.LoadScene(0);
Host.Run(1);
Console.WriteLine(help);
Show();
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
    string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    string command = words.Length == 0 ? "tap" : words[0];
    if (command == "tap")
    {
        Host.Tap();
        Host.Run(0.5f);
    }
    else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        Host.Run(seconds);
    }
    else if (command == "click" && words.Length == 2)
    {
        Button button = GameObject.Find(words[1])?.GetComponent<Button>();
        if (button == null || !Host.Click(button))
        {
            Console.WriteLine("No button to press: " + words[1]);
            continue;
        }
        Host.Run(0.5f);
    }
    else
    {
        Console.WriteLine(help);
        continue;
    }
    Show();
}
// Unity writes the saves when the player quits.
PlayerPrefs.Save();

static void Show()
{
    var shown = Host.Scene(true);
    var texts = shown.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled).Select(t => t.name + ": " + t.text.Replace('\n', ' '));
    var buttons = shown.Select(g => g.GetComponent<Button>()).Where(b => b != null && b.enabled).Select(b => b.name + (b.interactable ? "" : " (disabled)"));
    Console.WriteLine(string.Join(" | ", texts));
    Console.WriteLine("Buttons: " + string.Join(", ", buttons));
    Console.WriteLine("Wheel: " + shown.LastOrDefault(g => g.name == "Wheel")?.GetComponent<SpriteRenderer>().sprite?.name);
    Console.WriteLine();
}
