// Stand-in for the Unity engine: its player loop. The host runs frames; each frame calls Update on
// the MonoBehaviours of the active GameObjects, then steps their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs as many frames as fit in the given seconds of frame time.
        /// </summary>
        public static void Run(float seconds)
        {
            for (var frames = Mathf.RoundToInt(seconds / Time.deltaTime); frames > 0; frames--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            var coroutines = running.ToList();
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Call(behaviour, "Update");
            }

            foreach (var coroutine in coroutines)
            {
                if (running.Contains(coroutine) && coroutine.owner.gameObject.activeSelf)
                {
                    coroutine.Step();
                }
            }
        }

        /// <summary>
        /// Calls an engine message such as Awake or Update, private ones too, where the component's
        /// class or one of its bases declares it. As in the engine, an exception is logged.
        /// </summary>
        internal static void Call(Component component, string message)
        {
            var type = component.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, message)] = method;
            }

            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            running.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        internal static void Stop(Predicate<Coroutine> match) => running.RemoveAll(match);

        internal static void Finish(Coroutine coroutine) => running.Remove(coroutine);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 64 frames a second, a step that adds up to whole seconds without rounding.
        /// </summary>
        public static float deltaTime => 1f / 64;
    }

    /// <summary>
    /// Resumes its routine a frame after a null or WaitForEndOfFrame, after the seconds of a
    /// WaitForSeconds, or once the Coroutine it yields has run to its end. A stopped coroutine never
    /// counts as ended.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private float wait;
        private Coroutine waitingOn;
        private bool ended;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (waitingOn != null ? !waitingOn.ended : (wait -= Time.deltaTime) > 0)
            {
                return;
            }

            MoveNext();
        }

        internal void MoveNext()
        {
            wait = 0;
            waitingOn = null;
            try
            {
                if (!routine.MoveNext())
                {
                    ended = true;
                    EngineLoop.Finish(this);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                EngineLoop.Finish(this);
                return;
            }

            if (routine.Current is WaitForSeconds seconds)
            {
                wait = seconds.seconds;
            }
            waitingOn = routine.Current as Coroutine;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }
}
