/*
 * Serializable key and database pair that resolves to an element on demand, fetching the database
 * from the registered IAssetProvider while none is set.
 */
using System;
using TORVITRO.Framework.Core.Ground;

namespace TORVITRO.Framework.Core.Data
{
  [Serializable]
  public class AssetReference<T> where T : IDatabaseElement
  {
    public string key;
    public IAssetDatabase<T> database;

    public T Asset
    {
      get
      {
        if (database == null)
        {
          database = Playground.Find<IAssetProvider>().GetDatabaseByElement<T>();
        }

        return database.Get(key);
      }
    }

    /// <summary>
    /// Implicit conversion runs the full lookup on every use.
    /// </summary>
    public static implicit operator T(AssetReference<T> me) => me.Asset;
  }
}
