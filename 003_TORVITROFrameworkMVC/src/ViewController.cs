/*
 * Views are scene MonoBehaviours bound to one state type through StateType. The generic class
 * receives the state from its controller's SetView and runs OnUpdate only while active. MVCBase
 * toggles the base class's In and Out during a state change.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace TORVITRO.Framework.MVC
{
    public abstract class ViewController<TState> : ViewController where TState : IState
    {
        public override Type StateType => typeof(TState);

        protected TState State
        {
            get;
            private set;
        }

        protected virtual void OnUpdate()
        {
        }

        internal void SetupState([NotNull] TState state)
        {
            State = state;
        }

        /// <summary>
        /// Unity calls this every frame, but OnUpdate runs only while the view's state is current.
        /// </summary>
        private void Update()
        {
            if (!Active)
            {
                return;
            }

            OnUpdate();
        }
    }

    public abstract class ViewController : MonoBehaviour
    {
        public abstract Type StateType { get; }

        internal void In()
        {
            Active = true;
            OnIn();
        }

        /// <summary>
        /// Unlike StateController, Active is cleared before OnOut runs.
        /// </summary>
        internal void Out()
        {
            Active = false;
            OnOut();
        }

        internal void Init()
        {
            OnInit();
        }

        protected abstract void OnInit();
        protected abstract void OnIn();
        protected abstract void OnOut();

        protected bool Active
        {
            get;
            private set;
        }
    }
}
