/*
 * Defines the serializable entry types for two Unity asset databases, each of which can be created
 * from the Data menu in the editor. Feature entries carry a sprite, male and female flags and a
 * FeatureType. Weirdo entries group sprites by face part. Each entry exposes its serialized key
 * through Key, which is how IDatabaseElement lookups find it.
 */
using System;
using TORVITRO.Framework.Core.Data;
using UnityEngine;

namespace Assets.Code.GG.Game.Runtime.Code.DataSets
{
    [CreateAssetMenu(fileName = "FeatureEntries", menuName = "Data/FeatureEntries")]
    public class FeatureEntryDatabase : AssetDatabase<FeatureEntry>
    {
    }
    
    [Serializable]
    public class FeatureEntry : IDatabaseElement
    {
        [SerializeField] private string key;
        public string Key => key;
        public Sprite image;
        public bool male;
        public bool female;
        public FeatureType type;
    }
    
    [CreateAssetMenu(fileName = "Weirdos", menuName = "Data/Weirdos")]
    public class WeirdoDatabase : AssetDatabase<Weirdo>
    {
    }
    
    [Serializable]
    public class Weirdo : IDatabaseElement
    {
        [SerializeField] private string key;
        public string Key => key;

        public Sprite[] eyes;
        public Sprite[] head;
        public Sprite[] hair;
        public Sprite[] mouth;
        public Sprite[] nose;
        public Sprite[] eyebrows;
        public Sprite[] body;
        public Sprite[] extra;
        /// <summary>
        /// Holds text tied to the extra sprites, but nothing here makes its length match that of
        /// extra.
        /// </summary>
        public string[] extraDescriptions;
    }
}
