/*
 * Repeatable method attribute, implementing ICondition, that stores a file name given at
 * construction.
 */
using System;

namespace Autodesk.AutoCAD.Runtime
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=true, Inherited=false)]
	public sealed partial class FileExistsConditionAttribute : Attribute , ICondition
	{
		private string m_fileName;
		public FileExistsConditionAttribute(string fileName)
		{
			m_fileName = fileName;
		}
	}
}
