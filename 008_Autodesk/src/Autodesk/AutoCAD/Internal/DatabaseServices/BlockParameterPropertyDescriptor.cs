/*
 * Makes the AcDbBlkParamPropDescArray wrapper usable as a non-generic ICollection and IEnumerable.
 * Copying and enumeration both read items through Count and the indexer, and the enumerator
 * re-reads Count on each step instead of taking a snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;

using Autodesk.AutoCAD.Internal.PropertyInspector;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
  [Wrapper("AcDbBlkParamPropDescArray") ]
  public partial class BlockParameterPropertyDescriptorCollection
    : DisposableWrapper, ICollection
  {
    internal unsafe new AcDbBlkParamPropDescArray* GetImpObj()
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbBlkParamPropDescArray*)ret;
    }   
        
    /// <summary>
    /// Walks Count items and writes each at index + size, so the target needs
    /// Count + size slots.
    /// </summary>
    public virtual void ICollectionCopyTo(Array array, int size)
    { 
      // size acts as the start offset: with Count 3 and size 2, items land in slots 2, 3 and 4, so
      // a shorter array makes SetValue throw.
      for (int index = 0; index < Count; ++index)
      {
        array.SetValue(this[index], index + size);
      }
      GC.KeepAlive(this);
    }

    void ICollection.CopyTo(Array array, int size)
    {
      ICollectionCopyTo(array, size);
    }

    #region Required for ICollection
    public virtual object SyncRoot
    {
      get
      {
        // The collection itself serves as the lock object.
        return this;
      }
    }
    
    public virtual bool IsSynchronized
    {
      get
      {
        return false;
      }
    }
    #endregion

    #region Required for IEnumerable
    public IEnumerator GetEnumerator()
    {
      return new BlockParameterPropertyDescriptorCollectionEnumerator(this);
    }
    #endregion

    #region Extra methods
    /// <summary>
    /// Typed counterpart with the same offset rule; an index past the end throws after the earlier
    /// slots have already been written.
    /// </summary>
    public virtual void CopyTo(BlockParameterPropertyDescriptor[] array, int size)
    { 
      for (int index = 0; index < Count; ++index)
      {
        BlockParameterPropertyDescriptor blkParamPropDesc = this[index];
        array[index + size] = blkParamPropDesc;
      }
    }
    #endregion      
  }
  
  internal sealed class BlockParameterPropertyDescriptorCollectionEnumerator : IEnumerator
  {
    #region Data Members

    private BlockParameterPropertyDescriptorCollection m_col;
    private int                                        m_i;

    #endregion

    #region Constructors

    protected internal BlockParameterPropertyDescriptorCollectionEnumerator(BlockParameterPropertyDescriptorCollection collection)
    {
      m_col = collection;
      // -1 means before the first item, so Current throws until MoveNext runs.
      m_i   = -1;
    }

    #endregion
        
    #region IEnumerator implementation
    public object Current
    {
      get
      {
        BlockParameterPropertyDescriptor ret = null;
        if(m_i >=0)
        {                  
          int index = m_i;
          if(index < m_col.Count)
          {
            ret = m_col[index];
            GC.KeepAlive(this);
            return ret;
          }
        }
        // Reached before the first MoveNext and once the index passes Count.
        throw new InvalidOperationException();
     }
    }

    public bool MoveNext()
    {
      // For Count 2, calls return true, true, then false; the index keeps growing on further
      // calls.
      ++m_i;
      bool ret = (m_i < m_col.Count);
      GC.KeepAlive(this);
      return ret;
    }

    public void Reset()
    {
      m_i = -1;
    }
    #endregion
  }  
}
