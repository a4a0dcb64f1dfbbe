/*
 * Wraps a native boxed value as a dynamic object whose properties are listed through a member
 * iterator from the global member query engine. Equality is by reference only, so two wrappers
 * never compare equal.
 */
using System;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

using System.Dynamic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AutoCAD.Windows.Data
{
  /// <summary>
  /// This wrapper class is used when the NewDataItem encapsulates a native object
  /// pseudo-value.
  /// </summary>
  internal class Value : DynamicObjectBase
  {
    public unsafe Value(AcRxBoxedValue* value)
      : base((AcRxObject*)value)
    {
    }

    public override Boolean Equals(object obj)
    {
      if (ReferenceEquals(this, obj))
        return true;

      return false;
    }

    protected override unsafe AcRxMemberIterator* GetPropertyIterator()
    {
      // With no native object there is nothing to list, so no iterator is made.
      if (this.mpRxObject == null)
        return null;

      AcRxMemberQueryEngine* pEngine = NativeMethods.acrxMemberQueryEngineService();
      AcRxObject* pObj = mpRxObject;
      AcRxMemberIterator* pIter = NativeMethods.acrxCreateMemberIterator(pEngine, pObj, null);

      // Keeps this wrapper reachable until the native call that uses its pointer has returned.
      GC.KeepAlive(this);

      return pIter;
    } // GetPropertyIterator
  }
}
