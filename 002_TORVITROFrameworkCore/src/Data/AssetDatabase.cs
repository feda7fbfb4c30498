/*
 * A ScriptableObject asset holding an array of keyed elements and serving them through
 * IAssetDatabase; each lookup is a linear scan of that array.
 */
using System;
using System.Linq;
using UnityEngine;

namespace TORVITRO.Framework.Core.Data
{
  public class AssetDatabase<T> : ScriptableObject, IAssetDatabase<T> where T : IDatabaseElement
  {
    public T[] elements;

    public Type ElementType => typeof(T);
    public string[] Keys => elements.Select(e => e.Key).ToArray();
    public T[] Elements => elements;

    public T Get(string key)
    {
      // Returns the first element whose Key matches, or default when none does, so a duplicate key
      // hides its later entries.
      return elements.FirstOrDefault(e => e.Key == key);
    }
  }
}
