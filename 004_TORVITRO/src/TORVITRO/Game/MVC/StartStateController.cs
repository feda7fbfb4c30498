/*
 * Controller for the start state. Every lifecycle hook is empty, and it only creates a new
 * StartState when the framework asks for one.
 */
using TORVITRO.Framework.MVC;
using TORVITRO.Game.MVC.States.Proto.Events;

namespace TORVITRO.Game.MVC
{
    public class StartStateController : StateController<StartState, StartViewController>
    {
        protected override void OnInit()
        {
        }

        protected override void OnIn()
        {
        }

        protected override void OnViewIn()
        {
        }

        protected override void OnOut()
        {
        }

        protected override StartState OnCreateState()
        {
            return new StartState();
        }
    }
}
