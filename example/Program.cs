/*
 * Loads the game assemblies and runs their BeforeSceneLoad initialisers, then builds the scene and
 * loads scene 0. After that it reads standard input line by line. Each accepted command either
 * clicks a button and runs a second of frames, or runs a given number of seconds of frames; the
 * screen is then printed again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Does the engine's part: loads the game, builds and loads its scene, clicks its buttons and
    /// runs its frames, reading commands from standard input.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The card animation's length, which a click waits for.
        /// </summary>
        public const float ClickSeconds = 1;

        public static GameScene Boot()
        {
            // Only files matching TORVITRO*.dll next to the executable are loaded.
            var assemblies = Directory.GetFiles(AppContext.BaseDirectory, "TORVITRO*.dll")
                .Select(file => Assembly.Load(AssemblyName.GetAssemblyName(file))).ToList();
            foreach (var method in assemblies.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                // Only parameterless static methods marked BeforeSceneLoad are invoked; other load
                // types are not called here.
                if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                {
                    method.Invoke(null, null);
                }
            }

            // The scene is built after the initialisers have run and before the load.
            var scene = new GameScene();
            SceneManager.LoadScene(0);
            return scene;
        }

        public static void Main()
        {
            var scene = Boot();
            Console.WriteLine(scene.Describe());
            string line;
            // Input ends at end of stream or at "quit", with spaces trimmed.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // A blank line has no words. "" then matches no button and falls through to the
                // help text.
                var button = scene.Button(words.FirstOrDefault() ?? "");
                // A button is clicked only while its screen is active; one second then runs 64
                // frames, which lets the card animation finish.
                if (button is { screen.activeSelf: true })
                {
                    button.Value.button.onClick.Invoke();
                    EngineLoop.Run(ClickSeconds);
                }
                else if (button != null)
                {
                    // Skips the printout, because nothing changed.
                    Console.WriteLine("That button is not on the screen.");
                    continue;
                }
                else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                {
                    EngineLoop.Run(seconds);
                }
                else
                {
                    Console.WriteLine("Commands: start, approve, deny, retry, wait N (seconds of frames), quit");
                    continue;
                }
                Console.WriteLine(scene.Describe());
            }
        }
    }
}
