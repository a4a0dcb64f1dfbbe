/*
 * Keeps a word of editor-input restriction bits beside the base prompt options. Each boolean
 * property below reads or toggles one bit of that word. Every write goes through InitGetFlags, so
 * options built from native pointers, which the base marks read-only, reject changes.
 * ApplyDefaults turns a native "None" reply into the default value or the default keyword.
 */
namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>
	/// Provides access to managing editor input methods that are common to all forms of prompts.
	/// Every editor option object derived from this (some exceptions of which are file options)
	/// must maintain the editor input flags.
	/// </summary>
	public abstract partial class PromptEditorOptions : PromptOptions
	{
		/// <summary>
		/// Bit set that mixes GetPointOptBits and PromptEditorOptionsStatus values. The managed
		/// constructors start it at NoNil alone, while the native constructors store the caller's
		/// word unchanged.
		/// </summary>
		private int	m_initGetFlags;


		/// <summary>
		/// The setter calls throwIfReadOnly, so every flag property setter throws
		/// InvalidOperationException on a read-only instance. The getter does no such check.
		/// </summary>
		private int InitGetFlags
		{
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
			get { return m_initGetFlags; }
			set
			{
				throwIfReadOnly();
				m_initGetFlags = value;
			}
		}
		private void CommonInit()
		{
			m_initGetFlags = (int)GetPointOptBits.NoNil;
		}


		/// <summary>
		/// Creates a new instance of the PromptOptions class.
		/// </summary>
		/// <param name="messageAndKeywords">The message to display in the command prompt.</param>
		/// <param name="globalKeywords">One or more keywords separated by space characters,
		/// that define which keywords the user may enter in response to the prompt.</param>
		protected internal PromptEditorOptions( string messageAndKeywords, string globalKeywords )
		: base( messageAndKeywords, globalKeywords )
		{
			m_initGetFlags = (int)GetPointOptBits.NoNil;
		}
		/// <summary>
		/// Creates a new instance of the PromptOptions class.
		/// </summary>
		/// <param name="message">The message to display in the command prompt.</param>
		protected internal PromptEditorOptions( string message )
		: base( message )
		{
			m_initGetFlags = (int)GetPointOptBits.NoNil;
		}


		/// <summary>
		/// The base constructor marks this instance read-only, so these flags cannot be changed
		/// after construction.
		/// </summary>
		internal unsafe PromptEditorOptions( char* promptString, int initGetFlags, char* pKeywords )
		: base( promptString, pKeywords )
		{
			m_initGetFlags = initGetFlags;
		}
		internal unsafe PromptEditorOptions( char* promptString, int initGetFlags, char* pKeywords, object defVal )
		: base( promptString, pKeywords, defVal )
		{
			m_initGetFlags = initGetFlags;
		}

		/// <summary>
		/// Passes null as the value, so the caller gets only the updated status and string. A
		/// default value, if one is set, sets the status to OK but the value itself is discarded.
		/// </summary>
		private protected unsafe void ApplyDefaults( int* retcode, string* stringResult )
		{
			ApplyDefaults( retcode, stringResult, null );
		}
		/// <summary>
		/// Does something only when the native code returned None; any other status passes through
		/// unchanged along with value. A default value wins over a default keyword. For example,
		/// with DefaultValue 10.0 the status becomes OK and 10.0 is returned. With no default value
		/// but a default keyword, stringResult takes that keyword, the status becomes Keyword, and
		/// value is returned unchanged.
		/// </summary>
		private protected unsafe object ApplyDefaults( int* retcode, string* stringResult, object value )
		{
			if ( *retcode == (int)PromptStatus.None )
			{
				if ( UseDefaultValue )
				{
					*retcode = (int)PromptStatus.OK;
					// UseDefaultValue has just confirmed the stored default is non-null, so this
					// getter's "not set" exception cannot occur here.
					return DefaultValueWorker;
				}

				// HasDefaultKeyword is false when no keyword collection exists, so reading
				// Keywords.Default below never creates an empty collection.
				if ( HasDefaultKeyword )
				{
					*stringResult = Keywords.Default;
					*retcode = (int)PromptStatus.Keyword;
				}
			}
			return value;
		}

		/// <summary>
		/// Uses inverted sense: the NoNone bit forbids the reply, so the getter is true when the
		/// bit is clear. Setting true clears the bit. AllowNegative, AllowZero and LimitsChecked
		/// follow the same pattern.
		/// </summary>
		private protected bool AllowNone
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return ( m_initGetFlags & (int)PromptEditorOptionsStatus.NoNone ) == 0; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			set
			{
				if ( value )
					InitGetFlags &= ~(int)PromptEditorOptionsStatus.NoNone;
				else
					InitGetFlags |= (int)PromptEditorOptionsStatus.NoNone;
			}
		}

		/// <summary>
		/// Uses positive sense: the property is true exactly when UseArbitraryInput is set.
		/// UseDashedLine and Only2d work the same way.
		/// </summary>
		private protected bool AllowArbitraryInput
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return ((PromptEditorOptionsStatus)m_initGetFlags & PromptEditorOptionsStatus.UseArbitraryInput) != 0; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			set
			{
				if ( value )
					InitGetFlags |= (int)PromptEditorOptionsStatus.UseArbitraryInput;
				else
					InitGetFlags &= ~(int)PromptEditorOptionsStatus.UseArbitraryInput;
			}
		}

		private protected bool AllowNegative
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return ( m_initGetFlags & (int)PromptEditorOptionsStatus.NoNegatives ) == 0; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			set
			{
				if ( value )
					InitGetFlags &= ~(int)PromptEditorOptionsStatus.NoNegatives;
				else
					InitGetFlags |= (int)PromptEditorOptionsStatus.NoNegatives;
			}
		}

		private protected bool AllowZero
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return ( m_initGetFlags & (int)PromptEditorOptionsStatus.NoZeros ) == 0; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			set
			{
				if ( value )
					InitGetFlags &= ~(int)PromptEditorOptionsStatus.NoZeros;
				else
					InitGetFlags |= (int)PromptEditorOptionsStatus.NoZeros;
			}
		}

		private protected bool UseDashedLine
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return ( m_initGetFlags & (int)PromptEditorOptionsStatus.UseDashedLine ) != 0; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			set
			{
				if ( value )
					InitGetFlags |= (int)PromptEditorOptionsStatus.UseDashedLine;
				else
					InitGetFlags &= ~(int)PromptEditorOptionsStatus.UseDashedLine;
			}
		}

		/// <summary>
		/// Default is true because neither constructor family sets NoLimCheck unless the native
		/// caller passes it in.
		/// </summary>
		private protected bool LimitsChecked
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return ( m_initGetFlags & (int)PromptEditorOptionsStatus.NoLimCheck ) == 0; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			set
			{
				if ( value )
					InitGetFlags &= ~(int)PromptEditorOptionsStatus.NoLimCheck;
				else
					InitGetFlags |= (int)PromptEditorOptionsStatus.NoLimCheck;
			}
		}

		private protected bool Only2d
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return ( m_initGetFlags & (int)PromptEditorOptionsStatus.Only2d ) != 0; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			set
			{
				if ( value )
					InitGetFlags |= (int)PromptEditorOptionsStatus.Only2d;
				else
					InitGetFlags &= ~(int)PromptEditorOptionsStatus.Only2d;
			}
		}
	}
}
