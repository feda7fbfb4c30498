/*
 * Renders one Person onto a card. The name and interests go to text meshes, and each face-part
 * sprite goes to its matching SpriteRenderer layer.
 */
using System;
using TORVITRO.Game.GameEntities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.GG.Game.Runtime.Code.MVC.States.Proto.View
{
    public class CardView : MonoBehaviour
    {
        public TextMesh personName;
        public TextMesh stats;
        public SpriteRenderer eyes;
        public SpriteRenderer head;
        public SpriteRenderer hair;
        public SpriteRenderer mouth;
        public SpriteRenderer nose;
        public SpriteRenderer eyebrows;
        public SpriteRenderer body;
        public SpriteRenderer extra;

        public void DisplayPerson(Person person)
        {
            // Shows one interest per line, so two interests give two lines joined by a newline.
            stats.text = String.Join("\n", person.Interests);
            personName.text = person.name;
            // Sprites are assigned as they are, so a null part leaves that layer showing nothing.
            eyes.sprite = person.eyes;
            head.sprite = person.head;
            hair.sprite = person.hair;
            mouth.sprite = person.mouth;
            nose.sprite = person.nose;
            eyebrows.sprite = person.eyebrows;
            body.sprite = person.body;
            extra.sprite = person.extra;
        }
    }
}
