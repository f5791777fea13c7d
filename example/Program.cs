// The console host: makes the menu scene, then takes one command a line from standard input, a
// button name (JoystickX, JoystickY, JoystickB, JoystickUp, JoystickDown) pressed for one frame
// or "wait N" to run N seconds, and prints the view after each. It ends at Application.Quit or at
// the end of the input.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Open(0);
Console.Write(Scenes.View());
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        Scenes.Wait(seconds);
    }
    else if (words.Length == 1)
    {
        Engine.Frame(words[0]);
    }
    else
    {
        Console.WriteLine("type a button name or wait N");
        continue;
    }
    Console.Write(Scenes.View());
}
