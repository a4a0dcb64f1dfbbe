/*
 * Repeatable method attribute that records a command's global name, plus an optional group,
 * localized name id, flags, context-menu extension type, help file and help topic. Its seven
 * constructors differ only in which of these values they accept. Every field that is not passed is
 * set to null. The read-only properties return the stored values unchanged and also satisfy
 * ICommandLineCallable.
 */
using System;

namespace Autodesk.AutoCAD.Runtime
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=true, Inherited=false)]
	public sealed class CommandMethodAttribute : Attribute, ICommandLineCallable
	{
		private string m_groupName;
		private string m_globalName;
		private string m_localizedNameId;
		private CommandFlags m_flags;
		private Type m_contextMenuExtensionType;
		private string m_helpFileName;
		private string m_helpTopic;
		/// <summary>
		/// With only a global name, the command has no group, no localized name id and no help
		/// information.
		/// </summary>
		public CommandMethodAttribute(string globalName)
		{
			m_groupName = null;
			m_globalName = globalName;
			m_localizedNameId = null;
			// Only this constructor picks the flags itself; every other constructor takes them
			// from the caller.
			m_flags = CommandFlags.Modal;
			m_contextMenuExtensionType = null;
			m_helpFileName = null;
			m_helpTopic = null;
		}
		public CommandMethodAttribute(string globalName, CommandFlags flags)
		{
			m_groupName = null;
			m_globalName = globalName;
			m_localizedNameId = null;
			m_flags = flags;
			m_contextMenuExtensionType = null;
			m_helpFileName = null;
			m_helpTopic = null;
		}
		public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags)
		{
			m_groupName = groupName;
			m_globalName = globalName;
			m_localizedNameId = null;
			m_flags = flags;
			m_contextMenuExtensionType = null;
			m_helpFileName = null;
			m_helpTopic = null;
		}
		public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags)
		{
			m_groupName = groupName;
			m_globalName = globalName;
			m_localizedNameId = localizedNameId;
			m_flags = flags;
			m_contextMenuExtensionType = null;
			m_helpFileName = null;
			m_helpTopic = null;
		}
		public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags, Type contextMenuExtensionType)
		{
			m_groupName = groupName;
			m_globalName = globalName;
			m_localizedNameId = localizedNameId;
			m_flags = flags;
			m_contextMenuExtensionType = contextMenuExtensionType;
			m_helpFileName = null;
			m_helpTopic = null;
		}
		/// <summary>
		/// This overload and the Type overload share their first four parameters, so the static
		/// type of the fifth argument decides which one is called. A literal null in that position
		/// is ambiguous unless it is cast.
		/// </summary>
		public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags, string helpTopic)
		{
			m_groupName = groupName;
			m_globalName = globalName;
			m_localizedNameId = localizedNameId;
			m_flags = flags;
			m_contextMenuExtensionType = null;
			m_helpFileName = null;
			m_helpTopic = helpTopic;
		}
		/// <summary>
		/// This is the only constructor that sets HelpFileName; in every other form it stays null.
		/// </summary>
		public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags, Type contextMenuExtensionType, string helpFileName, string helpTopic)
		{
			m_groupName = groupName;
			m_globalName = globalName;
			m_localizedNameId = localizedNameId;
			m_flags = flags;
			m_contextMenuExtensionType = contextMenuExtensionType;
			m_helpFileName = helpFileName;
			m_helpTopic = helpTopic;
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
		public string GroupName
		{
			get
			{
				return m_groupName;
			}
		}
		public CommandFlags Flags
		{
			get
			{
				return m_flags;
			}
		}
		public Type ContextMenuExtensionType
		{
			get
			{
				return m_contextMenuExtensionType;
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
