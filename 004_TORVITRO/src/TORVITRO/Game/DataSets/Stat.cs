/*
 * Serializable data entry that pairs a key with interest and disinterest phrases, from which
 * Person picks one phrase per stat.
 */
using System;
using TORVITRO.Framework.Core.Data;
using UnityEngine;

namespace TORVITRO.Game.DataSets
{
    [Serializable]
    public class Stat : IDatabaseElement
    {
        [SerializeField] private string key;
        [SerializeField] private string[] interests;
        [SerializeField] private string[] disinterests;

        public string Key => key;
        public string[] Interests => interests;
        public string[] Disinterests => disinterests;
    }
}
