/*
 * Handles exceptions from invoking a command method: if the inner exception's base is managed, it
 * is wrapped and rethrown as a native exception through the stored command class, and Filter
 * returns true; otherwise it returns false.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Runtime
{
	/// <internal />
	internal class TargetInvocationSEHExceptionFilter : Autodesk.AutoCAD.Runtime.ExceptionFilter
	{
		public unsafe TargetInvocationSEHExceptionFilter(
			AcMgCommandClass* pCmdClass,
			MethodInfo method,
			[ MarshalAs(UnmanagedType.U1) ]
			bool bLispFunction
			)
		{
			m_pCmdClass		= pCmdClass;
			m_method		= method;
			m_bLispFunction	= bLispFunction;
			// Result starts at 1, and nothing in this class changes it.
			m_result		= 1;
		}
		public int Result
		{
			get { return m_result; }
		}
		[ return: MarshalAs(UnmanagedType.U1) ]
		protected override bool Filter(System.Exception ex)
		{
			// Starts true, so an exception without an inner exception is accepted as is.
			bool bResult = true;
			System.Exception exinner = ex.InnerException;
			if(null == exinner)
			{
				return bResult;
			}
			if(UnhandledExceptionFilter.IsManagedException(exinner.GetBaseException()))
			{
				ManagedExceptionMarshalled ex2 = new ManagedExceptionMarshalled(exinner);
				unsafe
				{
					m_pCmdClass->ThrowNativeException(ex2.NativeObject);
				}
			}
			else
			{
				bResult = false;
			}
			return bResult;
		}
		private unsafe AcMgCommandClass* m_pCmdClass;
		private MethodInfo m_method;
		private bool m_bLispFunction;
		private int m_result;
	}
}
