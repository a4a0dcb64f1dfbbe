using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>Determines the entities that are acceptable as selections
	/// in a prompt. The filter is described as a sequence of typed key value pairs.</summary>
    public sealed partial class SelectionFilter
    {
		///<summary>Constructor for the SelectionFilter object</summary>
	    public SelectionFilter(TypedValue[] value) 
		{
			// The array is kept by reference, not copied, and may be null.
			m_value = value;
	    }

		internal unsafe SelectionFilter(resbuf* buf) 
		{
			// A null native buffer gives a null filter; otherwise the buffer is read into a
			// managed array, passing false for ownership.
			m_value = buf != null ? ResultBuffer.Create(new IntPtr(buf), false).AsArray() : null;
	    }

        /// <summary>Returns an array of values describing the filter</summary>
	    public TypedValue[] GetFilter() 
	    {
			// Returns the stored array itself, so callers can change the filter through it.
			return m_value;
   		}

	    // Private data
    	private TypedValue[] m_value;
    }
}
