/*
 * Loads database ScriptableObjects from Resources, optionally as copies, and registers each one
 * under both its element type and its own class. A database is only found by the lookup methods
 * after LoadAssetDatabase has run for it, and the ISingleton hooks do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logger = TORVITRO.Framework.Core.Diagnostics.Logger;

namespace TORVITRO.Framework.Core.Data
{
  /// <summary>
  /// Default singleton implementation of the DataProvider framework
  /// can be used as reference implementation of the data provider interface
  /// </summary>
  public class ResourcesUtility : IAssetProvider
  {
    /// <summary>
    /// When true, loaded assets are instantiated copies, so runtime changes leave the asset loaded
    /// from Resources untouched.
    /// </summary>
    private readonly bool cloneDB;
    private readonly Dictionary<Type, IAssetDatabase> databasePerElement = new();
    private readonly Dictionary<Type, IAssetDatabase> databasePerType = new();

    public ResourcesUtility(bool cloneDB)
    {
      this.cloneDB = cloneDB;
    }

    #region ISingleton
    public void Init()
    {
    }

    public void OnAppReady()
    {
    }
    #endregion

    /// <summary>
    /// Casts to the concrete AssetDatabase&lt;T&gt;; an unregistered type yields null, while a
    /// registered database of another class throws InvalidCastException.
    /// </summary>
    public IAssetDatabase<T> GetDatabaseByElement<T>() where T : IDatabaseElement => (AssetDatabase<T>) GetDatabaseByElement(typeof(T));
    public IAssetDatabase GetDatabaseByElement(Type type)
    {
      if (databasePerElement.TryGetValue(type, out var d))
      {
        return d;
      }

      Logger.Error(new KeyNotFoundException($"Database for {type} is not registered"));
      return null;
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException when T was never loaded, unlike the element lookup,
    /// which logs and returns null.
    /// </summary>
    public T GetDatabase<T>() where T : IAssetDatabase => (T) databasePerType[typeof(T)];
    public T LoadAssetDatabase<T>(string address) where T : ScriptableObject, IAssetDatabase
    {
      var b = Resources.Load<T>(address);
      if (b == null)
      {
        Debug.LogWarning("Database for " + address + " not found!");
        return default;
      }

      var db = cloneDB ? UnityEngine.Object.Instantiate(b) : b;
      // Add throws if the same element type or database class is already registered, so each
      // database can be loaded only once.
      databasePerElement.Add(db.ElementType, db);
      databasePerType.Add(typeof(T), db);
      return db;
    }
  }
}
