/*
 * Attribute for classes that carries one name string, set once at construction and read back
 * through Name.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
	using System;

	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
	public sealed class ConfigurationSectionNameAttribute : Attribute
	{
		private string m_name;
		public ConfigurationSectionNameAttribute(string name)
		{
			m_name = name;
		}

		public string Name
		{
			get{ return m_name; }
		}
	}
}
