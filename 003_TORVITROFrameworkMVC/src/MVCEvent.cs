namespace TORVITRO.Framework.MVC
{
    /// <summary>
    /// A base class representing an MVC Event
    /// </summary>
    public class MVCEvent
    {
    }

    /// <summary>
    /// A base class representing an MVC Event with a return value
    /// </summary>
    public class MVCEvent<TReturn> : MVCEvent
    {
    }
}
