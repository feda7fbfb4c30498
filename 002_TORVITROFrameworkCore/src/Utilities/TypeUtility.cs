/*
 * Reflection helpers: a cached map of loaded assemblies by full name, instance creation from a
 * SerializableType, name-to-type resolution that logs each failure, and a search for direct
 * subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TORVITRO.Framework.Core.Diagnostics;
using TORVITRO.Framework.Core.Serialization;

namespace TORVITRO.Framework.Core.Utilities
{
  public static class TypeUtility
  {
    /// <summary>
    /// Public and settable, so assigning null makes the next Assemblies access take a fresh
    /// snapshot.
    /// </summary>
    public static Dictionary<string, Assembly> assemblies;

    /// <summary>
    /// Snapshot of the domain's assemblies, keyed by full name and taken on first access. An
    /// assembly loaded twice under one name is kept once. Assemblies loaded later are not seen.
    /// </summary>
    public static Dictionary<string, Assembly> Assemblies
    {
      get
      {
        if (assemblies != null)
        {
          return assemblies;
        }
        assemblies = new Dictionary<string, Assembly>();
        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
          assemblies.TryAdd(assembly.FullName, assembly);
        }
        return assemblies;
      }
    }

    /// <summary>
    /// Returns false with a null object when the type cannot be resolved; otherwise it calls the
    /// public parameterless constructor, which throws for abstract types or types that lack one.
    /// </summary>
    public static bool CreateObject(SerializableType type, out object newObject)
    {
      if (type.Type == null)
      {
        newObject = null;
        return false;
      }

      newObject = Activator.CreateInstance(type.Type);
      return true;
    }

    public static List<Type> GetDescendents<T>() => GetDescendents(typeof(T));
    public static List<Type> GetDescendents(Type baseType)
    {
      var list = new List<Type>();
      foreach (var assembly in Assemblies.Values)
      {
        // Only types whose immediate BaseType equals baseType match, so grandchildren and
        // interface implementers are excluded; GetTypes can throw ReflectionTypeLoadException for
        // assemblies containing types that fail to load.
        list.AddRange(assembly.GetTypes().Where(t => t.BaseType == baseType));
      }

      return list;
    }

    /// <summary>
    /// Each failed step logs its own error and returns null; the assembly must match by full name,
    /// including version.
    /// </summary>
    internal static Type InitializeSerializableType(SerializableType type)
    {
      if (string.IsNullOrEmpty(type.AssemblyName))
      {
        Logger.Error("Serializable type assembly name is invalid!");
        return null;
      }

      if (string.IsNullOrEmpty(type.TypeName))
      {
        Logger.Error("Serializable type identification missing!");
        return null;
      }

      if (Assemblies.TryGetValue(type.AssemblyName, out var assembly))
      {
        // TypeName comes from Type.FullName, so a nested type is stored in the '+' form that
        // Assembly.GetType expects.
        var t = assembly.GetType(type.TypeName);
        if (t != null)
        {
          return t;
        }

        Logger.Error("A type with name: " + type.TypeName + " could not be found in assembly: " + type.AssemblyName);
        return null;
      }

      Logger.Error("Assembly: " + type.AssemblyName + " can not be found in the current application domain");
      return null;
    }
  }
}
