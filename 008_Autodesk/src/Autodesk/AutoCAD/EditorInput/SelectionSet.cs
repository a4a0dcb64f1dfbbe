using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsSystem;

namespace Autodesk.AutoCAD.EditorInput 
{
	/// <summary>Abstract base class for a SelectionSet</summary>
	public abstract partial class SelectionSet : ICollection, System.IDisposable {

		/// <summary>Serializes the collection into an array of ObjectIds</summary>
		public abstract ObjectId[] GetObjectIds();

		
		/// <summary>Abstract class that returns an IEnumerator interface that allows the caller to
		/// iterate over the collection</summary>
		public abstract IEnumerator GetEnumerator();
		
		/// <summary>Returns the number of items in the selection set</summary> 
		public abstract Int32 Count { get; }
		
		/// <summary>Indexer for the SelectionSet class implemented through the array operator</summary>
		public abstract SelectedObject this[int index] { get; }


		/// <summary>Copies the selected objects into an array, starting at the given index.</summary>
		public void CopyTo(SelectedObject[] array, int index) {
			// The target needs room for Count items from index onward; otherwise indexing throws
			// partway and leaves the array partly filled.
			for( int i=0; i < Count; ++i ) {
				array[ i+index ] = this[i];
			}
		}
		void ICollection.CopyTo(Array array, int index) {
			for( int i=0; i < Count; ++i ) {
   				array.SetValue(this[i], i+index);
			}
		}

		/// <summary>Constructor for the SelectionSet class</summary>
		protected SelectionSet() {
		}

		/// <summary>Creates a SelectionSet based on an array of objects</summary>
		public static SelectionSet FromObjectIds(ObjectId[] ids) {
			// A null id array gives a null selection set instead of an exception.
			if (ids == null)
				return null;
			return new SelectionSetDelayMarshalled(ids);
		}

  		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) 
		{
			StringBuilder buf = new StringBuilder();
			buf.Append("(");
			for (int i = 0; i < Count; i++) 
			{
				buf.Append(this[i].ToString(provider));
			}
			buf.Append(")");
			return buf.ToString();
		}

		/// <summary>Returns a string representation of the object.</summary>
		public override string ToString() 
		{
			return ToString(null);
		}

		/// <summary>Protected virtual function to facilitate Disposing an object.   Derived classes should
		///override this and call SelectionSet.Dispose() at the end of the method.</summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool unmanaged)
		{
		}
		
		/// <summary>Deletes an object. Can be called explicitly.</summary>
		public void Dispose()
		{
			// No need to set some "Disposed" flag - remove the
			// finalizer entry, thus preventing the GC from
			// accessing it.
			
			Dispose(true);
			// Suppressing finalization after an explicit Dispose stops the unmanaged release from
			// running a second time.
			System.GC.SuppressFinalize(this);
		}

		/// <summary>Synchronized access to the SelectionSet from-managed-code implementation</summary>
		public virtual Object SyncRoot {
			// Returns null, so callers cannot lock on it.
			get {
				return null;
			}
		}

