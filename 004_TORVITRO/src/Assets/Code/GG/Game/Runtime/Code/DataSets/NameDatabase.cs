/*
 * Declares an asset database whose entries pair a key with a TextAsset list. GamePlayground loads
 * it from the Data/NameDatabase resource path.
 */
using System;
using TORVITRO.Framework.Core.Data;
using TORVITRO.Game.DataSets;
using UnityEngine;

namespace Assets.Code.GG.Game.Runtime.Code.DataSets
{
    [CreateAssetMenu(fileName = "NameDatabase", menuName = "Data/NameDatabase")]
    public class NameDatabase : AssetDatabase<Names>
    {
    }
    
    [Serializable]
    public class Names : IDatabaseElement
    {
        [SerializeField] private string key;
        public string Key => key;
        
        public TextAsset list;
    }
}
