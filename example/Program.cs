using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads the garage and runs the commands typed on standard input,
/// one a line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Do(line);
        }
    }
}
