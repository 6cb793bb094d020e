// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System;
using System.Globalization;
using System.Text;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: what Unity's player does for this game. Registers the scenes in build order, loads
/// scene 0, then reads typed commands from standard input until `quit` or the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.Out.WriteLine("scene: " + scene.buildIndex + " " + scene.name);
        try
        {
            SceneManager.LoadScene(0);
        }
        catch (Exception e)
        {
            Console.Out.WriteLine("error loading scene 0: " + e.GetType().Name + ": " + e.Message);
        }

        string line;
        while (!Commands.Quit && (line = Console.In.ReadLine()) != null)
        {
            Commands.Run(line, Console.Out);
        }
    }
}
