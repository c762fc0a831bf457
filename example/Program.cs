using System;
using System.IO;
using UnityEngine;

// Starts the game as Unity would: the backend stand-in on loopback, the first scene, then one
// typed command a line, each followed by a frame. The data folder goes when the run ends.
string dataPath = Path.Combine(Path.GetTempPath(), "ludo-example-" + Environment.ProcessId);
using (GameServer server = new GameServer())
{
    Console.WriteLine("[host] backend stand-in at " + server.Url);
    Host.Start(server, dataPath);
    Engine.Frame();
    string line;
    while ((line = Console.ReadLine()) != null && Host.Command(line))
    {
    }
}
Directory.Delete(dataPath, true);
