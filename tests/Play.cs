using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene as the start builds it, with saves of its own, through taps, clicks and frames.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string saves = Path.GetTempFileName();

    protected Play()
    {
        Host.Reset(saves);
        DOTween.KillAll();
        GameScene.Register();
    }

    public void Dispose() => File.Delete(saves);

    protected static GameController Game => GameController.instance;

    /// <summary>The current wheel: the last one built.</summary>
    protected static GameObject Wheel => Host.Scene(true).Last(g => g.name == "Wheel");

    /// <summary>The sprite the current wheel shows: its face, or the boss.</summary>
    protected static string Face => Wheel.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Loads scene 0 with the steady routine; setup runs after Awake and before Start, as the
    /// inspector would.
    /// </summary>
    protected static void Launch(Action<GameController> setup = null)
    {
        Host.LoadScene(0);
        MovementRotines.instance.testRoutine = 0;
        setup?.Invoke(Game);
        Host.Run(1);
    }

    protected static void Throw(float wait = 0.3f)
    {
        Host.Tap();
        Host.Run(wait);
    }

    /// <summary>The second arrow, thrown right after the first, hits it; then the end screen shows.</summary>
    protected static void Die()
    {
        Throw(0.1f);
        Throw(2.5f);
    }

    protected static bool Click(string name)
    {
        bool pressed = Host.Click(GameObject.Find(name).GetComponent<Button>());
        Host.Run(0.5f);
        return pressed;
    }

    protected static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

    protected static bool Shown(string name) => GameObject.Find(name) != null;
}
