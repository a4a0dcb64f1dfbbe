using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Diagnostics;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary> Describes an entity being passed into the selection set. </summary>
	public partial class SelectedObject {

		/// <summary>
		/// The caller receives the native buffer built from the list returned by GetTypedValues.
		/// </summary>
		internal unsafe resbuf* GetResbuf() 
		{
			IntPtr buf = Marshaler.TypedValuesToResbuf(GetTypedValues().ToArray());
			return (resbuf*)buf.ToPointer();
		}

		internal unsafe List<TypedValue> GetTypedValues()
		{
			// The list is laid out for nongraphical selection, which is the only case asserted
			// for.
			Debug.Assert(m_method == SelectionMethod.NonGraphical, "Only nongraphical selection is supported.");

			// Create a List of type TypedValue as mutable data structure
			List<TypedValue> returnValue = new List<TypedValue>();

			// The output is a list-begin, method, object id, marker and list-end, in that order.
			TypedValue constructArgs = new TypedValue((int)LispDataType.ListBegin);
			returnValue.Add(constructArgs);

			TypedValue pickMethod = new TypedValue((int)LispDataType.Int16, (short)m_method);
			returnValue.Add(pickMethod);

			TypedValue id = new TypedValue((int)LispDataType.ObjectId, m_id);
			returnValue.Add(id);

			// Markers below short.MaxValue go out as Int16 and all others as Int32. For example 12
			// is written as Int16, while 40000 is written as Int32.
			long marker = (long)m_gsMarker.ToPointer();
			if (marker < short.MaxValue) {
				TypedValue typedMarker = new TypedValue((int)LispDataType.Int16, (short)marker);
				returnValue.Add(typedMarker);
			}
			else {
				// Markers beyond the int range are truncated when cast.
				TypedValue typedMarker = new TypedValue((int)LispDataType.Int32, (int)marker);
				returnValue.Add(typedMarker);
			}

			TypedValue destructArgs = new TypedValue((int)LispDataType.ListEnd);
			returnValue.Add(destructArgs);
			return returnValue;
		}

		private SelectedSubObject[] m_subentities;

		/// <summary>Constructor for the SelectedObject class</summary>
		public SelectedObject(ObjectId id, SelectedSubObject[] subSelections) {
			// Sub-entity selections have no marker, so m_gsMarker stays zero.
			m_id = id;
			m_method = SelectionMethod.SubEntity;
			m_subentities = subSelections;
		}

		/// <summary>Constructor for the SelectedObject class</summary>
		public SelectedObject(ObjectId id, 
			SelectionMethod method, 
			IntPtr gsMarker) {
			m_id = id;
			m_method = method;
			m_gsMarker = gsMarker;
		}
		
		/// <summary>Returns the ObjectId of the object</summary>
		public ObjectId ObjectId {
			get {
				return m_id;
			}
   		}

		/// <summary>Returns the method of selection</summary>
    	public SelectionMethod SelectionMethod {
			get {
				return m_method;
			}
		}

		/// <summary>Returns the graphics system marker for the selection (if any)</summary>
		[Obsolete("Use GraphicsSystemMarkerPtr instead.")]
		public unsafe long GraphicsSystemMarker {
			get {
				return (long)m_gsMarker.ToPointer();
			}
		}

		/// <summary>Returns the graphics system marker for the selection (if any)</summary>
		public IntPtr GraphicsSystemMarkerPtr {
			get {
				return m_gsMarker;
			}
   		}
   		
   		/// <summary>Optional details about this selection event</summary>
    	public SelectionDetails OptionalDetails {
			get {
				return m_details;
			}
			// Only code inside this assembly attaches details; they stay null otherwise.
			internal set {
				m_details = value;
			}
		}

		/// <summary>Returns sub selections made in this object</summary>
		public SelectedSubObject[] GetSubentities() {
			return m_subentities;
		}

		/// <summary>Returns a string representation of the object.</summary>
		public override string ToString() {
			return ToString(null);
		}

		// Member variables
		private ObjectId m_id;
    	private SelectionMethod m_method;
		private IntPtr m_gsMarker;
		private SelectionDetails m_details;
	}

	/// <summary>Represents a selected object and a pick point</summary>
	public sealed class PickPointSelectedObject : SelectedObject {
		/// <summary>Constructor for the PickPointSelectedObject class</summary>
		public PickPointSelectedObject(ObjectId id, 
											SelectionMethod method, 
											IntPtr gsMarker, 
											PickPointDescriptor descriptor) :
		base(id, method, gsMarker) {
			m_descriptor = descriptor;
		}

		/// <summary>Constructor for the PickPointSelectedObject class</summary>
		[Obsolete("Use overload taking IntPtr instead.")]
		public PickPointSelectedObject(ObjectId id, 
											SelectionMethod method, 
											long gsMarker, 
											PickPointDescriptor descriptor) :
		base(id, method, gsMarker) {
			m_descriptor = descriptor;
		}

		/// <summary>Returns a pick point descriptor this object</summary>
		public PickPointDescriptor PickPoint {
			get {
				return m_descriptor;
			}
		}

		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) {
			return string.Format(provider,"({0},{1})", base.ToString(provider), m_descriptor );
		}

		/// <summary>Returns a string representation of the object.</summary>
		public sealed override string ToString() {
			return ToString(null);
		}

		// Member data
		private PickPointDescriptor m_descriptor;
	}

	/// <summary>Represents a SelectedObject and an array of pick points encountered during the selection</summary>
	public sealed class FenceSelectedObject : SelectedObject {
		/// <summary>Constructor for the FenceSelectedObject class</summary>
		public FenceSelectedObject(ObjectId id, 
									SelectionMethod method, 
									IntPtr gsMarker, 
									PickPointDescriptor[] descriptors) :
		base(id, method, gsMarker) {
			m_descriptor = descriptors;
		}

		/// <summary>Constructor for the FenceSelectedObject class</summary>
		[Obsolete("Use overload taking IntPtr instead.")]
		public FenceSelectedObject(ObjectId id, 
									SelectionMethod method, 
									long gsMarker, 
									PickPointDescriptor[] descriptors) :
		base(id, method, gsMarker) {
			m_descriptor = descriptors;
		}

		/// <summary>Returns an array of pick point descriptors in the order in which the lines in the fence were selected</summary>
		public PickPointDescriptor[] GetIntersectionPoints() {
			return m_descriptor;
		}

		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) 
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("(");
			sb.Append(base.ToString(provider));
			for (int i = 0; i < m_descriptor.Length; i++) 
			{
				sb.Append(m_descriptor[i].ToString(provider));
			}
			sb.Append(")");
			return sb.ToString();
		}

		/// <summary>Returns a string representation of the object.</summary>
		public sealed override string ToString() 
		{
			return ToString(null);
		}

		// Member data
		private PickPointDescriptor[] m_descriptor;
	}

	/// <summary>Represents a SelectedObject and a set of crossing or window points</summary>
	public sealed class CrossingOrWindowSelectedObject : SelectedObject {
		/// <summary>Constructor for the CrossingOrWindowSelectedObject class</summary>
		public CrossingOrWindowSelectedObject(ObjectId id, 
			SelectionMethod method, 
			IntPtr gsMarker) :
		base(id, method, gsMarker) {
		}

		/// <summary>Constructor for the CrossingOrWindowSelectedObject class</summary>
		[Obsolete("Use overload taking IntPtr instead.")]
		public CrossingOrWindowSelectedObject(ObjectId id, 
			SelectionMethod method, 
			long gsMarker) :
		base(id, method, gsMarker) { 
		}

		/// <summary>Returns an array describing the crossing as a window</summary>
		public PickPointDescriptor[] GetPickPoints() {
			return m_descriptor;
		}

		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) 
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("(");
			sb.Append(base.ToString(provider));

			// m_descriptor is null until SetPickPoints is called.
			for (int i = 0; i < m_descriptor.Length; i++) 
			{
				sb.Append(m_descriptor[i].ToString(provider));
			}
			sb.Append(")");
			return sb.ToString();
		}

		/// <summary>Returns a string representation of the object.</summary>
		public sealed override string ToString() 
		{
			return ToString(null);
		}

		/// <summary>
		/// Stores the given array by reference.
		/// </summary>
		internal void SetPickPoints(PickPointDescriptor[] value) {
			m_descriptor = value;
		}

		// Member data
		private PickPointDescriptor[] m_descriptor;
	}
}
