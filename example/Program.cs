// The example: Unity's part and no more. It builds the scenes in code, loads Menu, and turns each
// typed command into the input that Unity would deliver, then runs a frame (see README.md).
using System;
using UnityEngine;

Commands.Start();
// As in Unity, the first frame the player sees has already run.
Engine.Frame();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
