using System;
using System.IO;
using UnityEngine;

// Starts the game as Unity would: the backend stand-in on loopback, the first scene, then one
// typed command a line, each followed by a frame.
using (GameServer server = new GameServer())
{
    Console.WriteLine("[host] backend stand-in at " + server.Url);
    Host.Start(server, Path.Combine(Path.GetTempPath(), "ludo-example-" + Environment.ProcessId));
    Engine.Frame();
    string line;
    while ((line = Console.ReadLine()) != null && Host.Command(line))
    {
    }
}
