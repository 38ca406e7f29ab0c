// The host program: plays Unity's part for the game's scripts. It registers the scene "2_Game", loads it,
// runs the frames (60 a second) and reads the player's commands, one a line, from standard input.
// An optional first argument seeds Random.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && int.TryParse(args[0], out int seed)) UnityEngine.Random.seed = seed;
        GameScene.Register();
        Engine.Load("2_Game");
        Console.WriteLine("commands: wait S | touch X | release | key NAME | click METHOD | look | quit");

        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string arg = words.Length > 1 ? words[1] : "";
            bool number = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
            if (words[0] == "quit") break;
            else if (words[0] == "wait" && number) GameScene.Wait(value);
            else if (words[0] == "touch" && number) GameScene.Touch(value);
            else if (words[0] == "release") Input.Release();
            else if (words[0] == "look") GameScene.Look();
            else if (words[0] == "key" && Enum.TryParse(arg, out KeyCode key)) Input.Key(key);
            else if (words[0] == "click" && GameScene.Click(arg)) continue;
            else Console.WriteLine("? " + line.Trim() + "   (wait S | touch X | release | key NAME | click METHOD | look | quit)");
        }
    }
}
