/*
 * Central MVC registry that pairs each state type with a controller, a scene view, a behaviour
 * engine and at most one event handler, exposed through a static API. Startup runs OnAppReady,
 * where the subclass registers states through RegisterState. Each scene load then calls LoadViews,
 * which binds the scene's view controllers to those states and lets the subclass pick the first
 * state. LoadState switches states: the old controller, view and engine get their out calls, and
 * the new ones get their in calls. The new controller's Update is then driven by a shared
 * MVCUpdateDriver. All static members reach the single instance through the lazily resolved
 * Instance property.
 */
using System;
using System.Collections.Generic;
using TORVITRO.Framework.Core;
using TORVITRO.Framework.Core.Diagnostics;
using TORVITRO.Framework.Core.Ground;
using TORVITRO.Framework.Core.InstanceEntities;
using TORVITRO.Framework.MVC.Exceptions;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using Logger = TORVITRO.Framework.Core.Diagnostics.Logger;

namespace TORVITRO.Framework.MVC
{
    public abstract class MVCBase : ISingleton
    {
        /// <summary>
        /// View controllers keyed by the state type they declare, rebuilt on every scene load.
        /// </summary>
        private readonly Dictionary<Type, ViewController> views = new Dictionary<Type, ViewController>();

        /// <summary>
        /// Per state type: the state object, its controller, and the view bound by LoadViews. The
        /// view stays null until a scene supplies one.
        /// </summary>
        private readonly Dictionary<Type, (IState state, StateController controller, ViewController view)> states =
            new Dictionary<Type, (IState state, StateController controller, ViewController view)>();
        
        /// <summary>
        /// One handler per event type; a second registration for the same type replaces the first.
        /// </summary>
        private readonly Dictionary<Type, Delegate> eventRegisters = new Dictionary<Type, Delegate>();

        /// <summary>
        /// Engines are created on demand by GetEngine. A behaviour can therefore attach before its
        /// state is registered.
        /// </summary>
        private readonly Dictionary<Type, IMVCBehaviourEngine> engines = new Dictionary<Type, IMVCBehaviourEngine>();

        /// <summary>
        /// These four fields describe the loaded state and stay null until the first LoadState.
        /// </summary>
        private StateController currentController;
        private ViewController currentView;
        private IState currentState;
        private IMVCBehaviourEngine currentEngine;

        /// <summary>
        /// Cache for Instance, filled on first access.
        /// </summary>
        private static MVCBase instance;
        private static UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoadedHandler;
        
        /// <summary>
        /// Created on first use through the UpdateDriver property.
        /// </summary>
        private MVCUpdateDriver updateDriver;

        public void Init()
        {
        }

        public void OnAppReady()
        {
            // States must exist before the scene-load handler runs, otherwise LoadViews would find
            // nothing to bind views to.
            InitializeStates();
            // Views are rebound on every scene load because view controllers belong to the scene
            // that was just loaded. A re-initialized application drops the earlier instance's
            // handler first.
            SceneManager.sceneLoaded -= sceneLoadedHandler;
            SceneManager.sceneLoaded += sceneLoadedHandler = (scene, mode) =>
            {
                LoadViews(scene);
            };
        }

        public void LoadViews(Scene scene)
        {
            // The scene argument is only used for its build index. The ViewRegister itself is
            // searched among all loaded objects.
            var viewRegisters = UnityEngine.Object.FindObjectsOfType<ViewRegister>();
            if (viewRegisters.Length == 0) {
                throw new MVCInitializationException("Cant find \"ViewRegister\" object please add a \"ViewRegister\" object to the scene");
            } else if(viewRegisters.Length > 1) {
                Logger.Warning($"Multiple \"ViewRegister\" objects found only \"{viewRegisters[0].name}\" will be used");
            }

            var viewRegister = viewRegisters[0];
            
            // Registering the view controllers
            views.Clear();
            // A second view for the same state type throws mid-loop, after earlier views were
            // already added.
            foreach (var viewController in viewRegister.viewControllers) {
                if (views.ContainsKey(viewController.StateType)) {
                    throw new MVCInitializationException($"Two view controllers registered to the state {viewController.StateType}");
                }
                views.Add(viewController.StateType, viewController);

                // The tuple is a value type, so the changed copy must be written back into the
                // dictionary below. Otherwise the stored view would stay null.
                if (Instance.states.TryGetValue(viewController.StateType, out var stateData))
                {
                    stateData.controller.SetView(viewController);
                    stateData.view = viewController;
                    Instance.states[viewController.StateType] = stateData;
                }
                else
                {
                    // The view is still kept in views but is not bound to any controller.
                    Logger.Warning($"State for {viewController.StateType} not found!");
                }
            }
            
            // This runs after binding, so the state chosen here already has its view set.
            LoadSceneFirstState(scene.buildIndex);
        }

