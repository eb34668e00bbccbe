/*
 * Reflection helpers over the types loaded in the current app domain and over single objects: they
 * find concrete implementations of a type, walk base classes, check implemented interfaces,
 * compare types by name and dispose when possible. GetLoadableTypes is the entry point for
 * assembly scans, here and in the JSON helpers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BELTEZA.Game.Shared.Extensions;

public static class ObjectExtensions {
  # region Static Methods

  /// <summary>
  /// Returns every concrete class or struct assignable to type, including type itself when it is
  /// neither abstract nor an interface. With filterDistinct, a later type with the same namespace
  /// and name as one already found is dropped, so a type loaded from two assemblies appears once.
  /// </summary>
  public static IEnumerable<Type> GetDerivedTypes(this Type type, bool filterDistinct = false) {
    var types = new List<Type>();

    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
    {
      foreach (var assemblyType in assembly.GetLoadableTypes())
      {
        if (type.IsAssignableFrom(assemblyType) && !assemblyType.IsInterface && !assemblyType.IsAbstract)
        {
          var found = false;

          if (filterDistinct)
          {
            foreach (var derivedType in types)
            {
              if (IsTypeEqualTo(derivedType, assemblyType))
              {
                found = true;

                break;
              }
            }
          }

          if (!filterDistinct || !found)
          {
            types.Add(assemblyType);
          }
        }
      }
    }

    return types;
  }

  /// <summary>
  /// Gets the types of an assembly, leaving out those that cannot be loaded.
  /// </summary>
  public static Type[] GetLoadableTypes(this Assembly assembly) {
    try
    {
      return assembly.GetTypes();
    }
    catch (ReflectionTypeLoadException exception)
    {
      // Types whose dependencies are missing come back null.
      return Array.FindAll(exception.Types, type => type != null);
    }
  }

  /// <summary>
  /// Starts with type itself and follows BaseType: string gives [String, Object], and an interface
  /// yields only itself.
  /// </summary>
  public static IEnumerable<Type> GetTypeTree(this Type type) {
    var types = new List<Type>();

    var currentType = type;

    while (currentType != null)
    {
      types.Add(currentType);

      currentType = currentType.BaseType;
    }

    return types;
  }

  /// <summary>
  /// Exact match against the interfaces the runtime type implements, inherited ones included.
  /// </summary>
  public static bool ImplementsInterface(this object source, Type interfaceType) {
    var interfaces = source.GetType().GetInterfaces();

    foreach (var item in interfaces)
    {
      if (item == interfaceType)
      {
        return true;
      }
    }

    return false;
  }

  public static bool ImplementsAnyInterface(this object source, params Type[] interfaceTypes) {
    var interfaces = source.GetType().GetInterfaces();

    foreach (var item in interfaces)
    {
      foreach (var type in interfaceTypes)
      {
        if (type == item)
        {
          return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// The same namespace and simple name count as equal even across assemblies; a null comparison
  /// gives false.
  /// </summary>
  public static bool IsTypeEqualTo(this Type type, Type comparison) => type.Name == comparison?.Name && type.Namespace == comparison?.Namespace;

  public static void TryDispose(this object source) {
    if (source is IDisposable disposable)
    {
      disposable.Dispose();
    }
  }

  # endregion
}
