/*
 * Runs one round of matchmaking. OnIn resets the state, fills the pool with eight ordinary people
 * plus two of the four archetypes picked at random, and subscribes ChoiceMade to approval events.
 * Each choice takes the first two people out of the pool and scores the player's call. Each person
 * then reacts through OnApprove or OnDeny, which decides who returns. The round ends when fewer
 * than two remain; otherwise the pool is reshuffled.
 */
using System;
using System.Collections.Generic;
using Assets.Code.GG.Game.Runtime.Code.GameEntities.Archetypes;
using TORVITRO.Framework.MVC;
using TORVITRO.Game.GameEntities;
using TORVITRO.Game.MVC.States.Proto.Events;
using UnityEngine;
using Random = System.Random;

namespace TORVITRO.Game.MVC
{
    public class ProtoStateController : StateController<ProtoState, ProtoViewController>
    {
        private static Random rng = new Random();

        protected override void OnInit()
        {
        }

        private void ChoiceMade(ApprovalEvent e)
        {
            var personA = State.people[0];
            // Both people leave the pool here, and whether they return is left to the OnApprove or
            // OnDeny calls below.
            State.people.RemoveAt(0);
            var personB = State.people[0];
            State.people.RemoveAt(0);
            
            // A pair is good when at least two stat slots match, and the player is right when the
            // approval agrees with that.
            var goodMatch = IsGood(personA, personB);

            Debug.Log($"You were correct {goodMatch == e.approved}");
            
            if (goodMatch == e.approved)
            {
                View.aS.clip = View.correct;
                View.aS.Play();
                State.score++;
            }
            else
            {
                View.aS.clip = View.incorrect;
                View.aS.Play();
                State.score--;
            }

            if (e.approved)
            {
                var personAbonus = personA.OnApprove(personB, State, goodMatch);
                var personBbonus = personB.OnApprove(personA, State, goodMatch);
                // Bonus candidates need both callbacks to return true and a good match.
                // BlackWidow, TimeBoy and Vampire return false, so a pair with one of them never
                // earns the bonus.
                if (personAbonus && personBbonus && goodMatch)
                {
                    // The integer Range excludes its maximum, so one or two new people are added.
                    int people = UnityEngine.Random.Range(1, 3);
                    for (int i = 0; i < people; i++)
                    {
                        State.people.Add(new Person());
                    }

                    View.t.text = $"+{people} candidates";
                    View.a.SetTrigger("show");
                }
                
            }
            else
            {
                personA.OnDeny(personB, State);
                personB.OnDeny(personA, State);
            }

            // Checked after the callbacks, because they may have added or removed people. With
            // fewer than two left, no next pair can be shown.
            if (State.people.Count < 2)
            {
                MVCBase.LoadState<EndStateState, ProtoState>(State);
                return;
            }

            Shuffle(State.people);
            var attempts = 0;
            bool personANextOnTurn = personA == State.people[0] || personA == State.people[1];
            bool personBNextOnTurn = personB == State.people[0] || personB == State.people[1];
            // Reshuffles while either member of the last pair sits in the first two slots. This
            // happens only when more than four people remain and at most 100 extra times, so a
            // small pool may show someone again.
            while (State.people.Count > 4 && (personANextOnTurn || personBNextOnTurn) && attempts < 100)
            {
                Shuffle(State.people);
                personANextOnTurn = personA == State.people[0] || personA == State.people[1];
                personBNextOnTurn = personB == State.people[0] || personB == State.people[1];
                attempts++;
            }
        }
        
        /// <summary>
        /// Fisher-Yates shuffle in place. n walks down from the end and swaps each slot with a
        /// random slot at or below it: with three items, k is drawn from 0 to 2, then from 0 to 1.
        /// </summary>
        public static void Shuffle<T> (List<T> list)  
        {  
            int n = list.Count;  
            while (n > 1) {  
                n--;  
                int k = rng.Next(n + 1);  
                T value = list[k];  
                list[k] = list[n];  
                list[n] = value;  
            }  
        }

        public bool IsGood(Person a, Person b)
        {
            int count = 0;
            for (int i = 0; i < a.stats.Length; i++)
            {
                if (a.stats[i] == b.stats[i]) count++;
            }

            return count > 1;
        }

        protected override void OnIn()
        {
            State.Reset();
            List<Person> specials = new List<Person> { new BlackWidow(), new Alien(), new TimeBoy(), new Vampire() };
            for (int i = 0; i < 8; i++)
            {
                State.people.Add(new Person());
            }
            var random = UnityEngine.Random.Range(0, specials.Count);
            State.people.Add(specials[random]);
            specials.RemoveAt(random);
            random = UnityEngine.Random.Range(0, specials.Count);
            State.people.Add(specials[random]);
            specials.RemoveAt(random);

            MVCBase.RegisterForEvent<ApprovalEvent>(ChoiceMade);
        }
        
        protected override void OnViewIn()
        {
            View.ShowMatch(State.people[0], State.people[1]);
        }

        protected override void OnOut()
        {
            Debug.Log($"Kills: {State.kills}, People: {State.people.FindAll(p => !(p is Vampire)).Count + State.happyPeople.Count}, Good Matches: {State.score}, Score: {State.GetScore()}");
        }
        protected override ProtoState OnCreateState()
        {
            return new ProtoState();
        }
    }
}
