/*
 * BlackWidow is a Person archetype that kills whoever it is approved with. The partner is removed
 * from both lists, marked killed and counted, a random kill message names them, and the widow
 * animation and sound play. The widow goes back into the pool unless it has been killed itself. On
 * its third denial it leaves with a message and records its unlock.
 */
using System;
using System.Collections.Generic;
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
    public class BlackWidow : Person
    {
        private int counter;
        /// <summary>
        /// Message keys, one of which is picked at random on each kill.
        /// </summary>
        private string[] messages = new string[] {"BlackWidowKills", "BlackWidowKills2", "BlackWidowKills3"};
        
        public BlackWidow() : base()
        {
            
        }
        protected override void Initialize(bool male)
        {
            // Passes false whatever argument arrives, so every widow is initialized with the same
            // sex flag.
            base.Initialize(false);
            LoadExtras("BlackWidow");
        }

        public override bool OnApprove(Person other, ProtoState state, bool goodMatch)
        {
            state.happyPeople.Remove(other);
            state.people.Remove(other);
            other.killed = true;
            
            state.kills++;
            var message = Playground.Find<ResourcesUtility>().GetDatabase<MessagesDatabase>().Get(messages[Random.Range(0, messages.Length)]);
            var parsedMessage = message.message.Replace("[name]", other.name);
            state.coroutineRunner.StartCoroutine(SendMessage(state, message, parsedMessage));
            var widow = GameObject.FindGameObjectWithTag("Widow");
            widow.GetComponent<Animator>().SetTrigger("on");
            widow.GetComponent<AudioSource>().Play();
            if (!killed) state.people.Add(this);
            // Returning false means ProtoStateController never grants bonus candidates for a pair
            // that includes the widow.
            return false;
        }

        public override void OnDeny(Person other, ProtoState state)
        {
            counter++;
            // The first two denials return the widow to the pool. On the third it is dropped and
            // not added back.
            if (counter > 2)
            {
                var message = Playground.Find<ResourcesUtility>().GetDatabase<MessagesDatabase>().Get("BlackWidowLeaves");
                var parsedMessage = message.message.Replace("[name]", name);
                state.coroutineRunner.StartCoroutine(SendMessage(state, message, parsedMessage));
                if (PlayerPrefs.GetInt("blackWiddow") != 1)
                {
                    Person.somethingNew = true;
                }
                PlayerPrefs.SetInt("blackWiddow", 1);
            }
            else state.people.Add(this);
        }
    }
}
