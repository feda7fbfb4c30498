/*
 * Boots the game. OnInit starts a PlayFab custom-ID login keyed by the device identifier, creating
 * an account when needed, and stores either the player id or the error code in userID.
 * RegisterSingletons loads the five asset databases from Resources paths. It registers the
 * resource utility both as itself and as IAssetProvider, and the GameMVC instance as MVCBase.
 */
using TORVITRO.Framework.Core.Configuration;
using TORVITRO.Framework.Core.Data;
using TORVITRO.Framework.Core.Diagnostics;
using TORVITRO.Framework.Core.Ground;
using TORVITRO.Framework.MVC;
using PlayFab;
using PlayFab.ClientModels;
using System.Threading.Tasks;
using Assets.Code.GG.Game.Runtime.Code.DataSets;
using UnityEngine;
using ILogger = TORVITRO.Framework.Core.Diagnostics.ILogger;

namespace TORVITRO.Game
{
    public class GamePlayground : Playground
    {

        private bool loginFinished = false;
        private string userID;

        public override Task OnInit()
        {
            // Fills in a title id only when the PlayFab settings have none configured.
            if (string.IsNullOrEmpty(PlayFabSettings.TitleId))
            {
                PlayFabSettings.TitleId = "YOUR_TITLE_ID";
            }


            var request = new LoginWithCustomIDRequest
            {
                CustomId = SystemInfo.deviceUniqueIdentifier,
                CreateAccount = true
            };
            // The login is asynchronous, so OnInit returns before either callback runs.
            PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);

            return null;
        }

        private void OnLoginSuccess(LoginResult result)
        {
            userID = result.PlayFabId;
        }

        private void OnLoginFailure(PlayFabError error)
        {
            // On failure userID holds the error code text, so it does not always contain a PlayFab
            // id.
            userID = error.Error.ToString();
        }
        
        
        
        
        public override void OnMainSceneLoaded()
        {
        }
        
        public override void SetProgress(string section)
        {
        }

        protected override IConfiguration RegisterConfig()
        {
            return new ConfigUtility();
        }

        protected override ILogger RegisterLogger()
        {
            return new DefaultLogger();
        }
        
        protected override void RegisterSingletons()
        {
            var resources = new ResourcesUtility(true);
            resources.LoadAssetDatabase<DataSets.StatDatabase>("Data/StatsDatabase");
            resources.LoadAssetDatabase<NameDatabase>("Data/NameDatabase");
            resources.LoadAssetDatabase<FeatureEntryDatabase>("Data/FeatureEntries");
            resources.LoadAssetDatabase<WeirdoDatabase>("Data/Weirdos");
            resources.LoadAssetDatabase<MessagesDatabase>("Data/Messages");
            RegisterSingleton<ResourcesUtility>(resources);
            RegisterSingleton<IAssetProvider>(resources);
            // Registering GameMVC under MVCBase is how the state machine with the three game
            // states is supplied.
            RegisterSingleton<MVCBase>(new GameMVC());
        }
    }
}
