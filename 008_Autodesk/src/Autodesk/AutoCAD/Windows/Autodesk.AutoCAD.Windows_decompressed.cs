/*
 * Declares the enums, delegate types, interfaces and one struct shared across three namespaces;
 * nothing here runs logic of its own. Enums marked Flags hold bit values meant to be OR-ed
 * together, while the rest are plain choices, several of which skip values or start away from
 * zero. The delegates fix the signatures of event handlers and callbacks. The data interfaces
 * describe a pattern where an item opens a transaction with an OpenMode, the caller reads Item,
 * commits, and then disposes the transaction.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Windows
{
	/// <summary>
	/// Members are single bits meant to be OR-ed together. No member uses 1, 0x100 or 0x4000, so
	/// those bits give no named style.
	/// </summary>
	[Flags]
	public enum PaletteSetStyles
	{
		ShowAutoHideButton = 2,
		ShowPropertiesMenu = 4,
		ShowCloseButton = 8,
		NameEditable = 0x10,
		Snappable = 0x20,
		ShowTabForSingle = 0x40,
		UsePaletteNameAsTitleForSingle = 0x80,
		SingleRowDock = 0x200,
		Notify = 0x400,
		SingleRowNoVertResize = 0x800,
		SingleColDock = 0x1000,
		OpacityEnabled = 0x2000,
		NoTitleBar = 0x8000,
		PauseAutoRollupForChildModalDialog = 0x10000
	}

	public enum PaletteSetTitleBarLocation
	{
		Left,
		Right
	}

	public delegate void DocumentWindowLoadedEventHandler(object sender, EventArgs e);

	public delegate void DocumentWindowUpdatedEventHandler(object sender, EventArgs e);

	public delegate void InfoToolbarMoveDelegate();

	public delegate void InfoToolbarResizeTo(int width);

	public delegate void PaletteActivatedEventHandler(object sender, PaletteActivatedEventArgs e);

	public delegate void PaletteAddContextMenuEventHandler(object sender, PaletteAddContextMenuEventArgs e);

	public delegate void PaletteEnterSizeMoveEventHandler(object sender, PaletteEnterSizeMoveEventArgs e);

	public delegate void PalettePersistEventHandler(object sender, PalettePersistEventArgs e);

	public delegate void PaletteSetDestroyEventHandler(object sender, EventArgs e);

	public delegate void PaletteSetFocusedEventHandler(object sender, PaletteSetFocusedEventArgs e);

	public delegate void PaletteSetHelpEventHandler(object sender, PaletteSetHelpEventArgs e);

	public enum IconType
	{
		None,
		Information,
		Critical,
		Warning
	}

	public delegate void PaletteSetMoveEventHandler(object sender, PaletteSetMoveEventArgs e);

	/// <summary>
	/// There is no zero member, so default(PaneStyles) has no name. Normal is a single bit like the
	/// others and can be combined with them.
	/// </summary>
	[Flags]
	public enum PaneStyles
	{
		NoBorders = 1,
		PopOut = 2,
		Stretch = 4,
		Normal = 8,
		Command = 0x10,
		PopUp = 0x20
	}

	public delegate void PaletteSetShowDockBarEventHandler(object sender, PaletteShowDockBarEventArgs e);

	public delegate void StatusBarMouseDownEventHandler(object sender, StatusBarMouseDownEventArgs e);

	/// <summary>
	/// Values 2 and 3 are unnamed, so casting 2 to this type gives a value whose ToString() is just
	/// "2".
	/// </summary>
	public enum StateEventIndex
	{
		Hide = 0,
		Show = 1,
		ThemeChange = 4
	}

	public delegate void PaletteSetSizeEventHandler(object sender, PaletteSetSizeEventArgs e);

	public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

	public delegate void PaletteSetTitleBarLocationChangeEventHandler(object sender, EventArgs e);

	/// <summary>
	/// The sides sit in bits 0x1000 to 0x8000, so Left | Top is 0x3000. HasFlag(None) is true for
	/// every value because None is zero, so test for no side with equality instead.
	/// </summary>
	[Flags]
	public enum DockSides
	{
		Left = 0x1000,
		Top = 0x2000,
		Right = 0x4000,
		Bottom = 0x8000,
		None = 0
	}

	public delegate void TrayItemBubbleWindowClosedEventHandler(object sender, TrayItemBubbleWindowClosedEventArgs e);

	/// <summary>
	/// Value 6 has no member.
	/// </summary>
	public enum TrayItemBubbleWindowCloseReason
	{
		FailedToCreate = 0,
		NoIcons = 1,
		NoNotifications = 2,
		ClosedByUser = 3,
		TimedOut = 4,
		HyperlinkClicked = 5,
		DocumentDeactivated = 7
	}

	/// <summary>
	/// Members take implicit values from ModeMacro = 0 up to All = 24. Inserting a member anywhere
	/// before All shifts every value after it.
	/// </summary>
	public enum DefaultPane
	{
		ModeMacro,
		CursorCoordinates,
		Snap,
		Grid,
		Ortho,
		Polar,
		ObjectTrack,
		LineWeight,
		PaperModel,
		Paper,
		Model,
		ObjectSnap,
		Float,
		Table,
		Spacer,
		ViewportMaximizePrevious,
		ViewportMaximize,
		ViewportMaximizeNext,
		DynamicInput,
		DynamicUcs,
		LayoutModelIcons,
		ModelIcon,
		LayoutIcon,
		LayoutMoreIcon,
		All
	}
}

namespace Autodesk.AutoCAD.Windows.Data
{
	/// <summary>
	/// CommandSysvar is zero, meaning no bit is set. HasFlag(CommandSysvar) is therefore true for
	/// any value, so checking for it needs an equality comparison.
	/// </summary>
	[Flags]
	public enum AutoCorrectType
	{
		CommandSysvar = 0,
		InternalCommand = 1
	}

	[Flags]
	public enum CommandCompletionType
	{
		Command = 1,
		Keyword = 2,
		File = 4
	}

	public delegate DataItem DataItemFactoryMethod(FullSubentityPath objId, object wrapper);

	public delegate void DisposingEventHandler(object sender, EventArgs e);

	public delegate void ExtendedPropertyEventHandler(object sender, ExtendedPropertyEventArgs e);

	/// <summary>
	/// The handler returns Task&lt;bool&gt;, so callers must await it to get the result.
	/// </summary>
	public delegate Task<bool> IConstraintsChangedHandler(SelectionConstraintsChangedEventArgs args);

	/// <summary>
	/// The transaction returned by StartTransaction is IDisposable, so a caller reads Item, calls
	/// Commit, and disposes it, for example with a using block.
	/// </summary>
	public interface IDataItem
	{
		ObjectId ObjectId { get; }

		IDataItemTransaction StartTransaction(OpenMode mode);
	}

	/// <summary>
	/// Maps in both directions between a native object pointer and a managed NewDataItem. Both
	/// overloads take or return raw pointers, so callers need an unsafe context.
	/// </summary>
	internal interface IDataItemCache
	{
		unsafe global::AcDiDynamicObject* GetItem(NewDataItem dataitem);

		unsafe NewDataItem GetItem(global::AcDiDynamicObject* item);
	}

	public interface IDataItemTransaction : IDisposable
	{
		object Item { get; }

		void Commit();
	}

	public interface IInvalidateProperty
	{
		void InvalidateProperty(string propertyName);
	}

	/// <summary>
	/// Read-only, string-keyed indexer with no setter.
	/// </summary>
	public interface ILookup<T>
	{
		T this[string key] { get; }
	}

	public interface INamedValue
	{
		string Name { get; }

		object Value { get; }
	}

	public interface INotifyCollectionItemsChanged
	{
		event NotifyCollectionItemsChangedEventHandler ItemsChanged;
	}

	/// <summary>
	/// Unlike INamedValue, Value here can also be set.
	/// </summary>
	internal interface ITrueValueAble
	{
		object Value { get; set; }
	}

	/// <summary>
	/// Options combine bitwise, so AutoComplete | MidString is 0x11. None (0) means no option is
	/// set.
	/// </summary>
	[Flags]
	public enum InputSearchOptions
	{
		None = 0,
		AutoComplete = 1,
		AutoCorrect = 2,
		SysvarSearch = 4,
		ContentSearch = 8,
		MidString = 0x10
	}

	/// <summary>
	/// Values start at 1, so default(LineSpacingTypes) (0) is unnamed. String conversion goes
	/// through the TypeConverter named in the attribute.
	/// </summary>
	[TypeConverter(typeof(LineSpacingTypesEnumConverter))]
	public enum LineSpacingTypes
	{
		LineSpacingExactly = 1,
		LineSpacingAtLeast,
		LineSpacingMultiple
	}

	/// <summary>
	/// Default is the bit 4, not zero, so a value can be Default and Recording at once (6).
	/// </summary>
	[Flags]
	public enum NavStatus
	{
		None = 0,
		Paused = 1,
		Recording = 2,
		Default = 4
	}

	public delegate void NotifyCollectionItemsChangedEventHandler(object sender, NotifyCollectionItemsChangedEventArgs e);

	/// <summary>
	/// Values 1 to 9 run row by row, top to bottom. Row is (v - 1) / 3 and column is (v - 1) % 3,
	/// so MiddleRight (6) gives row 1, column 2.
	/// </summary>
	public enum IPEAttachmentPoint
	{
		TopLeft = 1,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	public enum IPEColumnType
	{
		NoColumns,
		StaticColumns,
		DynamicColumns
	}

	public enum IPEDynamicColumnType
	{
		DynamicAutoHeight,
		DynamicManualHeight
	}

	public enum IPEEditorSettings
	{
		AlwaysDisplayWysiwyg,
		ShowToolbar,
		ShowRuler,
		OpaqueBackground,
		CheckSpelling
	}

	public enum IPEFlowAlignmentType
	{
		FlowBase,
		FlowCenter,
		FlowTop
	}

	public enum IPENumberingType
	{
		NumberingOff,
		NumberingBullet,
		NumberingNumber,
		NumberingLetterLower,
		NumberingLetterUpper,
		NumberingLettered
	}

	public enum IPEParagraphAlignmentType
	{
		AlignmentDefault,
		AlignmentLeft,
		AlignmentCenter,
		AlignmentRight,
		AlignmentJustify,
		AlignmentDistribute,
		/// <summary>
		/// Equals 6, the number of members before it.
		/// </summary>
		NumAlignmentTypes
	}

	public enum IPEStaticColumnType
	{
		/// <summary>
		/// Each value equals its column count, from 1 to 6.
		/// </summary>
		OneColumn = 1,
		TwoColumns,
		ThreeColumns,
		FourColumns,
		FiveColumns,
		SixColumns
	}

	public interface INamedImageProvider
	{
		ImageSource GetNamedImage(string objectName);
	}

	public enum PatPatternCategory
	{
		/// <summary>
		/// kInvalid is -1, and the remaining members run from 0 to 4.
		/// </summary>
		kInvalid = -1,
		kPredef,
		kUserdef,
		kCustomdef,
		kSolid_fill,
		kISOdef
	}
}

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
	public enum ContextMenuMode
	{
		/// <summary>
		/// ContextNone is -1, so the real modes start at 0.
		/// </summary>
		ContextNone = -1,
		ContextMenuPaletteTool,
		ContextMenuEditorImage,
		ContextMenuPaletteBackground,
		ContextMenuPaletteSetTab,
		ContextMenuPaletteSetCaption,
		ContextMenuPaletteSetOptionButton
	}

	/// <summary>
	/// The tool arrives boxed as a ValueType, and the caller must unbox it to its concrete struct
	/// type.
	/// </summary>
	public delegate void DragHandler(ValueType pTool, uint dwKeyState, TPOperationFlag tpOperationFlag);

	public delegate void DropPointHandler(Point3d point);

	public enum ExecutionContext
	{
		LeftButtonClicked = 0,
		DroppedInDrawing = 1
	}

	public delegate void PickHandler(ValueType pTool, uint dwKeyState, TPOperationFlag tpOperationFlag, int nIndex);

	public enum ReturnStatus
	{
		ContextMenuShow = 0,
		ContextMenuHide = 1,
		ExecutionCanceled = 2,
		ExecutionCancelRejected = 3,
		ContextMenuUpdatePalette = 4
	}

	/// <summary>
	/// Values are powers of two, but without a Flags attribute ToString() does not print
	/// combinations by name.
	/// </summary>
	public enum TPOperationFlag
	{
		Pick = 1,
		Drag = 2,
		ContextMenu = 4
	}

	/// <summary>
	/// Fields are public and mutable. A default instance has Guid.Empty and null strings.
	/// </summary>
	public struct ToolItemInfo
	{
		public Guid ItemId;

		public string Name;

		public string Description;
	}
}
