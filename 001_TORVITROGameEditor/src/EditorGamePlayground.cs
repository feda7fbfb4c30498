/*
 * Supplies a Playground for editor and test runs with a DefaultLogger, a ConfigUtility
 * configuration and one ResourcesUtility singleton preloaded with the stat and feature-entry
 * databases. The init, scene-loaded and progress hooks do no work here.
 */
using System.Threading.Tasks;
using Assets.Code.GG.Game.Runtime.Code.DataSets;
using TORVITRO.Framework.Core.Configuration;
using TORVITRO.Framework.Core.Data;
using TORVITRO.Framework.Core.Diagnostics;
using TORVITRO.Framework.Core.Ground;
using TORVITRO.Game;
using TORVITRO.Game.DataSets;

namespace TORVITRO.Game.Editor
{
    /// <summary>
    /// Playground implementation for editor/test environments.
    /// </summary>
    public class EditorGamePlayground : Playground
    {
        public override Task OnInit()
        {
            return null;
        }

        public override void OnMainSceneLoaded()
        {
        }

        public override void SetProgress(string section)
        {
        }

        protected override ILogger RegisterLogger()
        {
            return new DefaultLogger();
        }

        protected override IConfiguration RegisterConfig()
        {
            return new ConfigUtility();
        }

        protected override void RegisterSingletons()
        {
            // Register a ResourcesUtility that does not clone its databases.
            ResourcesUtility util = new(false);
            // Both databases load before registration, so the singleton already holds them by the
            // time it is registered.
            util.LoadAssetDatabase<StatDatabase>("Data/StatsDatabase");
            util.LoadAssetDatabase<FeatureEntryDatabase>("Data/FeatureEntries");
            // The instance registered is the same one that loaded the databases.
            RegisterSingleton(util);
        }
    }
}
