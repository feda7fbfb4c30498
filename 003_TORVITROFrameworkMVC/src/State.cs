namespace TORVITRO.Framework.MVC
{
    /// <summary>
    /// A state can contain whatever you want, it will be given to your controller
    /// </summary>
    public abstract class State : IState
    {
    }

    /// <summary>
    /// A state can contain whatever you want, it will be given to your controller
    /// </summary>
    public abstract class State<T1> : IState {
        /// <summary>
        /// Called by MVCBase.LoadState with the arguments just before the state is entered.
        /// </summary>
        public abstract void LoadState(T1 arg1);
    }

    /// <summary>
    /// A state can contain whatever you want, it will be given to your controller
    /// </summary>
    public abstract class State<T1, T2> : IState {
        public abstract void LoadState(T1 arg1, T2 arg2);
    }

    /// <summary>
    /// A state can contain whatever you want, it will be given to your controller
    /// </summary>
    public abstract class State<T1, T2, T3> : IState {
        public abstract void LoadState(T1 arg1, T2 arg2, T3 arg3);
    }
}
