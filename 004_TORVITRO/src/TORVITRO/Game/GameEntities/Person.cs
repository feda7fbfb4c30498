/*
 * Builds a random character. A coin flip picks the sex, each stat gets a yes/no flag and a
 * matching interest or disinterest phrase, and the name is a random first name plus a surname. One
 * sprite is drawn per feature type from the database entries for that sex. Subclasses can override
 * Initialize, SetupVisuals and the approve, deny and turn hooks, and can call LoadExtras to lay a
 * named weirdo entry's sprites and description over the defaults. SendMessage is a coroutine that
 * shows text after a delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.GG.Game.Runtime.Code.DataSets;
using TORVITRO.Framework.Core.Data;
using TORVITRO.Framework.Core.Ground;
using TORVITRO.Game.DataSets;
using TORVITRO.Game.MVC;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TORVITRO.Game.GameEntities
{
    public class Person
    {
        /// <summary>
        /// Shared by all instances; StartViewController shows its notification object while this is
        /// true.
        /// </summary>
        public static bool somethingNew;

        public bool killed;
        /// <summary>
        /// Indexed like StatDatabase.elements; true means that stat's phrase came from Interests,
        /// false from Disinterests.
        /// </summary>
        public bool[] stats;
        public List<string> Interests => interests;
        /// <summary>
        /// One phrase per stat, added in stat order but shuffled at the end of Initialize, so an
        /// index here no longer matches the same index in stats.
        /// </summary>
        private List<string> interests = new List<string>();
        public string name;
        
        public Sprite eyes;
        public Sprite head;
        public Sprite hair;
        public Sprite mouth;
        public Sprite nose;
        public Sprite eyebrows;
        public Sprite body;
        /// <summary>
        /// Stays null unless LoadExtras or LoadExtraSprite finds a sprite, and Clone does not copy
        /// it.
        /// </summary>
        public Sprite extra;

        /// <summary>
        /// The base constructor calls the virtual Initialize, so a subclass override runs before
        /// that subclass's own constructor body.
        /// </summary>
        public Person()
        {
            // The integer Random.Range excludes its upper bound, so this yields 0 or 1.
            var male = Random.Range(0, 2) == 1;
            Initialize(male);
        }

        /// <summary>
        /// Copies references only: stats and interests become the same array and list as the
        /// original's, so a change through either person shows in both; killed and extra are not
        /// copied.
        /// </summary>
        public void Clone(Person original)
        {
            stats = original.stats;
            interests = original.interests;
            name = original.name;
            eyes = original.eyes;
            head = original.head;
            hair = original.hair;
            mouth = original.mouth;
            nose = original.nose;
            eyebrows = original.eyebrows;
            body = original.body;

    }

        /// <summary>
        /// Needs ResourcesUtility to be reachable through Playground, and every stat needs
        /// non-empty Interests and Disinterests, because Random.Range(0, 0) returns 0 and indexing
        /// an empty array throws.
        /// </summary>
        protected virtual void Initialize(bool male)
        {
            var statDatabase = Playground.Find<ResourcesUtility>().GetDatabase<StatDatabase>();
            stats = new bool[statDatabase.elements.Length];
            for (int i = 0; i < statDatabase.elements.Length; i++)
            {
                var s = statDatabase.elements[i];
                var stat = Random.Range(0, 2) == 1;
                stats[i] = stat;
                if (stat)
                {
                    interests.Add(s.Interests[Random.Range(0, s.Interests.Length)]);
                }
                else
                {
                    interests.Add(s.Disinterests[Random.Range(0, s.Disinterests.Length)]);
                }
                
            }
            var util = Playground.Find<ResourcesUtility>();
            var database = util.GetDatabase<NameDatabase>();
            // The list text is split on '\n', so a text of "Ann\nBob" gives two names, picked
            // uniformly.
            var names = (male ? database.Get("GuyNames") : database.Get("GirlNames")).list.text.Split('\n');
            var surnames = database.Get("Surnames").list.text.Split('\n');

            name = $"{names[Random.Range(0, names.Length)]} " +
                   $"{surnames[Random.Range(0, surnames.Length)]}";
            
            // The visuals are set up before the shuffle, and shuffling last leaves interests
            // unaligned with stats.
            SetupVisuals(male, util);
            ProtoStateController.Shuffle(interests);
        }

        /// <summary>
        /// The base version adds the person to happyPeople only while not killed and always returns
        /// true; it ignores other and goodMatch, which overrides may use.
        /// </summary>
        public virtual bool OnApprove(Person other, ProtoState state, bool goodMatch)
        {
            if(!killed) state.happyPeople.Add(this);
            return true;
        }

        /// <summary>
        /// Puts the person back into the state's people list.
        /// </summary>
        public virtual void OnDeny(Person other, ProtoState state)
        {
            state.people.Add(this);
        }

        /// <summary>
        /// Each feature query filters by the sex flag and type, then picks an element uniformly; it
        /// is enumerated twice, for Count and ElementAt. A sex and type pair with no entries makes
        /// ElementAt(0) throw.
        /// </summary>
        protected virtual void SetupVisuals(bool male, ResourcesUtility res)
        {
            var database = res.GetDatabase<FeatureEntryDatabase>();
            var features = database.elements.Where(f => (male ? f.male : f.female) && f.type == FeatureType.Eyes);
            eyes = features.ElementAt(Random.Range(0, features.Count())).image;
            
            features = database.elements.Where(f => (male ? f.male : f.female) && f.type == FeatureType.Head);
            head = features.ElementAt(Random.Range(0, features.Count())).image;
            
            features = database.elements.Where(f => (male ? f.male : f.female) && f.type == FeatureType.Hair);
            hair = features.ElementAt(Random.Range(0, features.Count())).image;
            
            features = database.elements.Where(f => (male ? f.male : f.female) && f.type == FeatureType.Mouth);
            mouth = features.ElementAt(Random.Range(0, features.Count())).image;
            
            features = database.elements.Where(f => (male ? f.male : f.female) && f.type == FeatureType.Nose);
            nose = features.ElementAt(Random.Range(0, features.Count())).image;
            
            features = database.elements.Where(f => (male ? f.male : f.female) && f.type == FeatureType.Eyebrows);
            eyebrows = features.ElementAt(Random.Range(0, features.Count())).image;
            
            features = database.elements.Where(f => (male ? f.male : f.female) && f.type == FeatureType.Body);
            body = features.ElementAt(Random.Range(0, features.Count())).image;
        }

        /// <summary>
        /// A missing key leaves the person unchanged. For each feature, a random sprite from a
        /// non-empty weirdo array replaces the current one, while an empty array or a null pick
        /// keeps the sprite from SetupVisuals.
        /// </summary>
        protected void LoadExtras(string Key)
        {
            var weirdoDatabase = Playground.Find<ResourcesUtility>().GetDatabase<WeirdoDatabase>();
            var weirdo = weirdoDatabase.Get(Key);
            if (weirdo == null) return;
            var sprite = (weirdo.eyes.Length > 0) ? weirdo.eyes[Random.Range(0, weirdo.eyes.Length)] : null;
            if (sprite != null) this.eyes = sprite;
            
            sprite = (weirdo.head.Length > 0) ? weirdo.head[Random.Range(0, weirdo.head.Length)] : null;
            if (sprite != null) this.head = sprite;
            
            sprite = (weirdo.hair.Length > 0) ? weirdo.hair[Random.Range(0, weirdo.hair.Length)] : null;
            if (sprite != null) this.hair = sprite;
            
            sprite = (weirdo.mouth.Length > 0) ? weirdo.mouth[Random.Range(0, weirdo.mouth.Length)] : null;
            if (sprite != null) this.mouth = sprite;
            
            sprite = (weirdo.nose.Length > 0) ? weirdo.nose[Random.Range(0, weirdo.nose.Length)] : null;
            if (sprite != null) this.nose = sprite;
            
            sprite = (weirdo.eyebrows.Length > 0) ? weirdo.eyebrows[Random.Range(0, weirdo.eyebrows.Length)] : null;
            if (sprite != null) this.eyebrows = sprite;
            
            sprite = (weirdo.body.Length > 0) ? weirdo.body[Random.Range(0, weirdo.body.Length)] : null;
            if (sprite != null) this.body = sprite;
            sprite = (weirdo.extra.Length > 0) ? weirdo.extra[Random.Range(0, weirdo.extra.Length)] : null;
            if (sprite != null) this.extra = sprite;

            if (weirdo.extraDescriptions.Length > 0)
            {
                var description = weirdo.extraDescriptions[Random.Range(0, weirdo.extraDescriptions.Length)];
                // Interests were already shuffled, so index 0 is a random stat's phrase; it is
                // replaced rather than added, which keeps the count equal to the stat count.
                interests[0] = description;
                ProtoStateController.Shuffle(interests);
            }
        }

        /// <summary>
        /// An empty per-turn hook for subclasses to override.
        /// </summary>
        public virtual void NextOnTurn()
        {
            
        }

        /// <summary>
        /// Same lookup as LoadExtras, but changes only the extra sprite.
        /// </summary>
        public void LoadExtraSprite(string Key)
        {
            var weirdoDatabase = Playground.Find<ResourcesUtility>().GetDatabase<WeirdoDatabase>();
            var weirdo = weirdoDatabase.Get(Key);
            if (weirdo == null) return;

            var sprite = (weirdo.extra.Length > 0) ? weirdo.extra[Random.Range(0, weirdo.extra.Length)] : null;
            if (sprite != null) this.extra = sprite;
        }

        /// <summary>
        /// Strips carriage returns and waits message.offset seconds before playing the sound on the
        /// scene object named "MessageSound", setting the text and firing the "Message" animator
        /// trigger.
        /// </summary>
        protected System.Collections.IEnumerator SendMessage(ProtoState state, Message message, string text)
        {
            text = text.Replace("\r", "");
            yield return new WaitForSeconds(message.offset);
            GameObject.Find("MessageSound").GetComponent<AudioSource>().Play();
            state.text.SetText(text, true);
            state.messageAnimator.SetTrigger("Message");
            
        }
    }
}
