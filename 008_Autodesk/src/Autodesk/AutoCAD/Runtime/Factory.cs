using System;
using System.Reflection;

namespace Autodesk.AutoCAD.Runtime
{
  /// <summary>
  /// Builds instances by reflection.
  /// </summary>
  class Factory
  {
    // The objects are created by a public static "Create" method returning
    // the type itself. If it is missing, the default creator will be used.
    public static Object Create(Type type)
    {
      MethodInfo createMethod = type.GetMethod("Create", BindingFlags.Public | BindingFlags.Static);
      // A Create method that returns some other type is ignored and the parameterless constructor
      // is used instead.
      if ((createMethod != null) && (createMethod.ReturnType == type))
      {
        return createMethod.Invoke(null, null);
      }
      
      // Throws if the type has no public parameterless constructor.
      return Activator.CreateInstance(type);
    }
  }
}
