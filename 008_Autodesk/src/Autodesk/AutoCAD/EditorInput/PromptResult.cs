using System;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>
	/// Summary description for PromptResult.
	/// </summary>
	public class PromptResult
	{
		private PromptStatus	m_status;
		private string			m_stringResult;


		/// <summary>
		/// Copies the native null-terminated text into a managed string, so the caller's buffer may
		/// be released once this returns. The status is cast by numeric value from the native
		/// return code.
		/// </summary>
		internal unsafe PromptResult( int retcode, char* stringResult )
		{
			m_status = (PromptStatus)retcode;
			m_stringResult = new string( stringResult );
		}
		internal PromptResult( PromptStatus status, string result )
		{
			m_status = status;
			m_stringResult = result;
		}

		internal void SetStatus( PromptStatus value )
		{
			m_status = value;
		}
		internal void SetStringResult( string value )
		{
			m_stringResult = value;
		}
		/// <summary>
		/// The result types shown here do not override this, so any value set through it must be a
		/// string. Another type throws InvalidCastException, while null is stored as is.
		/// </summary>
		internal virtual void SetValue( object value )
		{
			m_stringResult = (string)value;
		}

		public PromptStatus Status
		{
			get { return m_status; }
		}

		public string StringResult
		{
			get { return m_stringResult; }
		}


		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status and the StringResult
		/// values.
		/// </summary>
		/// <param name="provider">Format provider</param>
		/// <returns>String representation of received result</returns>
		public string ToString( IFormatProvider provider)
		{
			// The status prints by its enum name. A null provider selects the current culture, and
			// a null StringResult prints as empty, giving for example "(OK,)".
			return string.Format
			(
				provider, 
				"({0},{1})", 
				m_status, 
				m_stringResult
			);
		}
		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status and the StringResult
		/// values.
		/// </summary>
		/// <returns>String representation of The result</returns>
		public override string ToString()
		{
			return ToString(null);
		}
	}

	/// <summary>
	/// Contains the user-supplied input, in the form of a <see cref="Point3d"/> representing a point,
	/// which is returned by the <see cref="Editor.GetPoint(PromptPointOptions)"/> method, along with some
	/// status information regarding the results of the prompt.
	/// </summary>
	public sealed partial class PromptPointResult : PromptResult
	{
		private Geometry.Point3d	m_value;


		internal PromptPointResult( PromptStatus status, string result, Geometry.Point3d value )
		: base( status, result )
		{
			m_value = value;
		}

		/// <summary>
		/// The user input in the form of a Point3d.
		/// </summary>
		public Geometry.Point3d Value
		{
			get { return m_value; }
		}


		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, and
		/// point values.
		/// </summary>
		/// <param name="provider">Format provider</param>
		/// <returns>String representation of received result</returns>
		public string ToString( IFormatProvider provider)
		{
			// The base text is nested, so the output reads "((status,text),point)". This overload
			// is not virtual. Called through a PromptResult reference it gives only the base form,
			// while ToString() always gives the full one.
			return string.Format( provider, "({0},{1})", base.ToString(provider), m_value );
		}
		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, and
		/// point values.
		/// </summary>
		/// <returns>String representation of received result</returns>
		public override sealed string ToString()
		{
			return ToString(null);
		}
	}

	/// <summary>
	/// Contains the user-supplied input, in the form of a <see cref="Double"/> representing a distance
	/// or angle, which is returned by the <see cref="Editor.GetDistance(PromptDistanceOptions)"/> or the
	/// <see cref="Editor.GetAngle(PromptAngleOptions)"/> method, along with
	/// some status information regarding the results of the prompt.
	/// </summary>
	public sealed partial class PromptDoubleResult : PromptResult
	{
		private double m_value;


		internal PromptDoubleResult( PromptStatus status, string result, double value )
		: base( status, result )
		{
			m_value = value;
		}
		/// <summary>
		/// Builds the result from a raw native return code. Value is kept only when the code equals
		/// OK; for any other status Value stays 0. The code is cast without a range check, so an
		/// unknown number becomes an unnamed PromptStatus.
		/// </summary>
		internal PromptDoubleResult( int retcode, string stringResult, double value )
		: base( (PromptStatus)retcode, stringResult )
		{
			if ( retcode == (int)PromptStatus.OK )
				m_value = value;
		}

		/// <summary>
		/// The user input in the form of a double.
		/// </summary>
		public double Value
		{
			get { return m_value; }
		}


		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, and
		/// double values.
		/// </summary>
		/// <param name="provider">Format provider</param>
		/// <returns>String representation of received result</returns>
		public string ToString( IFormatProvider provider)
		{
			return string.Format( provider, "({0},{1})", base.ToString(provider), m_value );
		}
		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, and
		/// double values.
		/// </summary>
		/// <returns>String representation of received result</returns>
		public override sealed string ToString()
		{
			return ToString(null);
		}
	}

	/// <summary>
	/// Contains the user-supplied input, in the form of an <see cref="Int32"/> value representing a number,
	/// which is returned by the <see cref="Editor.GetInteger(PromptIntegerOptions)"/> method, along with
	/// some status information regarding the results of the prompt.
	/// </summary>
	public sealed class PromptIntegerResult : PromptResult
	{
		private int m_value;


		internal PromptIntegerResult( PromptStatus status, string result, int value )
		: base( status, result )
		{
			m_value = value;
		}
		/// <summary>
		/// Same rule as the double result: Value is set only on OK and stays 0 for any other
		/// status.
		/// </summary>
		internal PromptIntegerResult( int retcode, string stringResult, int value )
		: base( (PromptStatus)retcode, stringResult )
		{
			if ( retcode == (int)PromptStatus.OK )
				m_value = value;
		}

		/// <summary>
		/// The user input in the form of an integer.
		/// </summary>
		public int Value
		{
			get { return m_value; }
		}


		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, and
		/// integer values.
		/// </summary>
		/// <param name="provider">Format provider</param>
		/// <returns>String representation of received result</returns>
		public string ToString( IFormatProvider provider)
		{
			return string.Format( provider, "({0},{1})", base.ToString(provider), m_value );
		}
		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, and
		/// integer values.
		/// </summary>
		/// <returns>String representation of received result</returns>
		public override sealed string ToString()
		{
			return ToString(null);
		}
	}

	/// <summary>
	/// Contains the user-supplied input, in the form of an <see cref="Autodesk.AutoCAD.DatabaseServices.ObjectId"/>
	/// and a <see cref="Point3d"/> indicating the pick point within the entity,
	/// which is returned by the <see cref="Editor.GetEntity(PromptEntityOptions)"/> method
	/// and similar methods related to entity selection, along with some status information
	/// regarding the results of the prompt.
	/// </summary>
	public class PromptEntityResult : PromptResult
	{
		private Autodesk.AutoCAD.DatabaseServices.ObjectId	m_value;
		private Geometry.Point3d							m_pickPoint;


		internal PromptEntityResult( PromptStatus status, string result, Autodesk.AutoCAD.DatabaseServices.ObjectId value, Geometry.Point3d pickPoint )
		: base( status, result )
		{
			m_value = value;
			m_pickPoint = pickPoint;
		}

		/// <summary>
		/// The ObjectId of the selected entity.
		/// </summary>
		public Autodesk.AutoCAD.DatabaseServices.ObjectId ObjectId
		{
			get { return m_value; }
		}
		/// <summary>
		/// The point on the selected entity that the user picked.
		/// </summary>
		public Geometry.Point3d PickedPoint
		{
			get { return m_pickPoint; }
		}


		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, ObjectId,
		/// and point values.
		/// </summary>
		/// <param name="provider">Format provider</param>
		/// <returns>String representation of received result</returns>
		public string ToString( IFormatProvider provider)
		{
			return string.Format( provider, "({0},{1},{2})", base.ToString(provider), m_value, m_pickPoint );
		}
		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, ObjectId,
		/// and point values.
		/// </summary>
		/// <returns>String representation of received result</returns>
		public override string ToString()
		{
			return ToString(null);
		}
	}

	/// <summary>
	/// Contains the user-supplied input, in the form of an <see cref="Autodesk.AutoCAD.DatabaseServices.ObjectId"/>,
	/// a <see cref="Point3d"/> indicating the pick point within the entity,
	/// a <see cref="Matrix3d"/> containing the accumulated transformation matrices of the nested entity,
	/// and an array of <see cref="Autodesk.AutoCAD.DatabaseServices.ObjectId"/> values indicating the
	/// containers the entity exists within -- innermost to outermost,
	/// which is returned by the <see cref="Editor.GetNestedEntity(PromptNestedEntityOptions)"/> method
	/// and similar methods related to entity selection, along with some status information
	/// regarding the results of the prompt.
	/// </summary>
	public sealed class PromptNestedEntityResult : PromptEntityResult
	{
		private Geometry.Matrix3d						m_mat;
		private Autodesk.AutoCAD.DatabaseServices.ObjectId[]	m_containers;


		internal PromptNestedEntityResult( PromptStatus status, string result, Autodesk.AutoCAD.DatabaseServices.ObjectId value, Geometry.Point3d pickPoint, Geometry.Matrix3d mat, Autodesk.AutoCAD.DatabaseServices.ObjectId[] containers )
		: base( status, result, value, pickPoint )
		{
			m_mat = mat;
			// The containers array is stored by reference, and GetContainers returns that same
			// array. Changes a caller makes to it are seen by every later caller. The order is
			// innermost container first.
			m_containers = containers;
		}

		/// <summary>
		/// The Matrix3d containing the accumulated transformation matrices of the nested entity.
		/// </summary>
		public Geometry.Matrix3d Transform
		{
			get { return m_mat; }
		}
		/// <summary>
		/// Gets the nested entity's containers -- innermost to outermost.
		/// </summary>
		public Autodesk.AutoCAD.DatabaseServices.ObjectId[] GetContainers()
		{
			return m_containers;
		}


		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, Transform,
		/// and Containers values.
		/// </summary>
		/// <param name="provider">Format provider</param>
		/// <returns>String representation of received result</returns>
		public string ToString( IFormatProvider provider)
		{
			// The base part comes from PromptEntityResult, so the full text reads
			// "(((status,text),id,point),matrix,containers)".
			return string.Format( provider, "({0},{1},{2})", base.ToString(provider), m_mat.ToString(provider), m_containers );
		}
		/// <summary>
		/// Create a string representation of the result
		/// consisting of the Status, StringResult, Transform,
		/// and Containers values.
		/// </summary>
		/// <returns>String representation of received result</returns>
		public override sealed string ToString()
		{
			return ToString(null);
		}
	}

	/// <summary>
	/// Summary description for PromptFileNameResult.
	/// </summary>
	public partial class PromptFileNameResult : PromptResult
	{
		private bool m_readOnly;
		private string[] m_files;


		internal PromptFileNameResult( PromptStatus status, string result )
		: base( status, result )
		{
		}

		public bool ReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return m_readOnly; }
		}

		public string ToString( IFormatProvider provider)
		{
			return null;
		}
		public override string ToString()
		{
			return ToString(null);
		}
	}
}
