/*
 * Contract for an engine that is told when its state becomes current or stops being current.
 */
namespace TORVITRO.Framework.MVC
{
    public interface IMVCBehaviourEngine
    {
        void StateIn();
        void StateOut();
    }
}
