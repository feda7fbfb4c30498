/*
 * Declares the asset database of keyed messages that archetypes fetch by key, such as
 * AlienInvasion. Their text may hold placeholders such as [count] or [name], which the caller
 * replaces before display.
 */
using System;
using TORVITRO.Framework.Core.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Code.GG.Game.Runtime.Code.DataSets
{
    [CreateAssetMenu(fileName = "Messages", menuName = "Data/Messages")]
    public class MessagesDatabase : AssetDatabase<Message>
    {
    }
    
    [Serializable]
    public class Message : IDatabaseElement
    {
        [SerializeField] private string key;
        public string Key => key;

        public string message;
        public float offset;
    }
}
