/*
 * Exercises the framework through xUnit facts: MVC events and state loading, keyed coroutines on a
 * state controller, resource databases and their lookups, singleton registration, serializable
 * type resolution and the geometry helpers. Facts that check messages capture console output with
 * Game.Log, so their expected text includes the "Warning: " and "Error: " prefixes that the
 * stubbed Debug adds. MVCBase and Playground are reached through static calls, so registrations
 * outlive a single fact. Each fact therefore declares its own event, state and interface types,
 * which keeps one fact's registrations from changing another's result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Assets.Code.Framework.Core;
using TORVITRO.Framework.Core;
using TORVITRO.Framework.Core.Configuration;
using TORVITRO.Framework.Core.Data;
using TORVITRO.Framework.Core.Diagnostics;
using TORVITRO.Framework.Core.Ground;
using TORVITRO.Framework.Core.InstanceEntities;
using TORVITRO.Framework.Core.Serialization;
using TORVITRO.Framework.Core.Utilities;
using TORVITRO.Framework.MVC;
using TORVITRO.Framework.MVC.Exceptions;
using TORVITRO.Game;
using TORVITRO.Game.DataSets;
using TORVITRO.Game.Editor;
using TORVITRO.Game.MVC;
using UnityEngine;
using Xunit;
using Logger = TORVITRO.Framework.Core.Diagnostics.Logger;

namespace Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// A 4 by 4 axis-aligned square with corners (0,0), (4,0), (4,4) and (0,4), listed in order
        /// around the edge, shared by the geometry facts.
        /// </summary>
        private static readonly List<Vector2> Square = new List<Vector2> { new(0, 0), new(4, 0), new(4, 4), new(0, 4) };

        public FrameworkTests()
        {
            // Reads Game.Scene and discards the value, so whatever that getter sets up is in place
            // before each fact runs.
            _ = Game.Scene;
        }

        /// <summary>
        /// Only Question gets a handler. Unanswered never does, so emitting it takes the no-handler
        /// path.
        /// </summary>
        private class Question : MVCEvent<string>
        {
        }

        private class Unanswered : MVCEvent<string>
        {
        }

        /// <summary>
        /// Neither state is registered with the MVC, so loading either one throws. The second
        /// covers the overload that passes an argument.
        /// </summary>
        private class UnregisteredState : State
        {
        }

        private class UnregisteredArgumentState : State<int>
        {
            public override void LoadState(int arg1)
            {
            }
        }

        private class KeyedState : State
        {
        }

        private class KeyedView : ViewController<KeyedState>
        {
            protected override void OnInit()
            {
            }

            protected override void OnIn()
            {
            }

            protected override void OnOut()
            {
            }
        }

        /// <summary>
        /// A minimal view and controller pair whose hooks do nothing, used only to reach the keyed
        /// StartCoroutine and StopCoroutine.
        /// </summary>
        private class KeyedController : StateController<KeyedState, KeyedView>
        {
            public void Start(string key, IEnumerator coroutine) => StartCoroutine(key, coroutine);
            public void Stop(string key) => StopCoroutine(key);

            protected override KeyedState OnCreateState() => new KeyedState();

            protected override void OnInit()
            {
            }

            protected override void OnIn()
            {
            }

            protected override void OnViewIn()
            {
            }

            protected override void OnOut()
            {
            }
        }

        /// <summary>
        /// IProbe is registered by a fact; IMissing never is, so finding it exercises the
        /// not-assigned path.
        /// </summary>
        private interface IProbe : ISingleton
        {
        }

        private interface IMissing : ISingleton
        {
        }

        /// <summary>
        /// Records whether Init was called, so a fact can tell which of two instances the registry
        /// initialised.
        /// </summary>
        private class Probe : IProbe
        {
            public bool Initialized;
            public void Init() => Initialized = true;

            public void OnAppReady()
            {
            }
        }

        /// <summary>
        /// A Playground whose only addition is a public way into RegisterSingleton; every other
        /// override is empty or minimal.
        /// </summary>
        private class Registry : Playground
        {
            public void Register<T>(T singleton) where T : ISingleton => RegisterSingleton(singleton);

            public override Task OnInit() => null;

            public override void OnMainSceneLoaded()
            {
            }

            public override void SetProgress(string section)
            {
            }

            protected override ILogger RegisterLogger() => new DefaultLogger();

            protected override void RegisterSingletons()
            {
            }

            protected override IConfiguration RegisterConfig() => new ConfigUtility();
        }

        private class Element : IDatabaseElement
        {
            public Element(string key) => Key = key;
            public string Key { get; }
        }

        [Fact]
        public void AnEventReturnsItsHandlersValue()
        {
            MVCBase.RegisterForEvent<Question, string>(e => "answer");

            Assert.Equal("answer", MVCBase.EmitEvent<Question, string>(new Question()));
        }

        [Fact]
        public void AnEventWithNoHandlerIsLoggedAndReturnsNothing()
        {
            string answer = "";
            // answer starts as an empty string, so Assert.Null proves that EmitEvent returned null
            // rather than leaving the variable untouched.
            var log = Game.Log(() => answer = MVCBase.EmitEvent<Unanswered, string>(new Unanswered()));

            Assert.Null(answer);
            Assert.Contains("No handlers registered", log);
        }

        [Fact]
        public void ABehaviourAttachedToTheRoundIsSetUpAndEntered()
        {
            var round = Game.NewRound();

            Assert.True(Game.Probe.Initialized);
            Assert.True(Game.Probe.Entered);
            Assert.Equal(10, round.people.Count);
            // Loading StartState leaves the round, so the probe must no longer report itself as
            // entered.
            MVCBase.LoadState<StartState>();
            Assert.False(Game.Probe.Entered);
        }

        [Fact]
        public void LoadingAnUnregisteredStateThrows()
        {
            Assert.Throws<MVCLoadException>(() => MVCBase.LoadState<UnregisteredState>());
            Assert.Throws<MVCLoadException>(() => MVCBase.LoadState<UnregisteredArgumentState, int>(1));
        }

        [Fact]
        public void AKeyedCoroutineRunsOnceAtATime()
        {
            var controller = new KeyedController();
            // SetView is not public on StateController, so reflection attaches a fresh KeyedView
            // before any coroutine starts.
            typeof(StateController).GetMethod("SetView", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(controller, new object[] { new GameObject("KeyedView").AddComponent<KeyedView>() });
            var runs = 0;
            // The iterator body runs only when it is first stepped. A Run() that is created but
            // refused never raises runs; one that is started raises it and then stays suspended at
            // the yield.
            IEnumerator Run()
            {
                runs++;
                yield return null;
            }

            controller.Start("key", Run());
            // The first start stepped the coroutine at once (runs is 1), so a second start with
            // the same key is refused and logged while runs stays 1.
            var log = Game.Log(() => controller.Start("key", Run()));
            Assert.Equal(1, runs);
            Assert.Contains("Coroutine with a key \"key\" is already running!", log);

            // Advancing the engine loop resumes the coroutine past its yield so it finishes and
            // frees the key, and the next start raises runs to 2.
            EngineLoop.Run(0.1f);
            controller.Start("key", Run());
            Assert.Equal(2, runs);

            // Stopping a running coroutine frees its key as well, so the following start raises
            // runs to 3.
            controller.Stop("key");
            controller.Start("key", Run());
            Assert.Equal(3, runs);
        }

        [Fact]
        public void DatabasesAreFoundByTypeByElementAndByReference()
        {
            var resources = Playground.Find<ResourcesUtility>();
            var stats = resources.GetDatabase<StatDatabase>();

            // The database is the same instance whether it is found by its type, by its element
            // type or through an AssetReference key. Keys keep their stored order.
            Assert.Same(stats, resources.GetDatabaseByElement<Stat>());
            Assert.Equal(new[] { "Music", "Outdoors", "Pets", "Food" }, stats.Keys);
            Assert.Same(stats.Get("Pets"), (Stat) new AssetReference<Stat> { key = "Pets" });
            // The utility holds a different instance from the one Resources.Load returns for that
            // path, and an unknown key yields null.
            Assert.NotSame(Resources.Load<StatDatabase>("Data/StatsDatabase"), stats);
            Assert.Null(stats.Get("Missing"));
        }

        [Fact]
        public void MissingDatabasesAreReported()
        {
            // Uses a separately built utility instead of the shared one, so both the missing path
            // and the unregistered element type are logged.
            var resources = new ResourcesUtility(false);

            var log = Game.Log(() => Assert.Null(resources.LoadAssetDatabase<StatDatabase>("Data/Missing")));
            Assert.Contains("Database for Data/Missing not found!", log);
            log = Game.Log(() => Assert.Null(resources.GetDatabaseByElement<Stat>()));
            Assert.Contains($"Database for {typeof(Stat)} is not registered", log);
        }

        [Fact]
        public void DatabaseElementsAreEqualByKey()
        {
            Assert.True(DatabaseElementExtension.Equals(null, null));
            Assert.False(DatabaseElementExtension.Equals(new Element("a"), null));
            // A null key and an empty key count as equal, while a null element and a non-null one
            // do not.
            Assert.True(DatabaseElementExtension.Equals(new Element(null), new Element("")));
            Assert.False(DatabaseElementExtension.Equals(new Element(""), new Element("a")));
            Assert.True(DatabaseElementExtension.Equals(new Element("a"), new Element("a")));
            Assert.False(DatabaseElementExtension.Equals(new Element("a"), new Element("b")));
        }

        [Fact]
        public void TheFirstRegistrationOfASingletonWins()
        {
            Probe first = new Probe(), second = new Probe();
            var registry = new Registry();

            // The second registration of the same interface is logged and ignored. Only the first
            // instance is found and only it receives Init.
            registry.Register<IProbe>(first);
            var log = Game.Log(() => registry.Register<IProbe>(second));

            Assert.Same(first, Playground.Find<IProbe>());
            Assert.True(first.Initialized);
            Assert.False(second.Initialized);
            Assert.Contains("Singleton for: IProbe is already assigned", log);
        }

        [Fact]
        public void AMissingSingletonAndANullMessageAreLogged()
        {
            var log = Game.Log(() => Assert.Null(Playground.Find<IMissing>()));
            Assert.Contains("Error: Singleton for: IMissing not assigned!", log);

            // A null message is written as "null" after the warning prefix; Trim drops the line
            // ending.
            Assert.Equal("Warning: null", Game.Log(() => Logger.Warning(null)).Trim());
        }

        /// <summary>
        /// Builds the type through the stubbed JsonUtility from its assemblyName and typeName
        /// fields. The doubled braces in the interpolated string produce literal JSON braces.
        /// </summary>
        private static SerializableType Type(string assembly, string type) =>
            JsonUtility.FromJson<SerializableType>($"{{\"assemblyName\":\"{assembly}\",\"typeName\":\"{type}\"}}");

        [Fact]
        public void SerializableTypesResolveByAssemblyAndTypeName()
        {
            var game = typeof(GameMVC).Assembly.FullName;

            Assert.True(TypeUtility.CreateObject(Type(game, "TORVITRO.Game.GameMVC"), out var created));
            Assert.IsType<GameMVC>(created);
            // ObjectValue creates the EditorGamePlayground the reference names and gives the same
            // instance on repeated reads.
            var reference = JsonUtility.FromJson<SerializableTypeRefference<Playground>>(
                $"{{\"type\":{{\"assemblyName\":\"{typeof(EditorGamePlayground).Assembly.FullName}\",\"typeName\":\"{typeof(EditorGamePlayground).FullName}\"}}}}");
            Assert.IsType<EditorGamePlayground>(reference.ObjectValue);
            Assert.Same(reference.ObjectValue, reference.ObjectValue);
        }

        [Fact]
        public void UnknownAssembliesAndTypesResolveToNothing()
        {
            // created starts as null and is checked again afterwards, so the out value must stay
            // null when the assembly cannot be found.
            object created = null;
            var log = Game.Log(() => Assert.False(TypeUtility.CreateObject(Type("Nowhere", "Nothing"), out created)));
            Assert.Null(created);
            Assert.Contains("Assembly: Nowhere can not be found", log);

            // The assembly resolves this time, but the type name does not, which gives a different
            // message.
            log = Game.Log(() => Assert.False(TypeUtility.CreateObject(Type(typeof(GameMVC).Assembly.FullName, "TORVITRO.Game.Nothing"), out created)));
            Assert.Contains("A type with name: TORVITRO.Game.Nothing could not be found", log);
        }

        [Fact]
        public void DescendentsAreDirectSubclassesOnly()
        {
            // Only direct subclasses are listed: the open generic ViewController<> is included,
            // and StartViewController, which is not a direct subclass of ViewController, is not.
            Assert.Contains(typeof(GamePlayground), TypeUtility.GetDescendents<Playground>());
            var views = TypeUtility.GetDescendents<ViewController>();
            Assert.Contains(typeof(ViewController<>), views);
            Assert.DoesNotContain(typeof(StartViewController), views);
        }

        [Fact]
        public void APolygonContainsThePointsInsideIt()
        {
            // (2,2) is the square's centre; (5,2) lies 1 to the right of the edge at x = 4.
            Assert.True(Geometry.ContainsPoint(new Vector2(2, 2), Square));
            Assert.False(Geometry.ContainsPoint(new Vector2(5, 2), Square));
        }

        [Fact]
        public void ACircleMeetsAPolygonOnlyAtItsEdges()
        {
            // Centre (2,-1) is 1 below the edge y = 0, within radius 1.5, so the circle crosses
            // it. Centre (2,2) with radius 1 is 2 from every edge, so the circle lies wholly
            // inside and meets no edge, which gives false.
            Assert.True(Geometry.CirclePolygonIntersection(new Vector2(2, -1), 1.5f, Square));
            Assert.False(Geometry.CirclePolygonIntersection(new Vector2(2, 2), 1, Square));
            // Centre (-1,2) is 1 from the edge x = 0, within radius 1.5. Centre (8,0) is 4 from
            // the nearest corner (4,0), beyond radius 1.
            Assert.True(Geometry.CirclePolygonIntersection(new Vector2(-1, 2), 1.5f, Square));
            Assert.False(Geometry.CirclePolygonIntersection(new Vector2(8, 0), 1, Square));
            // A segment of zero length gives no intersection, even when it sits at the circle's
            // centre.
            Assert.False(Geometry.CircleLineIntersection(new Vector2(1, 1), new Vector2(1, 1), new Vector2(1, 1), 1));
        }

        [Fact]
        public void VectorsMapToAndFromTheGroundPlane()
        {
            // Ground-plane mapping: ToVector2 keeps x and z and drops y; ToVector3 puts the second
            // component into z and sets y to 0.
            Assert.Equal(new Vector2(1, 2), new Vector3(1, 5, 2).ToVector2());
            Assert.Equal(new Vector3(1, 0, 2), new Vector2(1, 2).ToVector3());
        }
    }
}
