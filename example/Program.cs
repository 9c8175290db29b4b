// Plays the engine's part on the stand-in in stubs/UnityEngine: loads the map, runs frames at a
// fixed 1/60 s and turns each typed line into input, until the input ends or the game quits.
using System;
using UnityEngine;

Scenes.Register();
Host.Step();
Console.Write(Host.Screen());
Console.WriteLine(Typed.Help);
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    Typed.Run(line);
}
