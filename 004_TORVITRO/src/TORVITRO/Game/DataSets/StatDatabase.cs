/*
 * Asset type that holds the Stat entries and can be created from the editor's Data menu.
 */
using TORVITRO.Framework.Core.Data;
using UnityEngine;

namespace TORVITRO.Game.DataSets
{
    [CreateAssetMenu(fileName = "StatsDatabase", menuName = "Data/StatsDatabase")]
    public class StatDatabase : AssetDatabase<Stat>
    {
    }
}
