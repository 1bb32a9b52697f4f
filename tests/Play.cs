using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does, in this test process: a fresh engine and fresh game
/// statics, as a new process would have, then the scene and its first second.
/// </summary>
public static class Play
{
    public static GameController Game { get; private set; }

    /// <summary>The expected texts are written in the invariant number format.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseInvariantNumbers()
    {
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }

    /// <summary>A new game in an empty save folder.</summary>
    public static GameController NewGame(bool development = false)
    {
        Headless.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        return Start(development);
    }

    /// <summary>Quits (the game saves), lets closedFor seconds pass, then starts again on the same save.</summary>
    public static GameController Restart(bool development = false, float closedFor = 0)
    {
        Headless.Quit();
        Headless.Pass(closedFor);
        return Start(development);
    }

    static GameController Start(bool development)
    {
        Headless.Reset();
        Headless.Set(typeof(Facade), "instance", null);
        Headless.Set(typeof(PopupService), "popupState", PopupService.PopupState.Hiding);
        BusinessUI.businessXPositions.Clear();
        Game = Scene.Build(development);
        Headless.Run(1f);
        return Game;
    }

    public static GameState State => Game.gameState;

    public static PlanetInfo Planet => Game.planetController.CurrentPlanet;

    public static Business Mine(int index) => Planet.businessConfig[index];

    public static GameObject Find(string path)
    {
        GameObject go = Headless.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    /// <summary>A finger on the object, then one frame.</summary>
    public static void Tap(string path)
    {
        Assert.True(Headless.Tap(Find(path)), "nothing reacted to " + path);
        Headless.Frame();
    }

    /// <summary>The host's `send`: one of the presses that the scene wires, then one frame.</summary>
    public static void Send(string path, string method)
    {
        Program.Run(new[] { "send", path, method });
    }

    /// <summary>The upgrade button of a popup or tab held down and let go.</summary>
    public static void PressUpgrade(string path)
    {
        Send(path, "UpgradeButtonPointerDown");
        Send(path, "UpgradeButtonPointerUp");
    }

    /// <summary>Hires the boss of a built mine (0-based) from its hire popup.</summary>
    public static void HireManager(int mine)
    {
        Tap("Mine" + (mine + 1) + "/unlocked/getBossButton");
        Wait(1);
        Tap(PopupPath<HireManagerPopup>() + "/buyButton1");
        Wait(2);
    }

    /// <summary>The active texts, as the host's `screen` lists them.</summary>
    public static string Screen() => string.Join("\n", Headless.ScreenTexts());

    public static string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>The popup on screen, if it is of type T.</summary>
    public static T Popup<T>() where T : AbstractPopup
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static string PopupPath<T>() where T : AbstractPopup
    {
        T popup = Popup<T>();
        Assert.True(popup != null, "no " + typeof(T).Name + " on screen");
        return Headless.PathOf(popup.gameObject);
    }

    /// <summary>Agrees to the privacy popup of a first start.</summary>
    public static void AgreePrivacy()
    {
        Tap(PopupPath<ConfirmPrivacyPopup>() + "/agreeButton");
        Headless.Run(1f);
    }

    public static void Wait(float seconds) => Headless.Run(seconds);

    public static void NoErrors()
    {
        Assert.True(Headless.Exceptions.Count == 0, string.Join("\n", Headless.Exceptions));
        Assert.DoesNotContain(Headless.Log, line => line.StartsWith("Error: "));
    }
}
