// Starts the game as the Unity player would, with the profile saved in Host.PrefsFile, then
// reads one command a line from standard input and prints what it did; end of input or quit
// quits the game and saves the profile.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.Boot(Host.LoadPrefs);
        Console.WriteLine("scenes: " + Host.Scenes());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try { Console.WriteLine(Host.Run(line)); }
            catch (FormatException) { Console.WriteLine(Host.Run("help")); }
            catch (IndexOutOfRangeException) { Console.WriteLine(Host.Run("help")); }
        }
        Engine.Quit();
        Host.SavePrefs();
        Console.WriteLine("quit");
    }
}
