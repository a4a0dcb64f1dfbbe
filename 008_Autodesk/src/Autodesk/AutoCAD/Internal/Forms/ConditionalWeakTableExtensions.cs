using System.Runtime.CompilerServices;

namespace Autodesk.AutoCAD.Internal.Forms
{
  /// <summary>
  /// TryAdd and AddOrUpdate of the weak table, which the renderers call and which .NET Framework
  /// 4.8 does not have.
  /// </summary>
  internal static class ConditionalWeakTableExtensions
  {
    public static bool TryAdd<TKey, TValue>(this ConditionalWeakTable<TKey, TValue> table, TKey key, TValue value) where TKey : class where TValue : class
    {
      if (table.TryGetValue(key, out TValue existing))
        return false;
      table.Add(key, value);
      return true;
    }

    public static void AddOrUpdate<TKey, TValue>(this ConditionalWeakTable<TKey, TValue> table, TKey key, TValue value) where TKey : class where TValue : class
    {
      table.Remove(key);
      table.Add(key, value);
    }
  }
}
