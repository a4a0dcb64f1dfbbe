using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary> Describes options to PromptSelectionOptions
	///</summary>
	public sealed partial class PromptSelectionOptions {
		///<summary>Constructor</summary>
		public PromptSelectionOptions() {
		}

		/// <summary>
		/// Builds options from the native control string; each ":X" token found anywhere in it sets
		/// one flag, and absent tokens leave the flag false. Tokens may appear in any order or be
		/// repeated.
		/// </summary>
		internal unsafe PromptSelectionOptions(char* pPrompt, 
											   int initGetFlags, 
											   char* pKeywords, 
											   char* pSSControls) {
			// Keywords stay null when none are passed, and the Keywords getter then creates an
			// empty collection.
			if (pKeywords != null) {
				m_keywords = new KeywordCollection(pKeywords);
            }
			// pSSControls is read as a null-terminated string, so it must point at valid text; the
			// prompt and init flags are not kept.
			string strControls = new string(pSSControls);
			// ":D" lets the same object be added more than once.
			if (strControls.IndexOf(":D")>=0) {
				m_allowDuplicates = true;
			}
			if (strControls.IndexOf(":A")>=0) {
				// Only one object can be picked in space -- allows the
				// selection of both a proxy and a placeholder
				m_singlePickInSpace = true;
			}			
			if (strControls.IndexOf(":E")>=0) {
				m_everythingInAperture = true;
			}						
			if (strControls.IndexOf(":N")>=0) {
				m_prepareOptionalDetails = true;
			}
			if (strControls.IndexOf(":S")>=0) {
				m_singleOnly = true;
			}
			if (strControls.IndexOf(":U")>=0) {
				m_allowSubSelections = true;
			}
			if (strControls.IndexOf(":V")>=0) {
				m_forceSubSelections = true;
			}
			if (strControls.IndexOf(":L")>=0) {
				m_rejectObjectsOnLockedLayers= true;
			}
			if (strControls.IndexOf(":C")>=0) {
				m_rejectObjectInNonCurrentSpace = true;
			}
			if (strControls.IndexOf(":P")>=0) {
            	m_rejectPaperspaceViewport = true;
			}
		}
		/// <summary>
		/// A null message stays null; any other message is trimmed and gets ": " appended, so
		/// "Select objects" becomes "Select objects: ".
		/// </summary>
		internal static string NormalizeMessage(string message) {
			if (message == null)
				return null;
			return PromptOptions.TrimTrailingCharacters(message) + ": ";
		}

		///<summary>Sets a Keyword</summary>
		public void SetKeywords(string keywords, string globalKeywords) {
			// Only keywords are accepted here; if the parsed text yields any prompt text, the call
			// throws and the current keywords are left unchanged.
			PromptParser parser = new PromptParser();
			parser.Parse(keywords, globalKeywords);
			if (parser.Prompt.Length > 0) {
				throw new ArgumentException("Cannot set a prompt in PromptSelectionOptions");
			}
			m_keywords = parser.Keywords;
		}

		///<summary>Event fires when unknown keyboard input occurs during a selection.
		/// Only a single handler is supported.</summary>
		public event SelectionTextInputEventHandler UnknownInput {
			// A second handler is refused with InvalidOperationException, so the field only ever
			// holds zero or one delegate.
			add {
				if (m_unknownInputEvent != null) {
					throw new InvalidOperationException();
				}
				m_unknownInputEvent = (SelectionTextInputEventHandler)Delegate.Combine(
					m_unknownInputEvent, 
					(SelectionTextInputEventHandler )value);
			}
			// Removing the only handler sets the field back to null, which lets a new handler be
			// added afterwards.
			remove {
				m_unknownInputEvent = (SelectionTextInputEventHandler)Delegate.Remove(
					m_unknownInputEvent, 
					(SelectionTextInputEventHandler )value);
			}
		}

		///<summary>Event fires when a keyword is supplied.
		/// Only a single handler is supported.</summary>
		public event SelectionTextInputEventHandler KeywordInput {
			// Same single-handler rule as UnknownInput: adding while a handler is attached throws.
			add {
				if (m_keywordInputEvent != null) {
					throw new InvalidOperationException();
				}
				m_keywordInputEvent = (SelectionTextInputEventHandler)Delegate.Combine( 
					m_keywordInputEvent, 
					(SelectionTextInputEventHandler )value);
			}
			remove {
				m_keywordInputEvent = (SelectionTextInputEventHandler)Delegate.Remove(
					m_keywordInputEvent, 
					(SelectionTextInputEventHandler)value);
			}
		}

		///<summary>Gets/Sets the message used when addding an item.</summary>
		public string MessageForAdding {
			get {
				return m_msgAdding;
			}
			set {
				m_msgAdding = value;
			}
		}

		///<summary>Gets/Sets the message used when removing an item.</summary>
		public string MessageForRemoval {
			get {
				return m_msgRemoval;
			}
			set {
				m_msgRemoval = value;
			}
		}

		///<summary>Restricts solid selection so that only one of the objects in
		///a block can be selected. This is useful when both overlapped objects are ARX entities</summary>
		public bool SinglePickInSpace {
			// Booleans are marshalled as one byte to match the native bool size.
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_singlePickInSpace;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_singlePickInSpace = value;
			}
		}

		///<summary>Allows the same item to be added multiple times to the selection set.
		///By default, duplicate items are only added once</summary>
		public bool AllowDuplicates {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_allowDuplicates;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_allowDuplicates = value;
			}
		}

		///<summary>Selects every object within the pick aperture.</summary>
		public bool SelectEverythingInAperture {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_everythingInAperture;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_everythingInAperture = value;
			}
		}

		///<summary>Returns the keywords associated with a selection.</summary>
		public KeywordCollection Keywords {
			// The empty collection is cached, so later calls return the same instance and any
			// keywords added to it are kept.
			get {
				// normalize the return value so that we don't return null.
				if (m_keywords == null)
					m_keywords = new KeywordCollection();
				return m_keywords;
			}
		}

		///<summary>Indicates that extra information about where a subobject were 
		///selected should be gathered. This information is returned in the 
		///SubselectedObject type.</summary>
		public bool PrepareOptionalDetails {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_prepareOptionalDetails;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_prepareOptionalDetails = value;
			}
		}

		///<summary>Indicates that only one entity or subentity can be selected at a time</summary>
		public bool SingleOnly {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_singleOnly;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_singleOnly = value;
			}
		}

		/// <summary>
		/// Set from the ":U" control token.
		/// </summary>
		public bool AllowSubSelections {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_allowSubSelections;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_allowSubSelections = value;
			}
		}

		/// <summary>
		/// Set from the ":V" control token.
		/// </summary>
		public bool ForceSubSelections {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_forceSubSelections;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_forceSubSelections = value;
			}
		}

		///<summary>Do not select entities on locked layers.</summary>
		public bool RejectObjectsOnLockedLayers {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_rejectObjectsOnLockedLayers;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_rejectObjectsOnLockedLayers = value;
			}
		}

		///<summary>Do not select entities from a non-current space</summary>
		public bool RejectObjectsFromNonCurrentSpace {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_rejectObjectInNonCurrentSpace;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_rejectObjectInNonCurrentSpace = value;
			}
		}

		///<summary>Reject viewport objects in paperspace</summary>
		public bool RejectPaperspaceViewport {
			[return:MarshalAs(UnmanagedType.U1)]
			get {
				return m_rejectPaperspaceViewport;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set {
				m_rejectPaperspaceViewport = value;
			}
		}

		// Member variables
		private string m_msgAdding;
		private string m_msgRemoval;
		private SelectionTextInputEventHandler m_unknownInputEvent;
		private SelectionTextInputEventHandler m_keywordInputEvent;

		private bool m_singlePickInSpace;
		private bool m_allowDuplicates;
		private bool m_everythingInAperture;
		private bool m_prepareOptionalDetails;
		private bool m_singleOnly;
		private bool m_allowSubSelections;
		private bool m_forceSubSelections;
		private bool m_rejectObjectsOnLockedLayers;
		private bool m_rejectObjectInNonCurrentSpace;
		private bool m_rejectPaperspaceViewport;
		private KeywordCollection m_keywords;
	}
}
