/*
 * Fans out the state object and in/out notifications to every behaviour registered for one state
 * type. The engine remembers the state and whether it is current, so behaviours added later are
 * brought up to date.
 */
using System.Collections.Generic;

namespace TORVITRO.Framework.MVC
{
    public class MVCBehaviourEngine<TState> : IMVCBehaviourEngine where TState : IState
    {
        private readonly List<MVCBehaviour<TState>> behaviours = new List<MVCBehaviour<TState>>();

        private TState state;
        private bool stateIn;

        public void SetupState(TState state)
        {
            this.state = state;
            foreach (var behaviour in behaviours)
            {
                behaviour.SetupState(state);
            }
        }

        public void StateIn()
        {
            stateIn = true;
            foreach (var behaviour in behaviours)
            {
                behaviour.StateIn();
            }
        }

        public void StateOut()
        {
            stateIn = false;
            foreach (var behaviour in behaviours)
            {
                behaviour.StateOut();
            }
        }

        /// <summary>
        /// A late behaviour is caught up. If a state was already set up it gets OnInit, and if the
        /// state is current it also gets OnIn. For example, an object spawned during the state
        /// receives both at once.
        /// </summary>
        public void Add(MVCBehaviour<TState> behaviour)
        {
            behaviours.Add(behaviour);
            // Before SetupState the behaviour is only listed. It will receive the state when the
            // state is registered.
            if (state == null)
            {
                return;
            }
            behaviour.SetupState(state);
            if (stateIn) {
                behaviour.StateIn();
            }
        }

        public void Remove(MVCBehaviour<TState> behaviour)
        {
            behaviours.Remove(behaviour);
        }
    }
}
