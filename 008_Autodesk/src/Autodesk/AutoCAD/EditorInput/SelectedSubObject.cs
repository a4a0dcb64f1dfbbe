using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary> Describes a subentity of a selection</summary>
	public partial class SelectedSubObject 
	{
		/// <summary>Constructor for the SelectedSubObject class</summary>
		public SelectedSubObject(FullSubentityPath path, SelectionMethod method, IntPtr gsMarker) 
		{
			m_path = path;
			m_method = method;
			m_gsMarker = gsMarker;
		}
		
		/// <summary>
		/// Always returns null; sub-object selections produce no buffer.
		/// </summary>
		internal unsafe resbuf* GetResbuf() 
 		{
			return null;
		}

		/// <summary>Returns the full subentity path</summary>
    	public FullSubentityPath FullSubentityPath {
			get {
				return m_path;
			}
    	}

		/// <summary>Returns the method of selection</summary>
    	public SelectionMethod SelectionMethod {
			get {
				return m_method;
			}
    	}

		/// <summary>Optional details about this selection event</summary>
    	public SelectionDetails OptionalDetails {
			get {
				return m_details;
			}
    	}

		/// <summary>Returns the graphics system marker for this object</summary>
		[Obsolete("Use GraphicsSystemMarkerPtr instead.")]
		public unsafe long GraphicsSystemMarker {
			get {
				// The marker is returned as a pointer-sized value widened to long.
				return (long)m_gsMarker.ToPointer();
			}
        }

		/// <summary>Returns the graphics system marker for this object.</summary>
    	public IntPtr GraphicsSystemMarkerPtr {
			get {
				return m_gsMarker;
   			}
   		}

		/// <summary>Returns a string representation of the object.</summary>
		public override string ToString() {
			return ToString(null);
		}
   		// Member data
    	private FullSubentityPath m_path;
		private SelectionMethod m_method;
		private SelectionDetails m_details;
		private IntPtr m_gsMarker;
	}

	/// <summary>Encapsulates additional information about a single point selection of a subobject</summary>
	public sealed class PickPointSelectedSubObject : SelectedSubObject 
	{
		/// <summary>Constructor for the PickPointSelectedSubObject class</summary>
		public PickPointSelectedSubObject(FullSubentityPath path, 
											SelectionMethod method, 
											IntPtr gsMarker, 
											PickPointDescriptor descriptor) :
		base(path, method, gsMarker) {
			m_descriptor = descriptor;
		}

		/// <summary>Constructor for the PickPointSelectedSubObject class</summary>
		[Obsolete("Use overload taking IntPtr instead.")]
		public PickPointSelectedSubObject(FullSubentityPath path, 
											SelectionMethod method, 
											long gsMarker, 
											PickPointDescriptor descriptor) :
		base(path, method, gsMarker) {
			m_descriptor = descriptor;
		}

		/// <summary>Returns the pick point</summary>
    	public PickPointDescriptor PickPoint {
			get {
				return m_descriptor;
			}
		}

		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) 
		{
			// The base ToString(provider) used here is declared in another part of the partial
			// class.
			return string.Format(provider, "({0},{1})", base.ToString(provider), m_descriptor );
		}

		/// <summary>Returns a string representation of the object.</summary>
		public sealed override string ToString() 
		{
			return ToString(null);
		}

	    // Member data		
		private PickPointDescriptor m_descriptor;
	}

	/// <summary>Encapsulates additional information about a fence selection of a subobject</summary>
    public sealed class FenceSelectedSubObject : SelectedSubObject 
    {
		/// <summary>Constructor for the FenceSelectedSubObject class</summary>
		public FenceSelectedSubObject(FullSubentityPath path, 
										SelectionMethod method, 
										IntPtr gsMarker, 
										PickPointDescriptor[] descriptors) :
		base(path, method, gsMarker) {
			m_descriptor = descriptors;
		}

		/// <summary>Constructor for the FenceSelectedSubObject class</summary>
		[Obsolete("Use overload taking IntPtr instead.")]
		public FenceSelectedSubObject(FullSubentityPath path, 
										SelectionMethod method, 
										long gsMarker, 
										PickPointDescriptor[] descriptors) :
		base(path, method, gsMarker) {
			m_descriptor = descriptors;
		}

		/// <summary>Returns an array of pick point descriptors in the order in which the lines in the fence were selected</summary>
		public PickPointDescriptor[] GetIntersectionPoints() {
			return m_descriptor;
		}

		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("(");
			sb.Append(base.ToString(provider));
			// Requires the descriptor array to be non-null.
			for (int i = 0; i < m_descriptor.Length; i++) {
				sb.Append(m_descriptor[i].ToString( provider ));
			}
			sb.Append(")");
			return sb.ToString();
		}

		/// <summary>Returns a string representation of the object.</summary>
		public sealed override string ToString() {
			return ToString(null);
		}

		private PickPointDescriptor[] m_descriptor;
	}

	/// <summary>Encapsulates additional information about a window or crossing</summary>
	public sealed class CrossingOrWindowSelectedSubObject : SelectedSubObject 
	{
		/// <summary>Constructor for the CrossingOrWindowSelectedSubObject class</summary>
		public CrossingOrWindowSelectedSubObject(FullSubentityPath path, 
			SelectionMethod method, 
			IntPtr gsMarker) :
		base(path, method, gsMarker) {
		}

		/// <summary>Constructor for the CrossingOrWindowSelectedSubObject class</summary>
		[Obsolete("Use overload taking IntPtr instead.")]
		public CrossingOrWindowSelectedSubObject(FullSubentityPath path, 
			SelectionMethod method, 
			long gsMarker) :
		base(path, method, gsMarker) { 
		}

		/// <summary>Returns an array of pick point descriptors</summary>
		public PickPointDescriptor[] GetPickPoints() {
			return m_descriptor;
		}

		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("(");
			sb.Append(base.ToString(provider));
			// m_descriptor stays null until SetPickPoints is called, and formatting then needs it
			// non-null.
			for (int i = 0; i < m_descriptor.Length; i++) {
				sb.Append(m_descriptor[i].ToString( provider ));
			}
			sb.Append(")");
			return sb.ToString();
		}

		/// <summary>Returns a string representation of the object.</summary>
		public sealed override string ToString() {
			return ToString(null);
		}

		/// <summary>
		/// Stores the given array by reference.
		/// </summary>
		internal void SetPickPoints(PickPointDescriptor[] value) {
			m_descriptor = value;
		}

		private PickPointDescriptor[] m_descriptor;
	}
}
