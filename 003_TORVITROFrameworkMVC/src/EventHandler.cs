namespace TORVITRO.Framework.MVC
{
    /// <summary>
    /// A delegate utilize for mvc events with return value
    /// </summary>
    /// <typeparam name="TReturn">The event return type</typeparam>
    /// <typeparam name="TEvent">A type of event with <typeparamref name="TReturn"/> included in the MVCEvent</typeparam>
    public delegate TReturn EventHandler<in TEvent, out TReturn>(TEvent e) where TEvent : MVCEvent<TReturn>;
    
    /// <summary>
    /// Handler for events with no return value. Each event type has at most one.
    /// </summary>
    public delegate void EventHandler<in TEvent>(TEvent e) where TEvent : MVCEvent;
}
