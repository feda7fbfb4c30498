namespace TORVITRO.Framework.MVC
{
    /// <summary>
    /// Marks a state type, the key that binds a state to its controller, view and behaviours.
    /// </summary>
    public interface IState
    {
    }
}
