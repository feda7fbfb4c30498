/*
 * Controller for the end state. All its lifecycle hooks are empty, and it only creates a fresh
 * EndStateState, leaving the end screen to EndStateViewController.
 */
using TORVITRO.Framework.MVC;
using TORVITRO.Game.MVC.States.Proto.Events;

namespace TORVITRO.Game.MVC
{
    public class EndStateStateController : StateController<EndStateState, EndStateViewController>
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

        protected override EndStateState OnCreateState()
        {
            return new EndStateState();
        }
    }
}
