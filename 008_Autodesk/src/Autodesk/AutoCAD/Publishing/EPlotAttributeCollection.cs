/*
 * An ArrayList-backed ICollection of EPlotAttribute objects, created only inside this assembly;
 * EPlotProperty builds one per property. Add and the indexer setter drop null items without
 * reporting it.
 */
using System;
using System.Collections;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// A collection object that holds a set of EPlotAttributes
	/// </summary>
	public sealed class EPlotAttributeCollection : ICollection
	{
        private ArrayList m_attributes;

        internal EPlotAttributeCollection()
        {
            m_attributes = new ArrayList();
        }

        public bool IsSynchronized { get { return false; } }

        public object SyncRoot { get { return null; } }

        public int Count { get { return m_attributes.Count; } }

        public EPlotAttribute this[int index]
        { 
            get 
            { 
                return (EPlotAttribute)m_attributes[index]; 
            } 
            
            // Inserts rather than replaces: writing index 1 in a list of 3 moves the old items 1
            // and 2 to 2 and 3, giving 4 items. Index equal to Count appends, and a larger index
            // is ignored.
            set 
            { 
                if ( null != value && index <= m_attributes.Count ) 
                    m_attributes.Insert( index, value ); 
            } 
        }

        public IEnumerator GetEnumerator() { return m_attributes.GetEnumerator(); }

        public void CopyTo(Array array, int index)
        {
            // Writes item i to array[index + i], so the array needs Count free slots from index
            // onward or SetValue throws.
            for ( int i = 0; i < Count; i++ )
            {
                array.SetValue((EPlotAttribute)m_attributes[i],i+index);
            }
        }

        public void Add(EPlotAttribute value)
        {
            if ( null != value )
                m_attributes.Add( value );
        }

        public void Clear() { m_attributes.Clear();}
    }
}