        /// <summary>
        /// Implemented by the subclass, which is expected to call RegisterState for each state.
        /// </summary>
        protected abstract void InitializeStates();

        /// <summary>
        /// Implemented by the subclass to choose and load the starting state for the given build
        /// index.
        /// </summary>
        protected abstract void LoadSceneFirstState(int sceneID);

        #region Public Static API

        /// <summary>
        /// Called from MVCBehaviour.Awake, which can happen before or after the state is
        /// registered.
        /// </summary>
        public static void AddBehaviour<TState>(MVCBehaviour<TState> behaviour) where TState : IState
        {
            GetEngine<TState>().Add(behaviour);
        }

        public static void RemoveBehaviour<TState>(MVCBehaviour<TState> behaviour) where TState : IState
        {
            GetEngine<TState>().Remove(behaviour);
        }
        
        /// <summary>
        /// The first access creates a new GameObject carrying the driver. The driver keeps itself
        /// alive across scene loads.
        /// </summary>
        private static MVCUpdateDriver UpdateDriver
        {
            get
            {
                if (Instance.updateDriver != null) return Instance.updateDriver;
                return Instance.updateDriver = new GameObject("MVCUpdateDriver", typeof(MVCUpdateDriver)).GetComponent<MVCUpdateDriver>();
            }
        }

        /// <summary>
        /// Resolved once through Playground.Find and then reused from the static field.
        /// </summary>
        private static MVCBase Instance =>
            instance ?? (instance = Playground.Find<MVCBase>());

        /// <summary>
        /// There is one engine per state type. The same engine is returned whether it was created
        /// here or by an earlier call.
        /// </summary>
        private static MVCBehaviourEngine<TState> GetEngine<TState>() where TState : IState
        {
            var type = typeof(TState);
            if (!Instance.engines.ContainsKey(type))
            {
                Instance.engines.Add(type, new MVCBehaviourEngine<TState>());
            }
            return Instance.engines[type] as MVCBehaviourEngine<TState>;
        }


        /// <summary>
        /// Order matters here: the controller creates the state, and the controller's OnInit runs.
        /// Then the engine hands the state to behaviours already attached, and only then is the
        /// entry stored with no view.
        /// </summary>
        protected void RegisterState<TState, TController, TView>()
            where TState : IState
            where TController : StateController<TState, TView>, new()
            where TView : ViewController<TState>
        {
            var type = typeof(TState);
            if (states.ContainsKey(type)) {
                throw new MVCInitializationException($"State {type} has already been registered!");
            }

            var controller = new TController();
            TState state = controller.CreateState();
            if (state == null) {
                throw new MVCInitializationException($"The state for {typeof(TController)} is null please provide a valid value!");
            }
            controller.SetupState(state);
            GetEngine<TState>().SetupState(state);
            states.Add(typeof(TState), (state, controller, null));
        }
        
        /// <summary>
        /// Register a particular parameter for an event signature specified in TEvent
        /// </summary>
        public static void RegisterForEvent<TEvent, TReturn>(EventHandler<TEvent, TReturn> handler) where TEvent : MVCEvent<TReturn>
        {
            RegisterForEvent(typeof(TEvent), handler);
        }
        
        /// <summary>
        /// Register a particular parameter for an event signature specified in TEvent
        /// </summary>
        public static void RegisterForEvent<TEvent>(EventHandler<TEvent> handler) where TEvent : MVCEvent
        {
            RegisterForEvent(typeof(TEvent), handler);
        }
        
        /// <summary>
        /// A handler for an already known type overwrites the old one, so only the last
        /// registration is called.
        /// </summary>
        private static void RegisterForEvent(Type type, Delegate handler)
        {
            if (Instance.eventRegisters.ContainsKey(type))
            {
                Instance.eventRegisters[type] = handler;
                return;
            }
            Instance.eventRegisters.Add(type, handler);
        }

