/*
 * Registers the three game states, each with its state controller and view controller. StartState
 * is the first state loaded for any scene, because the scene id is not read.
 */
using TORVITRO.Framework.MVC;
using TORVITRO.Game.MVC;

namespace TORVITRO.Game
{
    public class GameMVC : MVCBase
    {
        protected override void InitializeStates()
        {
            RegisterState<ProtoState, ProtoStateController, ProtoViewController>();
            RegisterState<StartState, StartStateController, StartViewController>();
            RegisterState<EndStateState, EndStateStateController, EndStateViewController>();
        }

        protected override void LoadSceneFirstState(int sceneID)
        {
            LoadState<StartState>();
        }
    }
}
