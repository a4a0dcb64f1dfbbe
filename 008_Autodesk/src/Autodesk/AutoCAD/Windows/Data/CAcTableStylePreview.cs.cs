/*
 * Declares opaque value types whose StructLayout Size reserves a fixed byte count for a native
 * object without exposing its fields, plus two small command records. PropertySetter pairs a value
 * name with two CommandInfo entries, and CommandInfo carries a command string with two flags. Both
 * records are read-only after construction, because their fields are set only in constructors and
 * read only through getters.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// Size = 336 makes this struct occupy 336 bytes even though it declares one 8-byte field, so the
/// whole block moves as a unit; the single field only sets alignment.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 336)]
[DebugInfoInPDB]
[MiscellaneousBits(0x40)]
public struct CAcTableStylePreview
{
	private long storage;
}

[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(0x41)]
[StructLayout(LayoutKind.Sequential, Size = 56)]
public struct AcDiColor
{
	private long storage;
}

[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(0x41)]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct AcDiLayerFilter
{
	private long storage;
}

/// <summary>
/// Size = 20 is not a multiple of 8, so an int field is used here; its 4-byte alignment fits the
/// declared size.
/// </summary>
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(0x41)]
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct AcDiLineWeight
{
	private int storage;
}

[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(0x41)]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct AcDiDbObject
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 20)]
[DebugInfoInPDB]
[MiscellaneousBits(0x41)]
internal struct AcDiTransparency
{
	private int storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(0x40)]
internal struct AcDiViewport
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
internal struct AcGeTol
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
[DebugInfoInPDB]
[MiscellaneousBits(0x40)]
internal struct ViewportReactor
{
	private long storage;
}

namespace Autodesk.AutoCAD.Windows.Data
{
    internal struct PropertySetter
    {
		private string msValueName;
		private CommandInfo mCommand1;
		private CommandInfo mCommand2;
		/// <summary>
		/// Stores the name and both commands exactly as given, with no null check, so a null name
		/// comes back unchanged from ValueName.
		/// </summary>
		public PropertySetter(string sValueName, CommandInfo command1, CommandInfo command2)
		{
			msValueName = sValueName;
			mCommand1 = command1;
			mCommand2 = command2;
		}
		public string ValueName
		{
			get
			{
				return msValueName;
			}
		}
		public CommandInfo Command1
		{
			get
			{
				return mCommand1;
			}
		}
		public CommandInfo Command2
		{
			get
			{
				return mCommand2;
			}
		}
	}

    internal struct CommandInfo
    {
		private string msCommand;
		private bool mbRemoveSpace;
		private bool mbIsMenuMacro;

		/// <summary>
		/// MarshalAs U1 makes each bool cross to native code as one byte rather than the default
		/// four-byte Win32 BOOL, matching the return marshaling on the getters below.
		/// </summary>
		public CommandInfo(string sCommand, [MarshalAs(UnmanagedType.U1)] bool bRemoveSpace, [MarshalAs(UnmanagedType.U1)] bool bIsMenuMacro)
		{
			msCommand = sCommand;
			mbRemoveSpace = bRemoveSpace;
			mbIsMenuMacro = bIsMenuMacro;
		}

		public string Command
		{
			get
			{
				return msCommand;
			}
		}
		public bool RemoveSpace
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return mbRemoveSpace;
			}
		}
		public bool IsMenuMacro
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return mbIsMenuMacro;
			}
		}
	}
}
