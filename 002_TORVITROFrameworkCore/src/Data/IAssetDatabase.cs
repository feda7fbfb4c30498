/*
 * A non-generic view exposes keys and element type, and a covariant generic view adds typed lookup
 * and the element array.
 */
using System;

namespace TORVITRO.Framework.Core.Data
{
  public interface IAssetDatabase
  {
    string[] Keys { get; }
    Type ElementType { get; }
  }

  public interface IAssetDatabase<out T> : IAssetDatabase
  {
    T Get(string key);
    T[] Elements { get; }
  }
}
