/*
 * Drives Unity scenes from typed text. Start sets the server, data folder, device accounts and
 * store prices, then opens the first scene of BuildList; Build runs for each scene opened, empties
 * the button and input registries and calls that scene's builder from scenes. Builders make
 * objects with Make, MakeText, MakeInput and MakeAudio, while Buttons records which handlers each
 * object's buttons may call. Command parses one line, acts through Find, Each and Press, then runs
 * one frame; Show prints the tree of active objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part and no more: the build list, the scenes' objects, and the typed commands.
/// </summary>
public static partial class Host
{
    /// <summary>
    /// Index 0, LoginMenu, is the scene Start opens first; Engine receives this same order.
    /// </summary>
    public static readonly string[] BuildList =
    {
        "LoginMenu", "GameConfiguration", "GamePlay 1", "OnlineWelcomeScene", "1On1GameConfiguration",
        "4PlayerGameConfiguration", "GamePlay 2", "Modified1On1", "Modified4Player",
    };

    /// <summary>
    /// Every scene of BuildList has a builder here: the three configuration scenes share one, and
    /// each offline and online pair differs only by its argument.
    /// </summary>
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
    {
        ["LoginMenu"] = LoginMenu,
        ["OnlineWelcomeScene"] = OnlineWelcomeScene,
        ["GameConfiguration"] = Configuration,
        ["1On1GameConfiguration"] = Configuration,
        ["4PlayerGameConfiguration"] = Configuration,
        ["GamePlay 1"] = () => OfflineGame(false),
        ["GamePlay 2"] = () => OfflineGame(true),
        ["Modified1On1"] = () => OnlineGame(2),
        ["Modified4Player"] = () => OnlineGame(4),
    };

    /// <summary>Points the game at the backend, sets up the device and opens the first scene.</summary>
    private static GameServer server;

    // What a user reaches in the scene: the handlers that each object's buttons call, as Unity's
    // inspector wires a Button's OnClick to a script's method, and the input fields.
    private static readonly Dictionary<GameObject, string[]> buttons = new Dictionary<GameObject, string[]>();
    /// <summary>
    /// Objects made by MakeInput; type writes only into these.
    /// </summary>
    private static readonly HashSet<GameObject> inputs = new HashSet<GameObject>();

    public static void Start(GameServer server, string dataPath)
    {
        Host.server = server;
        PlayerProfile.server = server.Url;
        // The folder is created before it becomes persistentDataPath, so scripts writing there
        // find it in place.
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        PlayGamesPlatform.SetDeviceAccount("g-1001", "Play Games Player");
        FB.SetDeviceAccount("fb-2002", "Facebook Player");
        // Prices for the five coin products, from coins10 to coins1000.
        UnityPurchasing.Prices["coins10"] = "$1.00";
        UnityPurchasing.Prices["coins50"] = "$5.00";
        UnityPurchasing.Prices["coins100"] = "$10.00";
        UnityPurchasing.Prices["coins500"] = "$20.00";
        UnityPurchasing.Prices["coins1000"] = "$50.00";
        Engine.BuildList = BuildList;
        Engine.SceneBuilder = Build;
        // Opening comes last, with the scene builder hooked in and the server, folder, accounts
        // and prices already set for the first scene's scripts.
        Engine.Open(BuildList[0]);
    }

    private static void Build(string scene)
    {
        Console.WriteLine("[scene] " + scene);
        // Both registries hold objects of the scene being left, so they are emptied before the new
        // builder fills them.
        buttons.Clear();
        inputs.Clear();
        if (scenes.TryGetValue(scene, out Action build))
        {
            build();
        }
        else
        {
            Console.WriteLine("[scene] the host does not build " + scene + " yet: it opens empty");
        }
    }

    /// <summary>Runs one typed command, then one frame; false once the application quits.</summary>
    public static bool Command(string line)
    {
        // Empty entries are dropped, so extra spaces between words do not matter.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // An empty line does nothing and runs no frame.
            return true;
        }
        // Joins the words from an index on: for "type PlayerName0 Ann Lee", rest(2) is "Ann Lee".
        string rest(int from) => string.Join(" ", words.Skip(from));
        switch (words[0])
        {
            case "tap" when words.Length > 1:
                // The word guards send a short command, such as tap alone, on to the help text;
                // tap takes the rest of the line as the name, so names with spaces work, and calls
                // OnMouseDown on each component.
                Each(Find(rest(1)), c => Engine.Invoke(c, "OnMouseDown"));
                break;
            case "press" when words.Length > 2:
                // press takes a one-word object, then the handler, then at most one argument made
                // of all the words after it.
                Press(Find(words[1]), words[2], words.Length > 3 ? new object[] { rest(3) } : new object[0]);
                break;
            case "type" when words.Length > 1:
                GameObject field = Find(words[1]);
                // A missing object was already reported by Find and Each then does nothing; an
                // existing object not made by MakeInput is refused.
                if (field != null && !inputs.Contains(field))
                {
                    Console.WriteLine("[host] " + words[1] + " is no input field");
                    break;
                }
                Each(field, c => { if (c is Text t) t.text = rest(2); });
                break;
            case "toggle" when words.Length > 2:
                // Any word but on turns the toggle off.
                Each(Find(words[1]), c => { if (c is Toggle t) t.isOn = words[2] == "on"; });
                break;
            case "wait" when words.Length > 1:
                // Invariant culture makes 1.5 parse the same in every locale.
                if (float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
                {
                    Engine.Run(seconds);
                }
                else
                {
                    Console.WriteLine("[host] wait takes seconds, such as wait 1.5");
                }
                break;
            case "show" when words.Length == 1:
                Console.Write(Show());
                break;
            // With an object, only its subtree prints, and nothing when it is missing or inactive.
            case "show":
                GameObject shown = Find(rest(1));
                Console.Write(shown == null ? string.Empty : Show(shown));
                break;
            case "join":
                Join();
                break;
            case "scene":
                Console.WriteLine(SceneManager.GetActiveScene().name);
                break;
            case "quit":
                Application.Quit();
                // quit returns before the frame, which ends the loop reading commands.
                return false;
            default:
                Console.WriteLine("[host] commands: tap OBJECT, press OBJECT METHOD [ARG], type OBJECT TEXT, toggle OBJECT on|off, wait SECONDS, join, show [OBJECT], scene, quit");
                break;
        }
        // Every command but quit and an empty line, unknown ones included, is followed by exactly
        // one frame.
        Engine.Frame();
        // A script's Application.Quit ends the program as quit does.
        return !Application.QuitCalled;
    }

    // A press on one of the scene's buttons: the handler that it calls, with the typed value.
    private static void Press(GameObject target, string handler, object[] args)
    {
        if (target == null)
        {
            return;
        }
        // Only handlers registered for this very object through Buttons can be pressed.
        if (!buttons.TryGetValue(target, out string[] handlers) || !handlers.Contains(handler))
        {
            Console.WriteLine("[host] no button of " + target.name + " calls " + handler);
            return;
        }
        try
        {
            // Any stops at the first component whose Invoke reports success; when none does, the
            // message assumes the number of arguments did not fit.
            if (!target.GetComponents<Component>().Any(c => Engine.Invoke(c, handler, args)))
            {
                Console.WriteLine("[host] " + handler + (args.Length == 0 ? " needs a value" : " takes no value"));
            }
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
        {
            // These come from converting the typed text to the handler's parameter, such as abc
            // for a number.
            Console.WriteLine("[host] " + handler + " does not take " + args[0]);
        }
    }

    private static GameObject Find(string name)
    {
        // Unity's Find sees only active objects.
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            Console.WriteLine("[host] no active object " + name);
        }
        return found;
    }

    private static void Each(GameObject go, Action<Component> action)
    {
        // A null object, already reported by Find, does nothing; ToList copies the components
        // before any action runs.
        go?.GetComponents<Component>().ToList().ForEach(action);
    }

    /// <summary>What the screen shows: the active objects, their texts and sprites.</summary>
    public static string Show(GameObject root = null)
    {
        StringBuilder text = new StringBuilder();
        void Line(GameObject go, int depth)
        {
            // An inactive object hides itself and its whole subtree, even when it is the root
            // passed in.
            if (!go.activeSelf)
            {
                return;
            }
            // Two spaces per level: Dice0 under DiceParent0 under Player0 prints as four spaces,
            // then Dice0 [dice1].
            text.Append(new string(' ', depth * 2)).Append(go.name);
            if (go.transform.localScale == Vector3.zero)
            {
                text.Append(" (scaled to nothing)");
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    // Empty texts and missing sprites add nothing; newlines print as \n, keeping
                    // one line per object.
                    case Text t when t.text != string.Empty:
                        text.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"');
                        break;
                    case SpriteRenderer r when r.sprite != null:
                        text.Append(" [").Append(r.sprite.name).Append(']');
                        break;
                    case Image i when i.sprite != null:
                        text.Append(" [").Append(i.sprite.name).Append(']');
                        break;
                    // PieceHandlerOnline derives from PieceHandler, so online pieces print their
                    // position too.
                    case PieceHandler piece:
                        text.Append(" at ").Append(piece.pos).Append(piece.isActive ? " (can move " + string.Join(" or ", piece.moves) + ")" : string.Empty);
                        break;
                }
            }
            text.AppendLine();
            // Children are found by scanning every object for this parent, so they print in
            // Engine.Objects order.
            foreach (GameObject child in Engine.Objects.Where(o => o.transform.parent == go.transform))
            {
                Line(child, depth + 1);
            }
        }
        // Without a root, each active object with no parent starts its own tree.
        foreach (GameObject go in root != null ? new[] { root } : Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray())
        {
            Line(go, 0);
        }
        return text.ToString();
    }

    // Scene building helpers: an object, optionally under a parent, with its components.
    public static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    public static Text MakeText(string name, GameObject parent = null, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A text that the user types into.</summary>
    public static Text MakeInput(string name, GameObject parent = null, string text = "")
    {
        Text input = MakeText(name, parent, text);
        inputs.Add(input.gameObject);
        return input;
    }

    /// <summary>The handlers of the script that the scene's buttons call.</summary>
    public static T Buttons<T>(T script, params string[] handlers) where T : Component
    {
        // A second call for the same object replaces its list; the script is returned for
        // chaining.
        buttons[script.gameObject] = handlers;
        return script;
    }

    public static AudioSource MakeAudio(string name, GameObject parent)
    {
        AudioSource source = Make(name, parent).AddComponent<AudioSource>();
        source.clip = new AudioClip { name = name + "Clip" };
        return source;
    }

    private static void Sound()
    {
        // Each scene builder calls this, so every scene gets its own SoundManager with its three
        // sources under it.
        GameObject go = Make("SoundManager");
        SoundManager sound = go.AddComponent<SoundManager>();
        sound.buttonAudio = MakeAudio("ButtonAudio", go);
        sound.diceAudio = MakeAudio("DiceAudio", go);
        sound.dismissalAudio = MakeAudio("DismissalAudio", go);
    }
}
