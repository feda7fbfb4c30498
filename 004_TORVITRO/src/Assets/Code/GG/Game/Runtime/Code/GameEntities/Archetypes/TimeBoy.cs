/*
 * TimeBoy is a male Person archetype that multiplies when approved with anyone else, returning to
 * the pool together with a clone of itself. Approving two TimeBoys together removes every TimeBoy
 * from the pool as kills, plays the time traveler effect and records the unlock. After either
 * branch, the number of TimeBoys in the pool picks a warning message for counts of two, three or
 * four.
 */
using System;
using System.Linq;
using Assets.Code.GG.Game.Runtime.Code.DataSets;
using TORVITRO.Framework.Core.Data;
using TORVITRO.Framework.Core.Ground;
using TORVITRO.Game.GameEntities;
using TORVITRO.Game.MVC;
using TORVITRO.Game.MVC.States.Proto.Events;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Code.GG.Game.Runtime.Code.GameEntities.Archetypes
{
    public class TimeBoy : Person
    {
        private int count = 0;
        public TimeBoy() : base()
        {
            
        }
        protected override void Initialize(bool male)
        {
            base.Initialize(true);
            LoadExtras("TimeBoy");

        }
        
        public override bool OnApprove(Person other, ProtoState state, bool goodMatch)
        {
            var database = Playground.Find<ResourcesUtility>().GetDatabase<MessagesDatabase>();
            Message message = null;
            
            // A killed TimeBoy does nothing further and grants no bonus. This happens, for
            // example, when a BlackWidow killed it earlier in the same choice.
            if (killed) return false;
            
            if (other is TimeBoy)
            {
                // Walks backwards so that RemoveAt does not shift indexes that are still to be
                // visited.
                for (int i = state.people.Count - 1; i > -1; i--)
                {
                    if (state.people[i] is TimeBoy)
                    {
                        state.people.RemoveAt(i);
                        state.kills++;
                    }
                }
                var timeTraveler = GameObject.FindGameObjectWithTag("TimeBoy");
                timeTraveler.GetComponent<Animator>().SetTrigger("on");
                timeTraveler.GetComponent<AudioSource>().Play();
                if (PlayerPrefs.GetInt("timeBoy") != 1)
                {
                    Person.somethingNew = true;
                }
                PlayerPrefs.SetInt("timeBoy", 1);
                message = database.Get("TimeTravelerEnd");
                var parsedMessage = message.message.Replace("[name]", name);
                state.coroutineRunner.StartCoroutine(SendMessage(state, message, parsedMessage));
            }
            else
            {
                state.people.Add(this);
                // This instance and its clone both go back into the pool, so each such approval
                // adds one TimeBoy: one in the pool becomes two.
                TimeBoy b = new TimeBoy();
                b.Clone(this);
                state.people.Add(b);
            }

            // Counted after the changes above. Five or more TimeBoys get no message, and after the
            // end branch the count is zero.
            switch (state.people.Where(p => p is TimeBoy).Count())
            {
                case 2:
                    message = database.Get("TimeTravelerFew");
                    state.coroutineRunner.StartCoroutine(SendMessage(state, message, message.message));
                    break;
                case 3:
                    message = database.Get("TimeTravelerMany");
                    state.coroutineRunner.StartCoroutine(SendMessage(state, message, message.message));
                    break;
                case 4:
                    message = database.Get("TimeTravelerManyMore");
                    state.coroutineRunner.StartCoroutine(SendMessage(state, message, message.message));
                    break;
            }
            return false;
        }
    }
}
