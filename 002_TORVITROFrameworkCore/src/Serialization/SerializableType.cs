/*
 * Stores a type as assembly and type name strings that Unity can serialize, resolves them to a
 * Type through TypeUtility on first access, and caches the result. SerializableTypeRefference
 * builds on this to create and keep an instance of the stored type, recreating it whenever the
 * instance's type no longer matches.
 */
using System;
using TORVITRO.Framework.Core.Utilities;
using UnityEngine;

namespace TORVITRO.Framework.Core.Serialization
{
  [Serializable]
  public struct SerializableType
  {
    [SerializeField] private string assemblyName;
    [SerializeField] private string typeName;

    /// <summary>
    /// Marks that resolution was attempted, so a failed lookup returns null later without retrying
    /// or logging again.
    /// </summary>
    private bool initialized;
    private Type type;

    public SerializableType(Type type)
    {
      // Assembly.FullName includes version and culture, which matches the keys that
      // TypeUtility.Assemblies uses.
      assemblyName = type.Assembly.FullName;
      typeName = type.FullName;
      initialized = true;
      this.type = type;
    }

    internal string AssemblyName => assemblyName;
    internal string TypeName => typeName;

    internal Type Type
    {
      get
      {
        if (type != null)
        {
          return type;
        }

        if (initialized)
        {
          return null;
        }

        type = TypeUtility.InitializeSerializableType(this);
        initialized = true;
        return type;
      }
    }

    public bool Equals(Type type)
    {
      if (type == null)
      {
        return false;
      }

      if (Type == null)
      {
        return false;
      }

      return Type == type;
    }
  }

  /// <summary>
  /// Reference wrapper that ensures that it's references Type
  /// can be used universally across the framework
  /// </summary>
  [Serializable]
  public class SerializableTypeRefference<T>
  {
    [SerializeField] private SerializableType type;
    private T objectvalue;

    public SerializableType Type => type;

    public T ObjectValue
    {
      get
      {
        // Creates an instance when none exists or when the stored type differs from the instance's
        // type; if the type cannot be resolved, the value stays null and creation is tried again
        // on each access.
        if (objectvalue == null || !type.Equals(objectvalue.GetType()))
        {
          TypeUtility.CreateObject(type, out var v);
          objectvalue = (T) v;
        }

        return objectvalue;
      }
    }
  }
}
