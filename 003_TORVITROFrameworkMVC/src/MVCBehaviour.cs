/*
 * MonoBehaviour base for scene objects that follow a state. It attaches to that state's engine in
 * Awake and detaches in OnDestroy. The engine supplies the state through SetupState and toggles it
 * with StateIn and StateOut. OnUpdate runs every frame only while the state is current.
 */
using UnityEngine;

namespace TORVITRO.Framework.MVC
{
    public abstract class MVCBehaviour<TState> : MonoBehaviour where TState : IState
    {
        protected TState State
        {
            get;
            private set;
        }

        private bool inState;

        private void Awake()
        {
            MVCBase.AddBehaviour(this);
        }

        private void OnDestroy()
        {
            MVCBase.RemoveBehaviour(this);
        }

        /// <summary>
        /// Unity calls this every frame, so it is gated on the flag set by StateIn and cleared by
        /// StateOut.
        /// </summary>
        private void Update()
        {
            if (!inState)
            {
                return;
            }

            OnUpdate();
        }

        public void SetupState(TState state)
        {
            State = state;
            OnInit();
        }

        public void StateIn()
        {
            inState = true;
            OnIn();
        }

        public void StateOut()
        {
            inState = false;
            OnOut();
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnIn()
        {
        }

        protected virtual void OnOut()
        {
        }

        protected virtual void OnInit()
        {
        }
    }
}
