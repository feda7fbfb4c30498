/*
 * Holds one round's shared data: the candidate pool, the happy leavers, the score and kill
 * counters, and the scene hooks archetypes use for messages.
 */
using System.Collections.Generic;
using Assets.Code.GG.Game.Runtime.Code.GameEntities.Archetypes;
using TMPro;
using TORVITRO.Framework.MVC;
using TORVITRO.Game.GameEntities;
using UnityEngine;

namespace TORVITRO.Game.MVC
{
    public class ProtoState : State
    {
        public MonoBehaviour coroutineRunner;
        public Animator messageAnimator;
        public TextMeshPro text;
        public List<Person> happyPeople = new List<Person>();
        public List<Person> people = new List<Person>();
        public int score;
        public int kills;

        public void Reset()
        {
            happyPeople.Clear();
            people.Clear();
            score = 0;
            kills = 0;
        }

        public int GetScore()
        {
            // Vampires in the pool are not counted. Score 5, kills 2, one happy person and three
            // non-vampires give 3 * 4 = 12.
            return (score - kills) * (happyPeople.Count + people.FindAll(p => !(p is Vampire)).Count);
        }
    }
}
