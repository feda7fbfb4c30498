/*
 * Before the first scene loads, reads a JSON PlaygroundSetup from Resources, creates the runtime
 * Playground it names, and starts its initialization.
 */
using UnityEngine;

namespace TORVITRO.Framework.Core.Ground
{
  public class EnvironmentLoader
  {
    public const string RESOURCE_DICTIONARY = "Game/Settings/";
    public const string RESOURCE_PATH = "Game/Settings/GroundSettings";

    private static Playground gamePlayground;
    private static PlaygroundSetup setup;
    static bool runtimeLoaded;

    static PlaygroundSetup Setup
    {
      get
      {
        if (setup != null)
        {
          return setup;
        }

        // Throws NullReferenceException when no TextAsset exists at RESOURCE_PATH; once parsed,
        // the setup is cached for later calls.
        setup = JsonUtility.FromJson<PlaygroundSetup>(Resources.Load<TextAsset>(RESOURCE_PATH).text);

        return setup;
      }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void OnBeforeSceneLoadRuntimeMethod()
    {
      // Loads again when no playground is stored, even if a load was already attempted.
      if (!runtimeLoaded || gamePlayground == null)
      {
        runtimeLoaded = true;
        LoadEnvironment(PlaygroundSetup.EnvironmentType.RuntimeEnvironment);
      }
    }

    static void LoadEnvironment(PlaygroundSetup.EnvironmentType key)
    {
      gamePlayground = Setup.GetPlayground(key);
      // Initialize is async void, so this returns before configuration and singletons are ready.
      gamePlayground.Initialize();
    }
  }
}