		/// <summary>Returns whether or not the from-managed-code (C#, VB, etc) version of the SelectionSet is thread-safe</summary>
		public virtual bool IsSynchronized {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return false;
			}
		}
	}

	/// <summary>Encapsulates an unmanaged AdsName that represents
	/// a selection set. The class converts between the list
	/// style return value (short, long, etc) to an array
	/// of objects.</summary>
	public sealed partial class SelectionSetDelayMarshalled : SelectionSet 
 	{
		internal override AdsName GetAdsName() {
			// A zero name1 means no native name is held, so the base name is used.
			if (m_adsName.name1 != 0)
				return m_adsName;
			return base.GetAdsName();
		}

		/// <summary>The AdsName object encapsulates an entity name
		/// structure as defined by ObjectARX for unmanaged code</summary>
		public AdsName Name {
			get {
				return m_adsName;
			}
		}
		
		/// <summary> returns the number of entities in the
		/// selection set</summary> 
		public override Int32 Count {
			get {
				return m_count;
			}
   		}
   		
		/// <summary>Returns an IEnumerator interface that allows the caller to
		/// iterate over the collection</summary>
   		public override IEnumerator GetEnumerator() {
			return new SelectedObjectEnumerator(this);
		}

		/// <summary>
		/// The set is removed from the unmanaged resource tracking first, then every field is
		/// zeroed, so Count reads 0 and the name reads empty afterwards.
		/// </summary>
		private void InternalDispose() {
			Autodesk.AutoCAD.ApplicationServices.Application.UnmanagedResources.RemoveSelectionSet(this);
			m_adsName.name1 = 0;
			m_adsName.name2 = 0;
			m_imp = null;
			m_ids = null;
			m_count = 0;
		}

		/// <summary>Used internally to implement the Garbage Collector dispose function.</summary>
		protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)]bool unmanaged)
		{
			// In managed code, we cannot free unmanaged resources inside
			// a finalizer.
			if (unmanaged) 
			{
				// The finally block makes sure the base cleanup still runs if InternalDispose
				// throws.
				try {
					InternalDispose();
				} finally {
					base.Dispose(true);
				}
			}
			else 
			{
				// The finalizer path leaves the native set alone.
				base.Dispose(false);
			}
		}
		// Data members
		private ArrayList m_imp;
		private ObjectId[] m_ids;
		private Int32 m_count;
		private AdsName m_adsName;
    }
    
	/// <summary>A disposable SelectionSet object</summary>
    public sealed partial class DisposableSelectionSet : System.IDisposable {
		/// <summary>Constructor for the DisposableSelection set class</summary>
		public DisposableSelectionSet(SelectionSetDelayMarshalled selectionSet) 
		{
			// Only the native name is copied; the source set is not kept.
			AdsName name = selectionSet.Name;
			m_adsName = name;
		}

		/// <summary>Protected version of the dispose function used to implement garbage collection</summary>
		protected void Dispose([MarshalAs(UnmanagedType.U1)]bool unmanaged)
		{
			// In managed code, we cannot free unmanaged resources inside
			// a finalizer.
			if (unmanaged) {
				// Native freeing only happens on an explicit Dispose.
				FreeSelectionSet();
			}
		}

		/// <summary>Destroys the SelectionSet object</summary>
		public void Dispose()
		{    	  
			// No need to set some "Disposed" flag - remove the
			// finalizer entry, thus preventing the GC from
			// accessing it.

			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		// Member data
		private AdsName m_adsName;
    }

	/// <summary>Encapsulates an unmanaged AcEdSelectionSet object in a SelectionSet derived class</summary>
    internal sealed partial class SelectionSetEventContextMarshalled : SelectionSet 
    {
		private unsafe AcEdSelectionSetService *m_selSetService;
		private ObjectId[] m_ids;
		private bool m_bIsSubSelectionIndex;

		private void FreeSelectionSet() 
		{
		}

		/// <summary>Returns the number of items in the selection set</summary>
		public override int Count {
			get {
				// Throws if m_ids is null.
				return m_ids.Length;
			}
		}

		/// <summary>Returns an IEnumerator interface that allows the caller to
		/// iterate over the collection</summary>
		public sealed override IEnumerator GetEnumerator() {
			return new SelectedObjectEnumerator(this);
		}

		/// <summary>Serializes the collection to an erray of ObjectIds</summary>
		public sealed override ObjectId[] GetObjectIds() {
			return m_ids;
		}

		/// <summary>Used internally to implement the Garbage Collector dispose function.</summary>
		protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)]bool unmanaged)
		{
			// In managed code, we cannot free unmanaged resources inside
			// a finalizer.
			if (unmanaged) 
			{
				try {
					FreeSelectionSet();
				} finally {
					base.Dispose(true);
				}
			}
			else 
			{
				base.Dispose(false);
			}
		}
    }
}