        /// <summary>
        /// Call an event from anywhere in the game!
        /// </summary>
        /// <param name="e">the event parameter</param>
        public static void EmitEvent<TEvent>(TEvent e) where TEvent : MVCEvent
        {
            CallHandler(e);
        }
        
        /// <summary>
        /// Call an event from anywhere in the game!
        /// </summary>
        /// <param name="e">the event parameter</param>
        public static TReturn EmitEvent<TEvent, TReturn>(TEvent e) where TEvent : MVCEvent<TReturn>
        {
            // With no handler, CallHandler returns null. The cast then gives null for reference
            // types but throws for a value-type TReturn.
            return (TReturn) CallHandler(e);
        }
        
        /// <summary>
        /// The lookup uses the runtime type of e, so an event subclass needs its own registration.
        /// DynamicInvoke wraps any exception the handler throws in a TargetInvocationException.
        /// </summary>
        private static object CallHandler(object e)
        {
            if (Instance.eventRegisters.TryGetValue(e.GetType(), out var handler))
            {
                return handler.DynamicInvoke(e);
            }
            
            Logger.Warning($"No handlers registered for {e.GetType()}!");
            return null;
        }

        /// <summary>
        ///   load states
        /// </summary>
        public static void LoadState<TState>() where TState : State
        {
            // Only this overload checks registration here. The argument overloads check it inside
            // GetState.
            if (!Instance.states.ContainsKey(typeof(TState)))
            {
                throw new MVCLoadException($"State {typeof(TState)} is not registered!");
            }

            LoadStateInternal<TState>();
        }

        /// <summary>
        /// load states with one argument
        /// </summary>
        public static void LoadState<TState, TArg>(TArg argument) where TState : State<TArg>
        {
            // Arguments reach the state before the transition, so the controller's OnIn already
            // sees them.
            GetState<TState>()?.LoadState(argument);

            LoadStateInternal<TState>();
        }
        
        //with two paramenters
        public static void LoadState<TState, TArg, TArg1>(TArg argument, TArg1 argument1) where TState : State<TArg, TArg1>
        {
            GetState<TState>()?.LoadState(argument, argument1);

            LoadStateInternal<TState>();
        }

        //with three parameters
        public static void LoadState<TState, TArg, TArg1, TArg2>(TArg argument, TArg1 argument1, TArg2 argument2)
            where TState : State<TArg, TArg1, TArg2>
        {
            GetState<TState>()?.LoadState(argument, argument1, argument2);

            LoadStateInternal<TState>();
        }
        
        /// <summary>
        /// Throws MVCLoadException for an unregistered type instead of returning null.
        /// </summary>
        private static TState GetState<TState>() where TState : IState
        {
            if (!Instance.states.ContainsKey(typeof(TState)))
            {
                throw new MVCLoadException($"State {typeof(TState)} is not registered!");
            }
            return (TState) Instance.states[typeof(TState)].state;
        }
        
        /// <summary>
        /// The old state is exited first: controller Out, view Out, and its Update is unsubscribed.
        /// The new state is then entered: controller In, view In, controller ViewIn, engine
        /// StateIn, and Update is subscribed. Loading the state that is already current runs the
        /// full out and in sequence again.
        /// </summary>
        private static void LoadStateInternal<TState>() where TState : IState
        {
            var stateType = typeof(TState);
            if (Instance.currentState != null)
            {
                Instance.currentController.Out();
                Instance.currentView.Out();
                UpdateDriver.OnUpdate -= Instance.currentController.Update;
            }
            // currentEngine is null before the first load, hence the null-conditional call.
            Instance.currentEngine?.StateOut();

            var (state, controller, view) = Instance.states[stateType];
            Instance.currentState = state;
            Instance.currentController = controller;
            Instance.currentView = view;
            
            Instance.currentController.In();
            Instance.currentView.In();
            Instance.currentController.ViewIn();
            Instance.currentEngine = GetEngine<TState>();
            Instance.currentEngine.StateIn();
            
            // Subscribing after all in calls means the first Update comes after OnViewIn.
            UpdateDriver.OnUpdate += Instance.currentController.Update;
        }

        #endregion
    }
}
