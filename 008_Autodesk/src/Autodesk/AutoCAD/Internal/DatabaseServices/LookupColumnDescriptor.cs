/*
 * Keeps LookupColumnDescriptor items in a private ArrayList and exposes them as a non-generic
 * ICollection with list-style editing. Add, Insert, Remove, RemoveAt, Clear and the indexer act on
 * that list directly, and the enumerator walks it by index, re-reading Count at every step.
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
  [Wrapper("AcDbLookupColumnDescArray") ]
  public partial class LookupColumnDescriptorCollection
    : DisposableWrapper, ICollection
  { 
    internal unsafe new AcDbLookupColumnDescArray* GetImpObj()
    { 
      IntPtr unmanagedObjPtr = UnmanagedObject;
      void* ret = unmanagedObjPtr.ToPointer();
      GC.KeepAlive(this);
      return (AcDbLookupColumnDescArray*)ret;
    }
    
    /// <summary>
    /// Copies Count items starting at index 0 into array at index + size; the array must have room
    /// for them.
    /// </summary>
    public void CopyTo(LookupColumnDescriptor[] array, int size)
    {
     for (int index = 0; index < Count; ++index)
	   {
	     LookupColumnDescriptor lookupColumnDesc = this[index];
	     array[index + size] = lookupColumnDesc;
	   }
    }
    
    /// <summary>
    /// Untyped copy with the same offset rule as CopyTo: Count 2 and size 1 fill slots 1 and 2, so
    /// the array needs a length of at least 3.
    /// </summary>
    public virtual void ICollectionCopyTo(Array array, int size)
    { 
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
        // Returns null rather than a lock object.
        return null;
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
    
    #region Extra methods

    public LookupColumnDescriptor this[int index]
    {
      get 
      {
        // The getter checks the range itself and throws ArgumentOutOfRangeException for a negative
        // index or one at or past Count; the setter leaves that check to ArrayList.
        if ((index >= 0) && (index < Count))
        {
          object item = mpItems[index];
          GC.KeepAlive(this);
          return (LookupColumnDescriptor) item;          
        }
         throw new ArgumentOutOfRangeException();        
      }
      set 
      { 
        mpItems[index] = value; 
        GC.KeepAlive(this);
      }
    }

		public void RemoveAt(int index)
		{
		  // Removes by position and shifts the later items down one slot.
		  mpItems.RemoveAt(index);
		}
		
		public void Clear()
		{
		  mpItems.Clear();
		  GC.KeepAlive(this);
		}

	  public int Count 
	  { 
	    get 
	    { 
	      int count = mpItems.Count;
	      GC.KeepAlive(this);
	      return count; 
	    } 
	  }
    
    private System.Collections.ArrayList mpItems;
    #endregion

    #region Required for IEnumerable
    public IEnumerator GetEnumerator()
    {
      return new LookupColumnDescriptorCollectionEnumerator(this);
    }
    #endregion
    
		public int Add(LookupColumnDescriptor value)
		{ 
		  // Returns the index ArrayList gives the new item, which equals the Count before the add.
		  int ret = mpItems.Add(value);
		  GC.KeepAlive(this);
		  return ret;
		}

		public void Insert(int index, LookupColumnDescriptor value)
		{
		  // index may equal Count to append; larger values make ArrayList throw
		  // ArgumentOutOfRangeException.
		  mpItems.Insert(index, value);
		  GC.KeepAlive(this);
		}

	  public void Remove(LookupColumnDescriptor value)
	  {
	    // Removes the first item equal to value by Equals, and does nothing when none matches.
	    mpItems.Remove(value);
	    GC.KeepAlive(this);
	  }
  }
  
  internal sealed class LookupColumnDescriptorCollectionEnumerator : IEnumerator
  {
    private LookupColumnDescriptorCollection m_col;
    private int                              m_i;
 
    protected internal LookupColumnDescriptorCollectionEnumerator(LookupColumnDescriptorCollection collection)
    {
      m_col = collection;
      m_i   = -1;
    }

    public object Current
    {
      get
      {
        LookupColumnDescriptor ret = null;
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
        throw new InvalidOperationException();
      }
    }

    public bool MoveNext()
    {
      ++m_i;
      // Because Count is re-read on each call, items added during a walk are reached; with no
      // items the first call returns false.
      bool ret = (m_i < m_col.Count);
      GC.KeepAlive(this);
      return ret;
    }

    public void Reset()
    {
      m_i = -1;
    }
  }
}
