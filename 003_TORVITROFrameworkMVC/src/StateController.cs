/*
 * Controllers hold a state's logic as plain objects outside Unity's component system. The generic
 * class receives its state from CreateState and SetupState in MVCBase.RegisterState, and its view
 * through SetView when a scene loads. Keyed coroutines run on the view's MonoBehaviour. The
 * non-generic base carries the in/out lifecycle that MVCBase calls during a state change.
 */
using System.Collections;
using System.Collections.Generic;
using TORVITRO.Framework.Core.Diagnostics;
using UnityEngine;
using Logger = TORVITRO.Framework.Core.Diagnostics.Logger;

namespace TORVITRO.Framework.MVC
{
    public abstract class StateController<TState, TView> : StateController where TView : ViewController<TState> where TState : IState
    {
        protected TView View { get; private set; }
        protected TState State { get; private set; }

        protected abstract TState OnCreateState();

        /// <summary>
        /// Maps each key to its inner coroutine while it runs, so a key can run only once at a
        /// time.
        /// </summary>
        private readonly Dictionary<string, Coroutine> runningCoroutines = new Dictionary<string, Coroutine>();

        internal TState CreateState()
        {
            return OnCreateState();
        }

        internal void SetupState(TState state)
        {
            State = state;
            OnInit();
        }

        /// <summary>
        /// A view of the wrong type is ignored with a warning and leaves View unchanged. The state
        /// is passed to the view before Init, so the view's OnInit can read it.
        /// </summary>
        internal override void SetView(ViewController controller)
        {
            if (!(controller is TView viewController))
            {
                Logger.Warning($"View controller is not of type {typeof(TView)}");
                return;
            }

            viewController.SetupState(State);

            View = viewController;
            viewController.Init();
        }

        /// <summary>
        /// Coroutines run on the bound View, which must be set first. Unity runs the wrapper up to
        /// its first yield at once, so the key is recorded before this returns.
        /// </summary>
        protected void StartCoroutine(string key, IEnumerator coroutine)
        {
            if (runningCoroutines.ContainsKey(key))
            {
                Logger.Error($"Coroutine with a key \"{key}\" is already running!");
                return;
            }

            View.StartCoroutine(RunCoroutine(key, coroutine));
        }

        protected void StopCoroutine(string key)
        {
            if (runningCoroutines.TryGetValue(key, out var coroutine))
            {
                // The wrapper waits on the stopped coroutine and never resumes, so the key is
                // removed here.
                View.StopCoroutine(coroutine);
                runningCoroutines.Remove(key);
                return;
            }
            Logger.Warning($"Coroutine \"{key}\" does not exist!");
        }

        /// <summary>
        /// The wrapper waits for the inner coroutine and then removes its key. The ContainsKey
        /// check covers a key that StopCoroutine has already removed.
        /// </summary>
        private IEnumerator RunCoroutine(string key, IEnumerator coroutine)
        {
            var coroutineObject = View.StartCoroutine(coroutine);
            runningCoroutines.Add(key, coroutineObject);
            yield return coroutineObject;
            if (!runningCoroutines.ContainsKey(key))
            {
                yield break;
            }
            runningCoroutines.Remove(key);
        }
    }

    /// <summary>
    /// Non-generic base so MVCBase can hold controllers of any state and view type.
    /// </summary>
    public abstract class StateController
    {
        protected bool Active
        {
            get;
            private set;
        }
        internal abstract void SetView(ViewController controller);

        public virtual void Update()
        {
        }

        protected abstract void OnInit();
        protected abstract void OnIn();
        protected abstract void OnViewIn();
        protected abstract void OnOut();

        /// <summary>
        /// Active is true during OnIn. Out runs OnOut before clearing it, so OnOut still sees
        /// Active as true.
        /// </summary>
        internal void In()
        {
            Active = true;
            OnIn();
        }

        internal void Out()
        {
            OnOut();
            Active = false;
        }

        internal void ViewIn()
        {
            OnViewIn();
        }
    }
}
