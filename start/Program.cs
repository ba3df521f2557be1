// The program's start: loads level 0 of the game on the Unity stand-in, runs one frame, then plays
// one typed command a line from standard input until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Levels.Launch();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            string answer = Commands.Run(line);
            if (answer.Length > 0) Console.WriteLine(answer.TrimEnd('\n'));
        }
    }
}
