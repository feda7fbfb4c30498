/*
 * Singleton service that hands out registered asset databases, looked up by element type, either
 * typed or untyped.
 */
using System;
using TORVITRO.Framework.Core.InstanceEntities;

namespace TORVITRO.Framework.Core.Data
{
  public interface IAssetProvider : ISingleton
  {
    public IAssetDatabase<T> GetDatabaseByElement<T>() where T : IDatabaseElement;
    public IAssetDatabase GetDatabaseByElement(Type type);
  }
}
