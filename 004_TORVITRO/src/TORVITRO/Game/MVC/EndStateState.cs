/*
 * Carries the finished ProtoState into the end screen, so its kills and scores can be read there.
 */
using TORVITRO.Framework.MVC;
using TORVITRO.Game.MVC;

namespace TORVITRO.Game.MVC
{
    public class EndStateState : State<ProtoState>
    {
        public ProtoState gameState;

        public override void LoadState(ProtoState arg1)
        {
            gameState = arg1;
        }
    }
}
