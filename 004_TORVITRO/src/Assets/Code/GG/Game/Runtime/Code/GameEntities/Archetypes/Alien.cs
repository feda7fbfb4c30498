/*
 * Alien is a Person archetype that replaces its name with one of three fixed names and loads the
 * Alien1 extras. On its first two denials it goes back into the pool, and the second one also
 * posts a message. The third denial starts an invasion: half the pool is removed as kills, the
 * unlock is recorded in PlayerPrefs and a message reports the count.
 */
using System;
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
    public class Alien : Person
    {
        private string[] names = new string[] {"Human McPerson", "Hugh Mann", "Percy Son"}; 
        /// <summary>
        /// Counts denials for this instance, and OnDeny uses it to pick how far the reaction
        /// escalates.
        /// </summary>
        private int count;
        
        public Alien() : base()
        {
            
        }
        protected override void Initialize(bool male)
        {
            base.Initialize(male);
            name = names[Random.Range(0, names.Length)];
            LoadExtras("Alien1");
        }

        public override void OnDeny(Person other, ProtoState state)
        {
            count++;
            var database = Playground.Find<ResourcesUtility>().GetDatabase<MessagesDatabase>();
            Message message = null;
            if (count < 3)
            {
                state.people.Add(this);
                if (count == 2)
                {
                    message = database.Get("AlienRejectedTwice");
                    state.coroutineRunner.StartCoroutine(SendMessage(state, message, message.message));
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("alien") != 1)
                {
                    // Flags something new only the first time the alien unlock is recorded.
                    Person.somethingNew = true;
                }
                
                PlayerPrefs.SetInt("alien", 1);
                var alien = GameObject.FindGameObjectWithTag("Alien");
                alien.GetComponent<Animator>().SetTrigger("ufo_on");
                alien.GetComponent<AudioSource>().Play();
                
                // Integer division rounds down. With 7 people left, 7 * 50 / 100 is 3, so the
                // first three entries of the pool are removed and counted as kills.
                var exterminated = state.people.Count * 50 / 100;
                state.people.RemoveRange(0, exterminated);
                state.kills += exterminated;
                message = database.Get("AlienInvasion");
                var parsedMessage = message.message.Replace("[count]", exterminated.ToString());
                state.coroutineRunner.StartCoroutine(SendMessage(state, message, parsedMessage));
                
            }
        }
    }
}
