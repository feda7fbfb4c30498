/*
 * Empty state for the start screen, loaded first by GameMVC and again on retry.
 */
using TORVITRO.Framework.MVC;

namespace TORVITRO.Game.MVC
{
    public class StartState : State
    {
    }
}
