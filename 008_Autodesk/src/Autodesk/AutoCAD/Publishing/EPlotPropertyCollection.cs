/*
 * An ArrayList-backed ICollection of EPlotProperty objects, created only inside this assembly, by
 * EPlotPropertyBag. Null items are dropped by Add and by the indexer setter.
 */
using System;
using System.Collections;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// A collection of ePlotProperties. Implements ICollection
	/// </summary>
	public sealed class EPlotPropertyCollection : ICollection
	{
	    private ArrayList m_properties;

        internal EPlotPropertyCollection()
        {
            m_properties = new ArrayList();
        }

        public bool IsSynchronized { get { return false; } }

        public object SyncRoot { get { return null; } }

        public int Count { get { return m_properties.Count; } }

        public EPlotProperty this[int index]
        { 
            get 
            { 
                return (EPlotProperty)m_properties[index]; 
            } 
            
            set 
            { 
                // Inserts and shifts rather than overwrites: index 0 on a 2-item list gives 3
                // items with the new one first. An index past Count is ignored.
                if ( null != value && index <= m_properties.Count ) 
                    m_properties.Insert( index, value ); 
            } 
        }

        public IEnumerator GetEnumerator() { return m_properties.GetEnumerator(); }

        public void CopyTo(Array array, int index)
        {
            // Item i goes to array[index + i]; a short array makes SetValue throw part way
            // through.
            for ( int i = 0; i < Count; i++ )
            {
                array.SetValue((EPlotProperty)m_properties[i],i+index);
            }
        }

        public void Add(EPlotProperty value)
        {
            if ( null != value )
                m_properties.Add( value );
        }

        public void Clear() { m_properties.Clear();}
	}
}
