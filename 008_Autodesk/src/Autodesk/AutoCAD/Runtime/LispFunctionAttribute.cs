/*
 * Repeatable method attribute that records a global name and, optionally, a localized name id, a
 * help file and a help topic. It implements ICommandLineCallable with explicit members whose
 * values are fixed: no group, no context-menu type, and CommandFlags.Defun. A caller reading
 * through that interface therefore gets the same values for every instance. Constructor arguments
 * that are not supplied leave their fields null.
 */
using System;

namespace Autodesk.AutoCAD.Runtime
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=true, Inherited=false)]
	public sealed class LispFunctionAttribute : Attribute
	,
		ICommandLineCallable
	{
		private string m_globalName;
		private string m_localizedNameId;
		private string m_helpFileName;
		private string m_helpTopic;
		#region ICommandLineCallable Members

		string ICommandLineCallable.GroupName
		{
			get
			{
				return null;
			}
		}

		CommandFlags ICommandLineCallable.Flags
		{
			get
			{
				// The flag is fixed here, unlike CommandMethodAttribute, where flags come from the
				// constructor.
				return CommandFlags.Defun;
			}
		}

		System.Type ICommandLineCallable.ContextMenuExtensionType
		{
			get
			{
				return null;
			}
		}

		#endregion

		/// <summary>
		/// The help file stays null here; only the four-argument form sets it.
		/// </summary>
		public LispFunctionAttribute(string globalName, string localizedNameId, string helpTopic)
		{
			m_globalName = globalName;
			m_localizedNameId = localizedNameId;
			m_helpTopic = helpTopic;
		}
		public LispFunctionAttribute(string globalName, string localizedNameId, string helpFileName, string helpTopic)
		{
			m_globalName = globalName;
			m_localizedNameId = localizedNameId;
			m_helpFileName = helpFileName;
			m_helpTopic = helpTopic;
		}
		public LispFunctionAttribute(string globalName, string localizedNameId)
		{
			m_globalName = globalName;
			m_localizedNameId = localizedNameId;
		}
		public LispFunctionAttribute(string globalName)
		{
			m_globalName = globalName;
		}
		public string GlobalName
		{
			get
			{
				return m_globalName;
			}
		}
		public string LocalizedNameId
		{
			get
			{
				return m_localizedNameId;
			}
		}
		public string HelpFileName
		{
			get
			{
				return m_helpFileName;
			}
		}
		public string HelpTopic
		{
			get
			{
				return m_helpTopic;
			}
		}
	}
}
