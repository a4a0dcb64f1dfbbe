/*
 * Event data holding one profile name; only code in this assembly can construct it.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
	using System;

	public sealed class ProfileEventArgs : EventArgs
	{
		private string m_profileName;
		internal ProfileEventArgs(string profileName)
		{
			m_profileName = profileName;
		}

		public string ProfileName
		{
			get{ return m_profileName; }
		}
	}
}
