/*
 * Builds the objects of the two offline game scenes and the two online ones, and adds online
 * players as their clients join. OfflineGame and OnlineGame give each player four pieces from
 * Pieces, whose paths come from PathFor and Around, and a pair of dice made by DiceSet and wired
 * by OfflineDice or OnlineDice; Colours, the game controller and WaitingIndicator follow.
 * OnlineGame activates and spawns only the first player and queues the others in waiting, which
 * Join empties one player per call in seat order. The colour table and the six dice face sprites
 * are shared by every piece and die built here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Seat colours by index: a seat number picks the colour's piece names, its tag (lower case
    /// plus "piece", such as "redpiece") and its sprite name, and PathFor puts its start square at
    /// index times 13.
    /// </summary>
    private static readonly string[] colours = { "Blue", "Red", "Green", "Yellow" };
    /// <summary>
    /// Face sprites dice1 to dice6, so index 0 holds face 1; this one array goes to every dice
    /// controller and option controller built here.
    /// </summary>
    private static readonly Sprite[] diceSides = Enumerable.Range(1, 6).Select(i => new Sprite { name = "dice" + i }).ToArray();
    /// <summary>
    /// Online players kept inactive until a client joins, oldest first.
    /// </summary>
    private static readonly List<GameObject> waiting = new List<GameObject>();

    // A ring of 52 squares round the middle; each colour starts 13 squares after the one before.
    private static Vector3 Around(float radius, float square)
    {
        // Square 0 sits at (0, -radius) and each square adds 2π/52; square 13 gives angle 0, so
        // Around(6, 13) is (6, 0). Fractional and negative squares work too, which the yard spots
        // and the home column use.
        double angle = -Math.PI / 2 + square * 2 * Math.PI / 52;
        return new Vector3((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)), 0);
    }

    /// <summary>
    /// The 58 places a piece passes: 0 is its yard spot, 1 to 51 the ring, 52 to 56 the home column
    /// and 57 the centre. Ring cell i is square (start + i - 1) mod 52, so the last ring cell, 51,
    /// is square start - 2, the same square the home column leaves from.
    /// </summary>
    private static Vector3[] PathFor(int colour, int piece)
    {
        int start = colour * 13;
        Vector3[] path = new Vector3[58];
        // Pieces 0 to 3 get squares start - 1.5, - 0.5, + 0.5 and + 1.5 on the outer radius 8.5,
        // so the four yard spots straddle the colour's start one square apart.
        path[0] = Around(8.5f, start - 1.5f + piece);
        for (int i = 1; i <= 51; i++)
        {
            // Yellow starts at 39: i = 1 is square 39, i = 14 wraps to square 0 and i = 51 is
            // square 37.
            path[i] = Around(6, (start + i - 1) % 52);
        }
        for (int i = 52; i <= 56; i++)
        {
            // Radius 57 - i runs 5, 4, 3, 2, 1, walking the five home cells inward along square
            // start - 2 toward the centre at index 57.
            path[i] = Around(57 - i, start - 2);
        }
        path[57] = Vector3.zero;
        return path;
    }

    private static SpriteRenderer MakeSprite(string name, GameObject parent, string sprite = null)
    {
        SpriteRenderer renderer = Make(name, parent).AddComponent<SpriteRenderer>();
        renderer.sprite = sprite == null ? null : new Sprite { name = sprite };
        return renderer;
    }

    // Four pieces of a colour, each with its options; T is PieceHandler or PieceHandlerOnline.
    private static GameObject[] Pieces<T>(GameObject player, int colour) where T : PieceHandler
    {
        // Every piece of the seat carries this tag; seat 2 gives "greenpiece".
        string tag = colours[colour].ToLower() + "piece";
        // DiceOptionController takes blue, green, red, yellow at 0 to 3.
        Material[] materials = new[] { "Blue", "Green", "Red", "Yellow" }.Select(c => new Material { name = c }).ToArray();
        return Enumerable.Range(0, 4).Select(p =>
        {
            // Pieces are named by colour and a 1-based number, Blue1 to Blue4, and show the
            // lower-case colour sprite.
            GameObject piece = MakeSprite(colours[colour] + (p + 1), player, colours[colour].ToLower()).gameObject;
            piece.tag = tag;
            piece.AddComponent<PolygonCollider2D>();
            // Piece p takes yard spot p of its colour, so no two pieces of a colour start on one
            // spot.
            piece.AddComponent<T>().path = PathFor(colour, p);
            // The options are made before their controller, so that they start while attached to it.
            SpriteRenderer[] options = Enumerable.Range(0, 6).Select(o => MakeSprite(piece.name + "Option" + o, null)).ToArray();
            GameObject controller = MakeSprite(piece.name + "Options", piece).gameObject;
            controller.tag = "options";
            // Zero scale hides the controller together with its six options; Show marks it scaled
            // to nothing.
            controller.transform.localScale = Vector3.zero;
            DiceOptionController choice = controller.AddComponent<DiceOptionController>();
            choice.options = options;
            choice.faces = diceSides;
            choice.colorMaterials = materials;
            // two and three are offsets one unit apart; four holds six spots on the row y = 1, x
            // running -2.5, -1.5 up to 2.5.
            choice.two = new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0) };
            choice.three = new[] { new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 0, 0) };
            choice.four = Enumerable.Range(0, 6).Select(i => new Vector3(i - 2.5f, 1, 0)).ToArray();
            for (int o = 0; o < 6; o++)
            {
                options[o].transform.SetParent(controller.transform);
                // The click index of each option is its place in options, 0 to 5.
                options[o].gameObject.AddComponent<OptionClickManager>().index = o;
            }
            return piece;
        }).ToArray();
    }

    /// <summary>
    /// The objects one player's dice need, made once by DiceSet and then wired into either dice
    /// controller type.
    /// </summary>
    private sealed class DiceParts
    {
        public GameObject die, second, parent, parent1, dice3D, dice3d1, indicator;
        public GameObject[] turns;
    }

    // A player's dice: both dice with their parents, the 3D dice, the indicator and the row of rolls.
    // The second die carries a dice script too, as the 3D die reports back to it.
    private static DiceParts DiceSet(GameObject player, int n)
    {
        DiceParts d = new DiceParts();
        // Six slots, Turn{n}_0 to Turn{n}_5, that the controllers receive as previousTurns.
        d.turns = Enumerable.Range(0, 6).Select(i => MakeSprite("Turn" + n + "_" + i, player).gameObject).ToArray();
        d.indicator = Make("Indicator" + n, player);
        d.indicator.AddComponent<Animator>();
        d.parent = MakeSprite("DiceParent" + n, player).gameObject;
        // Each die sits under its own parent and starts on the dice1 face, so Show prints player
        // 0's first die as Dice0 [dice1].
        d.die = MakeSprite("Dice" + n, d.parent, "dice1").gameObject;
        d.parent1 = MakeSprite("DiceParent" + n + "b", player).gameObject;
        d.second = MakeSprite("Dice" + n + "b", d.parent1, "dice1").gameObject;
        d.dice3D = Make("Dice3D" + n, player);
        d.dice3D.AddComponent<Dice3DController>();
        d.dice3d1 = Make("Dice3D" + n + "b", player);
        d.dice3d1.AddComponent<Dice3DController>();
        return d;
    }

    private static DiceController OfflineDice(GameObject player, int n, GameObject testPanel)
    {
        DiceParts d = DiceSet(player, n);
        // Both dice get a controller with identical wiring; only the first die's object gets
        // buttons, as Buttons keys its handlers by object.
        foreach (GameObject die in new[] { d.second, d.die })
        {
            DiceController c = die.AddComponent<DiceController>();
            c.diceSides = diceSides;
            c.SecondDice = d.second;
            c.diceParent = d.parent;
            c.diceParent1 = d.parent1;
            c.dice3D = d.dice3D;
            c.dice3d1 = d.dice3d1;
            c.indicator = d.indicator;
            c.previousTurns = d.turns;
            // Child 0 and child 1 are TestDice and TestDice1 in the order TestPanel made them, so
            // that order must stay.
            c.testDice = testPanel.transform.GetChild(0).GetComponent<Text>();
            c.testDice1 = testPanel.transform.GetChild(1).GetComponent<Text>();
        }
        // The first die's controller is what PlayerController keeps as its dice.
        return Buttons(d.die.GetComponent<DiceController>(), "add", "subtract", "forOfflinePlayer1");
    }

    private static GameObject OnlineDice(GameObject player, int n)
    {
        DiceParts d = DiceSet(player, n);
        foreach (GameObject die in new[] { d.second, d.die })
        {
            DiceControllerOnline c = die.AddComponent<DiceControllerOnline>();
            c.diceSides = diceSides;
            c.secondDice = d.second;
            c.diceParent = d.parent;
            c.diceParent1 = d.parent1;
            c.dice3D = d.dice3D;
            c.dice3d1 = d.dice3d1;
            c.indicator = d.indicator;
            c.previousTurns = d.turns;
        }
        // Online dice get no test texts; the panel reaches the player through
        // PlayerControllerOnline.testPanel, and the die's object itself becomes the dice button.
        Buttons(d.die.GetComponent<DiceControllerOnline>(), "add", "subtract");
        return d.die;
    }

    // The test panel the dice read while the welcome menu's test flag is on.
    private static GameObject TestPanel()
    {
        GameObject panel = Make("TestPanel");
        // Both inputs start at 6, and their order under the panel is what OfflineDice reads with
        // GetChild(0) and GetChild(1).
        MakeInput("TestDice", panel, "6");
        MakeInput("TestDice1", panel, "6");
        return panel;
    }

    private static Text[] Texts(string name, int count, GameObject parent = null)
    {
        // Named name0 to name{count - 1}; a count of 0 gives an empty array.
        return Enumerable.Range(0, count).Select(i => MakeText(name + i, parent)).ToArray();
    }

    // Piece sprites by animal picks, and the voice button.
    private static void Colours(GameObject[][] pieces)
    {
        RandomColorsPieces colours = Buttons(Make("RandomColorsPieces").AddComponent<RandomColorsPieces>(), "changingSpriteButton");
        // Set returns null past the last seat, so two seats fill P1Pieces and P2Pieces and leave
        // P3Pieces and P4Pieces null.
        colours.fourPlayers = pieces.Length == 4;
        SpriteRenderer[] Set(int i) => i < pieces.Length ? pieces[i].Select(p => p.GetComponent<SpriteRenderer>()).ToArray() : null;
        colours.P1Pieces = Set(0);
        colours.P2Pieces = Set(1);
        colours.P3Pieces = Set(2);
        colours.P4Pieces = Set(3);
        // The animal sprites sit under an inactive object, so Show lists none of them; each animal
        // gives four sprites, such as dragon0 to dragon3.
        GameObject animals = Make("Animals", null, false);
        SpriteRenderer[] Animal(string name) => Enumerable.Range(0, 4).Select(i => MakeSprite(name + i, animals, name.ToLower() + i)).ToArray();
        colours.DragonA = Animal("Dragon");
        colours.WolfA = Animal("Wolf");
        colours.HourseA = Animal("Horse");
        colours.TigerA = Animal("Tiger");
        colours.VoiceBtn = Make("VoiceButton");
        colours.VoiceBtn.AddComponent<Image>();
        colours.player1 = Make("Player1Voice").AddComponent<Image>();
        colours.changing1 = new Sprite { name = "voiceOn" };
        colours.changing2 = new Sprite { name = "voiceOff" };
    }

    // Made after the game controller, so that it starts once a dice waits.
    private static void WaitingIndicator()
    {
        IndicatorController indicator = Make("WaitingIndicator").AddComponent<IndicatorController>();
        indicator.change = new Vector3(1.2f, 1.2f, 1);
        indicator.change1 = Vector3.one;
    }

    // GamePlay 1 (players on one device) and GamePlay 2 (against the computer).
    private static void OfflineGame(bool computer)
    {
        Sound();
        // Against the computer there are two players; otherwise the stored playerCount, with 2
        // when it is unset and at least 2 when it is lower.
        int count = computer ? 2 : Math.Max(2, PlayerPrefs.GetInt("playerCount", 2));
        // With two players, players 0 and 1 take Blue and Green, seats 0 and 2, whose start
        // squares lie 26 apart on opposite sides; players 2 and 3 take Red and Yellow.
        int[] seats = count == 2 ? new[] { 0, 2, 1, 3 } : new[] { 0, 1, 2, 3 };
        GameObject testPanel = TestPanel();
        GameObject[] players = new GameObject[4];
        GameObject[][] pieces = new GameObject[4][];
        // All four players get pieces and dice whatever the count; only the first count of them
        // reach Colours.
        for (int i = 0; i < 4; i++)
        {
            players[i] = Make("Player" + i);
            PlayerController player = players[i].AddComponent<PlayerController>();
            player.pieces = pieces[i] = Pieces<PieceHandler>(players[i], seats[i]);
            player.dice = OfflineDice(players[i], i, testPanel);
        }
        Colours(pieces.Take(count).ToArray());
        GameObject profile = Make("ProfileInfo", null, false);
        if (computer)
        {
            Make("AllPiecesPositions").AddComponent<AllPiecesPositions>();
            // Two avatars with pIDs 0 and 1, one per player of a game against the computer.
            for (int i = 0; i < 2; i++)
            {
                GameObject avatar = MakeSprite("Avatar" + i, null, "avatar" + i).gameObject;
                avatar.AddComponent<ScriptToShowProfileDetails>().pID = i;
            }
        }
        GameContoller game = Make("GameController").AddComponent<GameContoller>();
        game.players = players;
        game.vitrualPlayer = computer;
        game.names = Texts("Name", 4);
        game.winnerText = MakeText("Winner");
        game.testPanel = testPanel;
        game.profileInfo = profile;
        game.profileName = MakeText("ProfileName", profile);
        game.profileLevel = MakeText("ProfileLevel", profile);
        game.profileWon = MakeText("ProfileWon", profile);
        WaitingIndicator();
    }
}

public static partial class Host
{
    // Modified1On1 and Modified4Player: the device's player is spawned when the scene opens, each
    // other one when its client joins.
    private static void OnlineGame(int count)
    {
        Sound();
        // Emptied first, so that players left from an earlier online scene can never be joined.
        waiting.Clear();
        Make("NetworkManager").AddComponent<NetworkManager>();
        GameObject testPanel = TestPanel();
        GameObject profile = Make("ProfileInfo", null, false);
        GameContollerOnline game = Make("GameController").AddComponent<GameContollerOnline>();
        game.board = Make("Board");
        game.testPanel = testPanel;
        game.winnerText = MakeText("Winner");
        game.chatTexts = Texts("Chat", count);
        game.voiceOn = Make("VoiceOn");
        game.voiceOff = Make("VoiceOff", null, false);
        game.profileInfo = profile;
        game.profileName = MakeText("ProfileName", profile);
        game.profileLevel = MakeText("ProfileLevel", profile);
        game.profileWon = MakeText("ProfileWon", profile);
        Make("Processing");
        // Each choice is made under an inactive AvatarChoices object of its own, so the sprites
        // avatar0 to avatar3 reach OnlinChangingSprites and the matchmaking theme while Show lists
        // none of them.
        SpriteRenderer[] avatars = Enumerable.Range(0, 4).Select(i => MakeSprite("AvatarChoice" + i, Make("AvatarChoices", null, false), "avatar" + i)).ToArray();

        int[] seats = count == 2 ? new[] { 0, 2 } : new[] { 0, 1, 2, 3 };
        GameObject[][] pieces = new GameObject[count][];
        for (int i = 0; i < count; i++)
        {
            GameObject player = Make("Player" + i);
            // The player shares its seat's tag with its pieces, such as "greenpiece" for player 1
            // of a two-player game.
            player.tag = colours[seats[i]].ToLower() + "piece";
            player.AddComponent<AudioSource>().clip = new AudioClip { name = "voice" };
            PlayerControllerOnline controller = player.AddComponent<PlayerControllerOnline>();
            controller.pieces = pieces[i] = Pieces<PieceHandlerOnline>(player, seats[i]);
            controller.diceButton = OnlineDice(player, i);
            controller.testPanel = testPanel;
            GameObject avatar = MakeSprite("Avatar" + i, player).gameObject;
            OnlinChangingSprites sprites = avatar.AddComponent<OnlinChangingSprites>();
            sprites.PI1 = avatar.GetComponent<SpriteRenderer>();
            sprites.OthersSprite = avatars;
            avatar.AddComponent<ScriptToShowProfileDetails>().pID = i;
            controller.profilePic = avatar;
            // Player 0, this device's player, stays active; the others wait inactive in seat order
            // for Join.
            if (i > 0)
            {
                player.SetActive(false);
                waiting.Add(player);
            }
        }
        Colours(pieces);

        GameObject matchmaking = Make("Matchmaking");
        matchmaking.AddComponent<Animator>();
        matchmaking.AddComponent<AudioSource>();
        ConnectingThemeStop theme = matchmaking.AddComponent<ConnectingThemeStop>();
        theme.profilePic1 = Make("Player2Pic").AddComponent<Image>();
        theme.newRend = avatars;
        theme.scrolingSound = new AudioClip { name = "scrolling" };
        theme.doneSound = new AudioClip { name = "done" };
        Make("PhotonLobby").AddComponent<PhotonPlayerLobby>();
        WaitingIndicator();
        // GameObject.Find sees only active objects, and at this point player 0 is the only active
        // player.
        NetworkServer.Spawn(GameObject.Find("Player0"));
    }

    /// <summary>
    /// One more client connects and its player is spawned. That client is another device: while
    /// its player spawns, the profile id it sends is its own, a user of the backend stand-in.
    /// </summary>
    private static void Join()
    {
        // A join with nobody waiting, such as a second join in a two-player game, only prints a
        // note.
        if (waiting.Count == 0)
        {
            Console.WriteLine("[host] nobody is waiting to join here");
            return;
        }
        GameObject player = waiting[0];
        waiting.RemoveAt(0);
        // Player names are Player plus the seat, so Substring(6) leaves the seat: Player2 gives
        // rival-2 and the display name Rival 2, added once and reused on later joins.
        string rival = "rival-" + player.name.Substring(6);
        if (!server.Users.ContainsKey(rival))
        {
            server.AddUser(rival, "Rival " + player.name.Substring(6));
        }
        // The id is swapped before SetActive as well as Spawn, so anything the player's scripts
        // read while activating also sees the rival, and it is restored afterwards so the device's
        // own later requests carry its own id.
        string own = PlayerProfile.pProfile.id;
        PlayerProfile.pProfile.id = rival;
        player.SetActive(true);
        NetworkServer.Spawn(player);
        PlayerProfile.pProfile.id = own;
    }
}
