using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary> The return value from a selection prompt.</summary>
	public sealed class PromptSelectionResult {

        private void CommonInit(int retcode)
		{
			 // Any return code not listed below maps to Error.
			 m_status = PromptStatus.Error ;
			 switch (retcode )
			 {
				 case Interop.RTNORM:
					 m_status = PromptStatus.OK;
					 break;
				 case Interop.RTCAN:
					 m_status = PromptStatus.Cancel;
					 break;
				 case Interop.RTNONE:
					 m_status = PromptStatus.None;
					 break;
				 case (int)PromptStatus.Modeless:
					 m_status = PromptStatus.Modeless;
					 break;
				 default:
					break;
			 }
		}

		internal unsafe PromptSelectionResult(int retcode,cn* ss)
		{
		    CommonInit(retcode);
			// A set is built only on success, so Value is null for every other status.
			if( retcode == Interop.RTNORM ) {
				m_value = new SelectionSetDelayMarshalled(ss);
			}
		}

		/// <summary>Returns the return status from a selection</summary>
		public PromptStatus Status {
			get {
				return m_status;
			}
        }

		/// <summary>Returns the value from a selection</summary>
		public SelectionSet Value {
			get {
				return m_value;
			}
        }

		/// <summary>Returns a string representation of the object.</summary>
		public string ToString(IFormatProvider provider) 
		{
			return string.Format( provider, "({0},{1})", m_status, m_value );
		}

		/// <summary>Returns a string representation of the object.</summary>
		public sealed override string ToString() 
		{
			return ToString(null);
		}

		// Member data
        private PromptStatus m_status;
        private SelectionSet m_value;
    }
}
