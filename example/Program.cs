using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the host's part of a Unity player. Builds the first level, then reads one
/// command a line: wait SECONDS, click X Y, hold X Y SECONDS, key NAME, type TEXT, look.
/// Optional arguments: the screen's WIDTH HEIGHT.
/// </summary>
public static class Program
{
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Main(string[] args)
    {
        Engine.output = Console.WriteLine;
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        Levels.Register();
        Engine.Load("Flash");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                switch (words[0])
                {
                    case "wait": Engine.Run(Number(words[1])); break;
                    case "click": Engine.Click(Number(words[1]), Number(words[2])); break;
                    case "hold": Engine.Hold(Number(words[1]), Number(words[2]), Number(words[3])); break;
                    case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                    case "type": Engine.Type(line.Trim().Substring(4).Trim()); break;
                    case "look": Console.WriteLine(Engine.Look()); break;
                    default: Console.WriteLine("commands: wait SECONDS, click X Y, hold X Y SECONDS, key NAME, type TEXT, look"); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }
}
