/*
 * Builds an in-memory scene: a ViewRegister holding the start, round and end view controllers,
 * with their fields wired by reflection, tagged objects for the specials, and an object named
 * MessageSound. Program.Boot builds it before loading scene 0. Afterwards the host and the tests
 * read the scene through its public fields. Button turns a typed command into a button and the
 * GameObject whose active flag decides whether that button may be clicked. Describe turns the
 * screens that are active into text by reading their flags and text fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Code.GG.Game.Runtime.Code.MVC.States.Proto.View;
using TORVITRO.Framework.MVC;
using TORVITRO.Game.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Scene 0 as its scene file would build it: a ViewRegister with the three view controllers,
    /// each field they use set to an object of its own (a GameObject of the same name is shared),
    /// and the tagged objects that the special characters look for.
    /// </summary>
    public class GameScene
    {
        public readonly StartViewController Start;
        public readonly ProtoViewController Proto;
        public readonly EndStateViewController End;
        public readonly Button Approve;
        public readonly Button Deny;
        public readonly CardView CardA;
        public readonly CardView CardB;

        /// <summary>
        /// GameObject fields keyed by field name. If the start and end controllers both declare a
        /// GameObject field named x, Fill creates one object for the first and gives the same
        /// object to the second.
        /// </summary>
        private readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

        public GameScene()
        {
            var views = new GameObject("Views");
            var register = views.AddComponent<ViewRegister>();
            // AddComponent runs Awake before Fill sets any field, so Awake sees every field as
            // null.
            Start = Fill(views.AddComponent<StartViewController>());
            Proto = Fill(views.AddComponent<ProtoViewController>());
            End = Fill(views.AddComponent<EndStateViewController>());
            // The register gets the controllers in this order: start, round, end.
            register.viewControllers = new ViewController[] { Start, Proto, End };
            // This replaces the zero-length clip that Fill created, so that waiting clip.length
            // after the time-up sound starts runs 192 frames (3 × 64).
            Proto.timer.clip = new AudioClip { name = "timeUp", length = 3 };
            // Every new GameObject starts active, so these objects are switched off until the game
            // code shows them.
            Proto.gameView.SetActive(false);
            Proto.gameUI.SetActive(false);
            Start.noti.SetActive(false);
            // These are non-public fields, so the names must match the declared field names
            // exactly. With a wrong name GetField returns null and the call throws.
            Approve = SerializedField<Button>(Proto, "approve");
            Deny = SerializedField<Button>(Proto, "dissaprove");
            CardA = SerializedField<CardView>(Proto, "cardA");
            CardB = SerializedField<CardView>(Proto, "cardB");

            // Each special gets a GameObject with a matching tag, an Animator and an AudioSource,
            // so FindGameObjectWithTag finds a sound source for each one.
            foreach (var tag in new[] { "Alien", "Widow", "TimeBoy", "Vampire" })
            {
                new GameObject(tag, typeof(Animator), typeof(AudioSource)).tag = tag;
            }
            new GameObject("MessageSound", typeof(AudioSource));
        }

        /// <summary>
        /// The button and the screen it stands on.
        /// </summary>
        public (Button button, GameObject screen)? Button(string command) => command switch
        {
            "start" => (Start.startButton, Start.startScreen),
            "approve" => (Approve, Proto.gameUI),
            "deny" => (Deny, Proto.gameUI),
            "retry" => (End.retryButton, End.endScreen),
            _ => null
        };

        /// <summary>
        /// Adds a section only for each screen that is active. Several active screens give several
        /// sections, and none gives an empty string.
        /// </summary>
        public string Describe()
        {
            var lines = new List<string>();
            if (Start.startScreen.activeSelf)
            {
                // Each marker's name is its field name, because Fill names every GameObject after
                // the field it fills.
                var unlocked = new[] { Start.alien, Start.blackWiddow, Start.timeBoy, Start.vampire }.Where(o => o.activeSelf).Select(o => o.name);
                lines.Add("Start screen. Unlocked specials: " + (unlocked.Any() ? string.Join(", ", unlocked) : "none"));
                if (Start.noti.activeSelf)
                {
                    lines.Add("Something new has been unlocked!");
                }
            }

            if (Proto.gameView.activeSelf)
            {
                lines.Add(Card(CardA));
                lines.Add(Card(CardB));
                lines.Add($"{Proto.requests.text}, time left: {Proto.timertext.text}");
                lines.Add($"Last message: {Proto.text.text}");
                lines.Add($"Last bonus: {Proto.t.text}");
            }

            if (End.endScreen.activeSelf)
            {
                lines.Add($"End of round. Deaths: {End.deaths.text}, good choices: {End.goodChoices.text}, score: {End.score.text}, high score: {End.highScore.text}");
            }
            return string.Join("\n", lines);
        }

        /// <summary>
        /// Turns a card into one line. Stat lines such as "a\nb" become "a, b", and parts whose
        /// renderer has no sprite are left out.
        /// </summary>
        private static string Card(CardView card)
        {
            var sprites = new[] { card.eyes, card.head, card.hair, card.mouth, card.nose, card.eyebrows, card.body, card.extra }
                .Where(r => r.sprite != null).Select(r => r.sprite.name);
            return $"{card.personName.text} | {card.stats.text.Replace("\n", ", ")} | {string.Join(" ", sprites)}";
        }

        /// <summary>
        /// Reads a non-public instance field by name. The result is cast to T, so a field of
        /// another type throws.
        /// </summary>
        private static T SerializedField<T>(object owner, string field) =>
            (T) owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        /// <summary>
        /// Walks every public or SerializeField instance field, matching what the engine
        /// serializes. Component fields get a fresh GameObject named after the field, and that
        /// component is filled in turn. Fields of any other type keep their defaults.
        /// </summary>
        private T Fill<T>(T component) where T : Component
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                {
                    continue;
                }

                if (field.FieldType == typeof(GameObject))
                {
                    // Reuses the object already stored under this field name, or creates one and
                    // stores it.
                    field.SetValue(component, objects.TryGetValue(field.Name, out var shared) ? shared : objects[field.Name] = new GameObject(field.Name));
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(component, Fill(new GameObject(field.Name).AddComponent(field.FieldType)));
                }
                else if (field.FieldType == typeof(AudioClip))
                {
                    // A clip carrying only the field name, with length zero.
                    field.SetValue(component, new AudioClip { name = field.Name });
                }
            }
            return component;
        }
    }
}
