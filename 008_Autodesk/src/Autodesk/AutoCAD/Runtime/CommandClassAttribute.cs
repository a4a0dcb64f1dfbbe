/*
 * Repeatable assembly-level attribute that records one Type passed to its constructor and exposes
 * it as Type.
 */
using System;

namespace Autodesk.AutoCAD.Runtime
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true, Inherited=false)]
	public sealed class CommandClassAttribute : Attribute
	{
		private Type type_;
		public CommandClassAttribute(Type name)
		{
			type_ = name;
		}
		public Type Type
		{
			get
			{
				return type_;
			}
		}
	}
}
