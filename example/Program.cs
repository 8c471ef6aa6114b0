// Starts the game as the Unity player would, then reads one command a line from standard
// input and prints what it did; end of input or quit quits the game.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.Boot();
        for (int i = 0; i < 20 * 60 && !Host.Scenes().Contains("ui01_select_level"); i++) Engine.Step();
        Engine.Step();
        Console.WriteLine("scenes: " + Host.Scenes());
        Console.WriteLine(Host.Show("CanvasPlayerSetting"));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try { Console.WriteLine(Host.Run(line)); }
            catch (FormatException) { Console.WriteLine(Host.Run("help")); }
            catch (IndexOutOfRangeException) { Console.WriteLine(Host.Run("help")); }
        }
        Engine.Quit();
        Console.WriteLine("quit");
    }
}
