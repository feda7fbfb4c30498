/*
 * An MVC event that carries a single approved-or-denied flag.
 */
using TORVITRO.Framework.MVC;

namespace TORVITRO.Game.MVC.States.Proto.Events
{
    public class ApprovalEvent : MVCEvent
    {
        public bool approved;
    }
}
