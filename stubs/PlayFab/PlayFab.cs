// Stand-in for the sign-in service's client SDK. No sign-in service is reachable here, so every
// login answers through its error callback with ServiceUnavailable.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public enum PlayFabErrorCode
    {
        ServiceUnavailable
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
    }

    public static class PlayFabClientAPI
    {
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            errorCallback(new PlayFabError { Error = PlayFabErrorCode.ServiceUnavailable });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }
}
