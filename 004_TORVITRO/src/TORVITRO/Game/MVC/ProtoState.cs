using TORVITRO.Framework.MVC;
using TORVITRO.Game.GameEntities;

namespace TORVITRO.Game.MVC
{
    public class ProtoState : State
    {
        public UnityEngine.MonoBehaviour coroutineRunner;
        public UnityEngine.Animator messageAnimator;
        public TMPro.TextMeshPro text;
        public System.Collections.Generic.List<Person> happyPeople = new System.Collections.Generic.List<Person>();
        public System.Collections.Generic.List<Person> people = new System.Collections.Generic.List<Person>();
        public int score;
        public int kills;

        public void Reset()
        {
            happyPeople.Clear();
            people.Clear();
            score = 0;
            kills = 0;
        }

        /// <summary>
        /// Correct calls minus kills, times the surviving non-vampires. Example: score 6, kills 2,
        /// 3 happy and 4 non-vampires queued gives 4 * 7 = 28. It goes negative when kills exceed
        /// score.
        /// </summary>
        public int GetScore()
        {
            return (score - kills) * (happyPeople.Count + people.FindAll(p => p as Assets.Code.GG.Game.Runtime.Code.GameEntities.Archetypes.Vampire == null).Count);
        }
    }
}
