using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through the host, against one backend stand-in.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly GameServer Server = new GameServer();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "ludo-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Engine.Reset();
        Server.Users.Clear();
        typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        SettingsManager.settings = new SettingsManager();
        Facebook.Unity.FB.LogOut();
        Host.Start(Server, DataPath);
        Engine.Frame();
    }

    public void Dispose() => Directory.Delete(DataPath, true);

    /// <summary>Types the commands into the host, as a player would.</summary>
    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    /// <summary>Opens a scene as a load from the previous one would, and runs its first frame.</summary>
    protected static void Open(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Run("wait 0.02", "wait 0.02");
    }

    /// <summary>What the game prints while the commands run.</summary>
    protected static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static bool Shown(string name) => Find(name) != null && Find(name).transform.localScale == Vector3.one;

    /// <summary>Each panel grows to full size when opened, and shrinks and goes when closed.</summary>
    protected static void AssertPanelsOpenAndClose(string script, params (string open, string close, string panel)[] panels)
    {
        foreach ((string open, string close, string panel) in panels)
        {
            Run("press " + script + " " + open, "wait 0.5");
            Assert.True(Shown(panel), panel);
            Run("press " + script + " " + close, "wait 0.5");
            Assert.Null(Find(panel));
        }
    }

    // The game boards: a die is interactive when it is drawn white; a roll types the test panel's values.
    protected static bool Interactive(int player) => Get<SpriteRenderer>("Dice" + player).color.r == 1f;

    protected static void Roll(int player, int a, int b, string command = null)
    {
        Run("type TestDice " + a, "type TestDice1 " + b, command ?? "tap Dice" + player, "wait 1.2");
    }

    protected static PieceHandler Piece(string name) => Get<PieceHandler>(name);

    protected static void Place(string name, int pos, bool canGoHome = false)
    {
        PieceHandler piece = Piece(name);
        piece.isAlive = true;
        piece.pos = pos;
        piece.canGoHome = canGoHome;
        piece.transform.localPosition = piece.path[pos];
    }

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
}
