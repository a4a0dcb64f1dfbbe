/*
 * Collects pairs of startup tool names and command names in two parallel lists, where the same
 * index in each list forms one pair.
 */
using System;
using System.Collections.Generic;
namespace Autodesk.AutoCAD.Internal
{
	public class StartupToolsEventArgs : EventArgs
	{
		internal List<string> m_startupTools;

		internal List<string> m_startupCommands;

		public void Add(string toolName, string commandName)
		{
			// Both strings must be non-null and non-empty; otherwise ArgumentException is thrown
			// and nothing is added.
			if (!string.IsNullOrEmpty(toolName) && !string.IsNullOrEmpty(commandName))
			{
				// Both lists are created together on the first valid Add, so they stay null until
				// then.
				if (m_startupTools == null)
				{
					m_startupTools = new List<string>();
					m_startupCommands = new List<string>();
				}
				m_startupTools.Add(toolName);
				m_startupCommands.Add(commandName);
				GC.KeepAlive(this);
			}
			else
			{
				throw new ArgumentException();
			}
		}
	}
}
