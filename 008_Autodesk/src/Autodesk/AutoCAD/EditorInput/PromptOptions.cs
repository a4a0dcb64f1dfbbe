using System;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>
	/// Provides centralized management of parameters passed to an AutoCAD user input request.
	/// Depending on the type of input to be requested, there are well-defined derived classes
	/// that provide specialized methods for setting or modifying values for some of the parameters.
	/// The base class provides methods that are common to any user input, whether from the keyboard
	/// entry or input from within the main drawing area.
	/// </summary>
	/// <remarks>
	/// <p>One uses this class to set the prompt message and set or modify parameters that are
	/// commonly used to acquire input values, whatever the type, from the editor. Derived class
	/// methods provide refinement for each individual type.</p>
	/// <p>A <see cref="PromptResult"/> object is passed to this class in the DoIt() method,
	/// indicating the user's success or failure during the input request. The <see cref="PromptStatus"/>
	/// property of the PromptResult indicates the result of the request and the <paramref name="#default#"/>
	/// character in the Message property represents the user input.</p>
	/// </remarks>
	/// <example>
	/// <para>The following example illustrates the process of obtaining a distance value from the editor using
	/// the <see cref="PromptDistanceOptions"/> and <see cref="PromptDoubleResult"/> classes.</para>
	/// <code>
	/// PromptDistanceOptions pdo = new PromptDistanceOptions("\nSpecify diameter: ");
	/// pdo.AllowNegative = false;
	/// pdo.Only2d = true;
	/// pdo.AllowZero = false;
	/// pdo.UseDefaultValue = true;
	/// pdo.DefaultValue = 10.0;
	/// PromptDoubleResult pr = AcAp.DocumentManager.MdiActiveDocument.Editor.GetDistance(pdo);
	/// if (pr.Status == PromptStatus.OK) 
	///	Console.WriteLine("distance = " + pr.Value.ToString());
	/// </code>
	/// <para>This illustrates the setup and result acquisition using the editor's method
	/// GetDistance, and the derived class PromptDistanceOptions, and prompting for a distance
	/// value to be entered by a keyboard or pick (two points).</para>
	/// <para>The result status indicates the result of the request. The result value indicates the
	/// distance entered or calculated from two picked points. If "none"
	/// instead of a distance is entered, the returned value is stored as a default which can be
	/// substituted into a calculation, instead of the returned result.</para>
	/// </example>
	public abstract class PromptOptions
	{
		private string			m_message;
		private KeywordCollection m_keywords;
		private bool			m_readOnly;
		private bool			m_appendKeywords;
		private object			m_defaultValue;


		/// <summary>
		/// Options built from native pointers are read-only. Every setter that checks m_readOnly
		/// throws InvalidOperationException afterwards. Keywords are parsed only when a keyword
		/// pointer is given; otherwise the Keywords getter creates an empty collection on first
		/// use.
		/// </summary>
		private unsafe void CommonInitReadOnly( char* promptString, char* pKeywords, object defVal )
		{
			m_message = new string( promptString );
			m_readOnly = true;
			m_appendKeywords = true;
			m_defaultValue = defVal;

			if ( pKeywords != null )
				m_keywords = new KeywordCollection( pKeywords );
		}
		private void CommonInit( string message )
		{
			m_message = message;
			m_keywords = null;
			m_readOnly = false;
			m_appendKeywords = true;
			m_defaultValue = null;
		}


		/// <summary>
		/// Creates a new instance of the PromptOptions class.
		/// </summary>
		/// <param name="messageAndKeywords">The message to display in the command prompt.</param>
		/// <param name="globalKeywords">One or more keywords separated by space characters,
		/// that define which keywords the user may enter in response to the prompt.</param>
		protected internal PromptOptions( string messageAndKeywords, string globalKeywords )
		{
			// The fields are set first so that m_readOnly is false when SetMessageAndKeywords
			// runs, since that method throws if it is true.
			m_message = null;
			m_keywords = null;
			m_readOnly = false;
			m_appendKeywords = true;
			m_defaultValue = null;
			
			SetMessageAndKeywords( messageAndKeywords, globalKeywords );
		}
		/// <summary>
		/// Creates a new instance of the PromptOptions class.
		/// </summary>
		/// <param name="message">The message to display in the command prompt.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "message")]
		protected internal PromptOptions( string message )
		{
			m_message = message;
			m_keywords = null;
			m_readOnly = false;
			m_appendKeywords = true;
			m_defaultValue = null;

			// A null message fails construction with ArgumentException, not ArgumentNullException.
			if ( message == null )
				throw new ArgumentException();
		}


		internal unsafe PromptOptions( char* promptString, char* pKeywords )
		{
			CommonInitReadOnly( promptString, pKeywords, null );
		}
		internal unsafe PromptOptions( char* promptString, char* pKeywords, object defVal )
		{
			CommonInitReadOnly( promptString, pKeywords, defVal );
		}
		/// <summary>
		/// Removes any trailing run of spaces and colons in any mix. "Pick point: " and "Pick point
		/// : :" both become "Pick point". A null message throws NullReferenceException.
		/// </summary>
		internal static string TrimTrailingCharacters(string message)
		{
			return message.TrimEnd(' ', ':');
		}


		private protected void throwIfReadOnly()
		{
			if ( m_readOnly )
				throw new System.InvalidOperationException();
		}
		/// <summary>
		/// Reads true exactly when a default object is stored. Setting true changes nothing by
		/// itself; a default becomes active only when DefaultValueWorker is given a non-null value.
		/// Setting false discards the stored default.
		/// </summary>
		private protected bool UseDefaultValue
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return m_defaultValue != null; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				if ( m_readOnly )
					throw new System.InvalidOperationException();
				if ( !value )
					m_defaultValue = null;
			}
		}
		/// <summary>
		/// Check UseDefaultValue before reading, because the getter throws NullReferenceException
		/// when no default is stored. Assigning null has the same effect as setting UseDefaultValue
		/// to false.
		/// </summary>
		private protected object DefaultValueWorker
		{
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
			get
			{
				object value = m_defaultValue;
				if ( value == null )
					throw new NullReferenceException( "DefaultValue is not set." );
				return value;
			}
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
			set
			{
				if ( m_readOnly )
					throw new System.InvalidOperationException();
				m_defaultValue = value;
			}
		}
		/// <summary>
		/// Reads the field rather than the Keywords property, so this check never creates an empty
		/// collection.
		/// </summary>
		private protected bool HasDefaultKeyword
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return m_keywords != null && m_keywords.Default != null; }
		}

		/// <summary>
		/// Gets the current prompt message that was specified through one of the contructors or
		/// the SetMessageAndKeywords method, with keywords appended if specified as such, to the
		/// message -- whether it's using the Keywords property or calculated from a call to
		/// GetKeywordsDisplayString.
		/// </summary>
		/// <returns>The prompt message, including keywords if specified.</returns>
		protected internal string FormatPrompt()
		{
			StringBuilder formatedPromptAndKeywords;
			// The message's own trailing spaces and colons are dropped because ": " is appended
			// once at the end. With no keywords, message "Specify diameter: " and default 10.0
			// give "Specify diameter <10>: " under the base GetDefaultValueString. A null Message
			// throws here.
			var trimmedMessage = Message.TrimEnd(' ', ':');

			// Reading Keywords creates an empty collection when none exists, so after formatting
			// m_keywords is never null.
			var keywords = Keywords;

			string keywordDisplayString = keywords?.GetDisplayString(m_defaultValue != null);
			// Keywords are shown only when appending is on and the collection returns a non-null
			// display string.
			if( m_appendKeywords && keywordDisplayString != null )
			{
				// The capacity is only a starting size. The default text and ": " appended later
				// may grow the builder.
				formatedPromptAndKeywords = new StringBuilder( keywordDisplayString.Length + trimmedMessage.Length + 2 );
				formatedPromptAndKeywords.AppendFormat( "{0} {1}", trimmedMessage, keywordDisplayString );
			}
			else
				formatedPromptAndKeywords = new StringBuilder( trimmedMessage );

			if (m_defaultValue != null)
				formatedPromptAndKeywords.AppendFormat(" <{0}>", GetDefaultValueString());

			formatedPromptAndKeywords.Append( ": " );

			// An empty message with keywords starts with the separator space. TrimStart removes it
			// so the prompt begins with the keywords.
			return formatedPromptAndKeywords.ToString().TrimStart( ' ' );
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		protected internal virtual string GetDefaultValueString()
		{
			// Derived options may override this to format their own default. The base form uses
			// the object's ToString, so a double follows the current culture.
			object value = m_defaultValue;
			if ( value == null )
				throw new NullReferenceException( "DefaultValue is not set." );
			return value.ToString();
		}

		/// <summary>
		/// Passes the information specified through one of the constructors or the
		/// SetMessageAndKeywords method to the Editor prompt method.
		/// </summary>
		/// <returns>The <see cref="PromptResult"/> containing the status of the prompt
		/// request and the user input string result (typically a keyword string).</returns>
		protected internal virtual PromptResult DoIt()
		{
			return null;
		}

		
		/// <summary>
		/// Adds a keyword string or multiple comma-delimited or space delimited keywords, to the
		/// keyword list.
		/// </summary>
		/// <param name="messageAndKeywords">The message to display at the editor prompt that may
		/// include a trailing set of local keywords.</param>
		/// <param name="globalKeywords">A set of global keywords that may be associated with the message.</param>
		public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
		{
			// Replaces both the message and the whole keyword collection, so keywords added
			// earlier through Keywords are discarded. Read-only options throw before any parsing.
			if (m_readOnly)
				throw new InvalidOperationException();

			var parser = new PromptParser();
			parser.Parse( messageAndKeywords, globalKeywords );

			m_message = parser.Prompt;
			m_keywords = parser.Keywords;
		}

		/// <summary>
		/// Gets a value indicating the state of the PromptOptions. If the PromptOptions was created
		/// refered to by an unmanaged pointer, this property returns true, and the Message,
		/// UseKeywords, and UseDefaults properties are disabled.
		/// </summary>
		public bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return m_readOnly; }
		}


		/// <summary>
		/// Gets or sets the message to display at the editor prompt along with any keywords that may
		/// be associated with this prompt.
		/// </summary>
		/// <remarks>
		/// <p>Using this property is a quick way to set the prompt message. Remember that local keywords
		/// for this message must be separated from the message by a +"<font color="blue">\0</font>"
		/// character, which can also be used within the message string. See the method
		/// <see cref="SetMessageAndKeywords" /> for additional details on specifying keywords for an
		/// editor prompt.</p>
		/// <p>If keywords are to be appended to the prompt whenever it's shown, the
		/// <see cref="AppendKeywordsToMessage" /> property can be used to automate this process.</p>
		/// </remarks>
		public string Message
		{
			get { return m_message; }
			set 
			{
				if ( m_readOnly )
					throw new InvalidOperationException();
				// Unlike the constructor, this setter accepts null, and FormatPrompt then throws
				// when it trims the message.
				m_message = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating that the PromptOptions object should automatically append the
		/// KeywordsDisplayString to the end of the Message when the prompt is built and before the request
		/// is passed to the editor. If the PromptOptions was created as unmanaged this property is
		/// disabled.
		/// </summary>
		public bool AppendKeywordsToMessage
		{
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			get { return m_appendKeywords; }
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]

			set
			{
				if ( m_readOnly )
					throw new InvalidOperationException();
				m_appendKeywords = value;
			}
		}

		/// <summary>
		/// Gets the keywords object for the prompt message. This object can be used to set keywords
		/// for the message request, and can be appended to the prompt so it's displayed to the user.
		/// See the topic <see cref="SetMessageAndKeywords" /> for details on setting keywords.
		/// </summary>
		/// <returns>
		/// An instance of <see cref="KeywordCollection"/> class that's pointed to by the PromptOptions object.
		/// </returns>
		public KeywordCollection Keywords
		{
			get
			{
				// The collection is created on first read with no read-only check, so even
				// read-only options gain an empty collection here.
				if ( m_keywords == null )
					m_keywords = new KeywordCollection();
				return m_keywords;
			}
		}
	}
}
