using System;
using System.IO;
using System.Linq;
using Assets.Code.GG.Game.Runtime.Code.DataSets;
using Example;
using TORVITRO.Framework.Core.Data;
using TORVITRO.Framework.Core.Ground;
using TORVITRO.Framework.MVC;
using TORVITRO.Game.Editor;
using TORVITRO.Game.GameEntities;
using TORVITRO.Game.MVC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Attached to ProtoState; it hands the tests the round's state.
    /// </summary>
    public class RoundProbe : MVCBehaviour<ProtoState>
    {
        public bool Initialized;
        public bool Entered;
        public ProtoState Round => State;

        protected override void OnInit() => Initialized = true;
        protected override void OnIn() => Entered = true;
        protected override void OnOut() => Entered = false;
    }

    /// <summary>
    /// The game, started once for the whole run as the example starts it. The editor playground
    /// is initialised first, since any playground's start empties the singleton registry.
    /// </summary>
    public static class Game
    {
        public static readonly ResourcesUtility EditorResources;
        public static readonly bool StartScreenAtBoot;
        public static readonly GameScene Scene;
        public static readonly RoundProbe Probe;

        static Game()
        {
            new EditorGamePlayground().Initialize();
            EditorResources = Playground.Find<ResourcesUtility>();
            Scene = Program.Boot();
            StartScreenAtBoot = Scene.Start.startScreen.activeSelf;
            Probe = new GameObject("Probe").AddComponent<RoundProbe>();
        }

        /// <summary>
        /// A new round from the start screen. People given are put at the front of the queue, in
        /// place of the two specials drawn at random.
        /// </summary>
        public static ProtoState NewRound(params Person[] front)
        {
            MVCBase.LoadState<StartState>();
            Click(Scene.Start.startButton);
            var round = Probe.Round;
            if (front.Length > 0)
            {
                round.people.RemoveAll(p => p.GetType() != typeof(Person));
                round.people.InsertRange(0, front);
            }
            return round;
        }

        public static void Front(ProtoState round, params Person[] people)
        {
            round.people.RemoveAll(people.Contains);
            round.people.InsertRange(0, people);
        }

        public static void Click(Button button)
        {
            Scene.Proto.text.text = "";
            button.onClick.Invoke();
            EngineLoop.Run(Program.ClickSeconds);
        }

        public static Person Plain(params bool[] stats) => new Person { stats = stats };

        public static string Message(string key) =>
            Playground.Find<ResourcesUtility>().GetDatabase<MessagesDatabase>().Get(key).message;

        public static string Log(Action action)
        {
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }
    }
}
