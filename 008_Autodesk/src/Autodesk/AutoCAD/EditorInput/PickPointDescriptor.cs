using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>Describes a pick point where a selection starts</summary>
    public struct PickPointDescriptor
    {
		///<summary>Constructor for the PickPointDescriptor class</summary>
		public PickPointDescriptor(PickPointKind kind, Point3d pointOnLine, Vector3d direction) {
			m_kind = kind;
			m_point = pointOnLine;
			m_direction = direction;
	    }

		/// <summary>The kind of pick point being described</summary>
		public PickPointKind Kind {
			get {
				return m_kind;
			}
	   	}

		/// <summary>Required a point where the pick occurred</summary>
    	public Point3d PointOnLine {
			get {
				return m_point;
			}
	    }

		/// <summary>Required for window/crossing selections, where a vector defines the direction of the fence.</summary>
		public Vector3d Direction {
			get {
				return m_direction;
			}
   		}
   		
		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider)  {
			// A null provider falls back to the current culture.
			return string.Format( provider, "({0},{1},{2})", m_kind, m_point, m_direction );
		}

		/// <summary>Returns a string representation of the object.</summary>
		public override string ToString() 
		{
			return ToString(null);
		}
		
		/// <summary>Returns true if a is equal to b within tolerance</summary>
		[return:MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj) 
		{
			if (!(obj is PickPointDescriptor)) return false;
			PickPointDescriptor a = (PickPointDescriptor)obj;
			// Equality is tolerance-based, so it is not transitive; two descriptors can each equal
			// a third without equalling each other.
			return this.IsEqualTo(a, Tolerance.Global);
		}
		
		/// <summary>Returns true if a is equal to this within tolerance</summary>
		[return:MarshalAs(UnmanagedType.U1)]
		public bool IsEqualTo(PickPointDescriptor a) 
		{
			return IsEqualTo(a, Tolerance.Global);
		}
		
		/// <summary>Returns true if a is equal to this within tolerance</summary>
		[return:MarshalAs(UnmanagedType.U1)]
		public bool IsEqualTo(PickPointDescriptor a, Tolerance tolerance) {
			// Kind must match exactly, while direction and point are compared within the
			// tolerance.
			return ( m_kind == a.m_kind && 
		         m_direction.IsEqualTo( a.m_direction, tolerance) &&
		         m_point.IsEqualTo( a.m_point, tolerance) );
	   	}

		/// <summary>Returns true if the objects are not equal</summary>
		[return:MarshalAs(UnmanagedType.U1)]
		public static bool operator !=( PickPointDescriptor a, PickPointDescriptor b ) {
			return !a.IsEqualTo( b, Tolerance.Global );
	   	}

		/// <summary>Returns true if the objects are equal</summary>
		[return:MarshalAs(UnmanagedType.U1)]
		public static bool operator ==( PickPointDescriptor a, PickPointDescriptor b ) {
			return a.IsEqualTo( b, Tolerance.Global );
	   	}

		/// <summary>Returns the hash code</summary>
		public override int GetHashCode() 
		{
			// Equal descriptors within tolerance may still give different hash codes, so these
			// values are unsuitable as dictionary or hash set keys.
			return base.GetHashCode();
		}

		// Member data
		private PickPointKind m_kind;
		private Point3d m_point;
		private Vector3d m_direction;
	}
}
