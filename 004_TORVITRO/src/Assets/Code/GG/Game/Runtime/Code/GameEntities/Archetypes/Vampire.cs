/*
 * Vampire is a male Person archetype that converts its partners. Approved with a non-vampire, it
 * kills the partner, adds a new Vampire that copies the partner's looks, and returns itself to the
 * pool. Approved with another vampire, it does not return, and the couple's departure unlocks the
 * vampire entry. Its turn hook plays the vampire effect each time it is shown, and each of its
 * first two denials returns it to the pool.
 */
using System;
using System.Collections.Generic;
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
    public class Vampire : Person
    {
        private int count = 0;
        public Vampire() : base()
        {
            
        }
        protected override void Initialize(bool male)
        {
            base.Initialize(true);
            LoadExtras("Vampire");
        }

        /// <summary>
        /// ProtoViewController.ShowMatch calls this each time the vampire is put on a card.
        /// </summary>
        public override void NextOnTurn()
        {
            var vampire = GameObject.FindGameObjectWithTag("Vampire");
            vampire.GetComponent<Animator>().SetTrigger("vampire_on");
            vampire.GetComponent<AudioSource>().Play();
        }

        public override bool OnApprove(Person other, ProtoState state, bool goodMatch)
        {
            // A killed vampire exits here and is not put back in the pool.
            if (killed) return false;
            var database = Playground.Find<ResourcesUtility>().GetDatabase<MessagesDatabase>();
            Message message = null;
            if (!(other is Vampire))
            {
                state.people.Remove(other);
                state.happyPeople.Remove(other);
                other.killed = true;
                state.kills++;
                Vampire v = new Vampire();
                // The clone takes the victim's looks, then gets the vampire's extra sprite layered on.
                v.Clone(other);
                v.LoadExtraSprite("Vampire");
                state.people.Add(v);
                state.people.Add(this);
                // The count includes both the new clone and this vampire. With no other vampires
                // in the pool, a first conversion gives two, which posts VampireFew.
                switch (state.people.Where(p => p is Vampire).Count())
                {
                    case 2:
                        message = database.Get("VampireFew");
                        state.coroutineRunner.StartCoroutine(SendMessage(state, message, message.message));
                        break;
                    case 3:
                        message = database.Get("VampireMany");
                        state.coroutineRunner.StartCoroutine(SendMessage(state, message, message.message));
                        break;
                    case 4:
                        message = database.Get("VampireManyMore");
                        state.coroutineRunner.StartCoroutine(SendMessage(state, message, message.message));
                        break;
                }
            }
            else 
            {
                if (PlayerPrefs.GetInt("vampire") != 1)
                {
                    Person.somethingNew = true;
                }
                PlayerPrefs.SetInt("vampire", 1);
                message = database.Get("VampireCoupleLeaves");
                state.coroutineRunner.StartCoroutine(SendMessage(state, message, message.message));
            }
            
            // Every path returns false, so a pair that includes a vampire never earns bonus
            // candidates.
            return false;
        }

        public override void OnDeny(Person other, ProtoState state)
        {
            // The first two denials bring it back, and from the third on it leaves the pool.
            count++;
            if (count > 2)
            {
                return;
            }
            state.people.Add(this);
        }
    }
}
