/*
 * Enumerates the feature categories that Person uses to pick one sprite each.
 */
using TORVITRO.Framework.Core.Data;
using UnityEngine;

namespace Assets.Code.GG.Game.Runtime.Code.DataSets
{
    public enum FeatureType
    {
        Eyes, Head, Hair, Mouth, Nose, Eyebrows, Body
    }
}
