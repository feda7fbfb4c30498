/*
 * Pairs two people and judges the pair good when more than one stat slot holds equal values. Slots
 * are compared index by index over personA's stats, the same rule ProtoStateController.IsGood
 * applies.
 */
using UnityEngine;
using TORVITRO.Game;
using TORVITRO.Game.GameEntities;

namespace Assets.Code.GG.Game.Runtime.Code.GameEntities
{
    public class PersonMatch
    {
        public Person personA;
        public Person personB;
        
        public PersonMatch(Person a, Person b)
        {
            personA = a;
            personB = b;
        }

        public bool IsGood()
        {
            int count = 0;
            for (int i = 0; i < personA.stats.Length; i++)
            {
                if (personA.stats[i] == personB.stats[i]) count++;
            }

            return count > 1;
        }
    }
}
