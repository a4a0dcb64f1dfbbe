/*
 * Managed wrapper around a native palette set. Properties and methods read the native pointer
 * through GetImpObj and forward to native calls, and most then call GC.KeepAlive so the wrapper
 * stays reachable until the native call returns. Each event keeps its handlers in a private
 * delegate field. When the first handler is added or the last one is removed, the accessor passes
 * that event's own integer value to the same native call. The native side calls the internal Fire
 * methods, which build the event arguments and invoke the stored handlers. Themed icons are passed
 * to native code and also cached in four fields, and palettes are reached by index as new Palette
 * wrappers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows.Palettes;
using Autodesk.Windows.Themes;

namespace Autodesk.AutoCAD.Windows
{
	[WrapperAttribute("AdUiPaletteSet")]
	public partial class PaletteSet : Window, ICollection
	{
		/// <summary>
		/// Reinterprets the base UnmanagedObject handle as the native palette-set pointer. Every
		/// native call in this class gets its pointer here.
		/// </summary>
		internal unsafe AcMgPaletteSet* GetImpObj()
		{
			IntPtr value = base.UnmanagedObject;
			void* result = value.ToPointer();
			System.GC.KeepAlive(this);
			return (AcMgPaletteSet*)result;
		}

		/// <summary>
		/// Auto-delete is cleared before Dispose runs, so the cleared setting is already in place
		/// when the wrapper is disposed.
		/// </summary>
		internal void Disconnect()
		{
			Interop.SetAutoDelete(this, false);
			if (this != null)
			{
				((IDisposable)this).Dispose();
			}
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Called from native code and from OnPaletteSettingsPropertyChanged. No arguments object
		/// is created when nothing is subscribed.
		/// </summary>
		internal void FireStateChange(StateEventIndex value)
		{
			if (m_pStateEvent != null)
			{
				PaletteSetStateEventArgs e = new PaletteSetStateEventArgs(value);
				m_pStateEvent(this, e);
			}
		}

		/// <summary>
		/// The old-window pointer is not used. The arguments object is created even when there are
		/// no handlers.
		/// </summary>
		internal unsafe void FireSetFocus(CWnd* pOldWnd)
		{
			PaletteSetFocusedEventArgs e = new PaletteSetFocusedEventArgs();
			if (m_pFocusedEvent != null)
			{
				m_pFocusedEvent(this, e);
			}
		}

		/// <summary>
		/// Passes both raw pixel sizes and sizes divided by the desktop window's scale. For
		/// example, cx 300 at scale.X 1.5 gives a device-independent width of 200.
		/// </summary>
		internal void FireSizeChange(int cx, int cy)
		{
			if (m_pSizeEvent != null)
			{
				unsafe
				{
					System.Windows.Vector scale = Window.GetDeviceIndependentScale(new IntPtr((void*)Module1.GetDesktopWindow()));
					PaletteSetSizeEventArgs e = new PaletteSetSizeEventArgs(cx, cy, (double)cx / scale.X, (double)cy / scale.Y);
					m_pSizeEvent(this, e);
				}
			}
		}

		internal void FireMoved(int x, int y)
		{
			if (m_pMovedEvent != null)
			{
				PaletteSetMoveEventArgs e = new PaletteSetMoveEventArgs(x, y);
				m_pMovedEvent(this, e);
			}
		}

		internal void FireTitleBarLocationChange()
		{
			EventArgs e = new EventArgs();
			if (m_pTitleBarLocationChanged != null)
			{
				m_pTitleBarLocationChanged(this, e);
			}
		}

		/// <summary>
		/// Each non-null native palette pointer is wrapped in a new Palette, and a null pointer
		/// stays null. Handlers therefore get fresh wrapper objects on every call.
		/// </summary>
		internal unsafe void FirePaletteActivated(CAdUiPalette* pActivated, CAdUiPalette* pDeactivated)
		{
			Palette deactivated;
			if (pDeactivated != null)
			{
				deactivated = new Palette(this, pDeactivated);
			}
			else
			{
				deactivated = null;
			}
			Palette activated;
			if (pActivated != null)
			{
				activated = new Palette(this, pActivated);
			}
			else
			{
				activated = null;
			}
			PaletteActivatedEventArgs e = new PaletteActivatedEventArgs(activated, deactivated);
			if (m_pPaletteActivatedEvent != null)
			{
				m_pPaletteActivatedEvent(this, e);
			}
		}

		/// <summary>
		/// The caller's menu item and index lists are handed to the arguments as the same list
		/// instances, together with the hit flag and the right-clicked tab.
		/// </summary>
		internal void FireAddContextMenuItems(List<MenuItem> menuitems, List<int> itemsIndex, int nHitFlag, int nRightClkTab)
		{
			PaletteAddContextMenuEventArgs e = new PaletteAddContextMenuEventArgs(menuitems, itemsIndex, nHitFlag, nRightClkTab);
			if (m_pAddContextMenuEvent != null)
			{
				m_pAddContextMenuEvent(this, e);
			}
		}

		internal void FireDestroy()
		{
			if (m_pDestroyEvent != null)
			{
				EventArgs e = new EventArgs();
				m_pDestroyEvent(this, e);
			}
		}

		internal void FireShowDockBar([MarshalAs(UnmanagedType.U1)] bool bShow)
		{
			if (m_pShowDockBarEvent != null)
			{
				PaletteShowDockBarEventArgs e = new PaletteShowDockBarEventArgs(bShow);
				m_pShowDockBarEvent(this, e);
			}
		}

		internal void FireHostMoved(int x, int y)
		{
			if (m_pHostMovedEvent != null)
			{
				PaletteSetMoveEventArgs e = new PaletteSetMoveEventArgs(x, y);
				m_pHostMovedEvent(this, e);
			}
		}

		internal void FireHostEnterSizeMove([MarshalAs(UnmanagedType.U1)] bool value)
		{
			if (m_pHostEnterSizeMoveEvent != null)
			{
				PaletteEnterSizeMoveEventArgs e = new PaletteEnterSizeMoveEventArgs(value);
				m_pHostEnterSizeMoveEvent(this, e);
			}
		}

		internal void FireHelp()
		{
			if (m_pHelpEvent != null)
			{
				PaletteSetHelpEventArgs e = new PaletteSetHelpEventArgs();
				m_pHelpEvent(this, e);
			}
		}

		/// <summary>
		/// The native value is cast straight to and from PaletteSetStyles, so the enum values must
		/// match the native bits.
		/// </summary>
		public unsafe PaletteSetStyles Style
		{
			get
			{
				PaletteSetStyles result = (PaletteSetStyles)Module1.mry((CAdUiPaletteSet*)this.GetImpObj());
				System.GC.KeepAlive(this);
				return result;
			}
			set
			{
				Module1.mrx((CAdUiPaletteSet*)this.GetImpObj(), (uint)value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The permitted dock sides, kept by native code.
		/// </summary>
		public unsafe DockSides DockEnabled
		{
			get
			{
				DockSides result = (DockSides)((CAdUiPaletteSet*)this.GetImpObj())->GetDockEnabled();
				System.GC.KeepAlive(this);
				return result;
			}
			set
			{
				Module1.msp((CAdUiPaletteSet*)this.GetImpObj(), (uint)value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The getter treats any nonzero native result as true. The setter sends 1 or 0 and passes
		/// the native result to Interop.CheckBoolean.
		/// </summary>
		public unsafe bool AutoRollUp
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result = Module1.mso((CAdUiPaletteSet*)this.GetImpObj()) != 0;
				System.GC.KeepAlive(this);
				return result;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Interop.CheckBoolean(Module1.msn((CAdUiPaletteSet*)this.GetImpObj(), value ? 1 : 0));
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// True and false go to two different native calls. The false case passes an extra true
		/// argument.
		/// </summary>
		public unsafe bool RolledUp
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result = Module1.mrw((CAdUiPaletteSet*)this.GetImpObj()) != 0;
				System.GC.KeepAlive(this);
				return result;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				if (value)
				{
					Module1.mrv((CAdUiPaletteSet*)this.GetImpObj());
				}
				else
				{
					Module1.mru((CAdUiPaletteSet*)this.GetImpObj(), true);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Each access builds a new Palette for the index, and no bounds check is made here.
		/// </summary>
		public Palette this[int index]
		{
			get
			{
				return new Palette(this, index);
			}
		}

		public virtual unsafe int Count
		{
			get
			{
				int result = Module1.mno((CAdUiPaletteSet*)this.GetImpObj());
				System.GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Casting to uint makes one comparison reject both ends of the range. For example, -1
		/// becomes 4294967295 and 101 stays 101, so both throw, and only 0 to 100 reach native
		/// code.
		/// </summary>
		public unsafe int Opacity
		{
			get
			{
				int result = Module1.mrt((CAdUiPaletteSet*)this.GetImpObj());
				System.GC.KeepAlive(this);
				return result;
			}
			set
			{
				if ((uint)value > 100u)
				{
					throw new ArgumentOutOfRangeException();
				}
				Module1.mrs((CAdUiPaletteSet*)this.GetImpObj(), value);
				System.GC.KeepAlive(this);
			}
		}

		public unsafe PaletteSetTitleBarLocation TitleBarLocation
		{
			get
			{
				PaletteSetTitleBarLocation result = (PaletteSetTitleBarLocation)Module1.mrr((CAdUiPaletteSet*)this.GetImpObj());
				System.GC.KeepAlive(this);
				return result;
			}
			set
			{
				Module1.mrq((CAdUiPaletteSet*)this.GetImpObj(), (CAdUiPaletteSet.AdUiTitleBarLocation)value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Works as a counter, not a flag. Each true adds one, and each false removes one but never
		/// goes below zero. After true, true, false the property still reads true.
		/// </summary>
		public virtual bool KeepFocus
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.m_keepFocus > 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				if (value)
				{
					this.m_keepFocus++;
					return;
				}
				if (this.m_keepFocus > 0)
				{
					this.m_keepFocus--;
				}
			}
		}

		/// <summary>
		/// When the native check returns nonzero, the getter reports None; otherwise it returns the
		/// native dock side cast to DockSides. The setter passes the sides to native DockTo as a
		/// uint.
		/// </summary>
		public unsafe DockSides Dock
		{
			get
			{
				if (Module1.msd((CAdUiDockControlBar*)this.GetImpObj()) != 0)
				{
					System.GC.KeepAlive(this);
					return DockSides.None;
				}
				// The side it is docked at (this returned all four sides, so no side ever matched).
				return (DockSides)((CAdUiDockControlBar*)this.GetImpObj())->GetDockSide();
			}
			set
			{
				((CAdUiDockControlBar*)this.GetImpObj())->DockTo((uint)value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native result goes through Interop.CheckBoolean.
		/// </summary>
		public unsafe void Activate(int index)
		{
			Interop.CheckBoolean(Module1.msm((CAdUiPaletteSet*)this.GetImpObj(), index));
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// The getter returns the cached managed icon. The setter passes the icon to native code
		/// and then caches it, through SetThemedIcon.
		/// </summary>
		public Icon LightThemedIcon
		{
			get
			{
				return this.m_iconLight;
			}
			set
			{
				this.SetThemedIcon(value, false, false);
			}
		}

		public Icon LargeLightThemedIcon
		{
			get
			{
				return this.m_iconLightLarge;
			}
			set
			{
				this.SetThemedIcon(value, false, true);
			}
		}

		public Icon DarkThemedIcon
		{
			get
			{
				return this.m_iconDark;
			}
			set
			{
				this.SetThemedIcon(value, true, false);
			}
		}

		public Icon LargeDarkThemedIcon
		{
			get
			{
				return this.m_iconDarkLarge;
			}
			set
			{
				this.SetThemedIcon(value, true, true);
			}
		}

		/// <summary>
		/// Picks the large or small icon for the current theme's IsDark setting. It returns null if
		/// that slot was never set.
		/// </summary>
		public Icon GetThemedIcon([MarshalAs(UnmanagedType.U1)] bool bBigIcon)
		{
			bool isDark = ThemeManager.PaletteSettings.CurrentTheme.IsDark;
			System.GC.KeepAlive(this);
			if (isDark)
			{
				return bBigIcon ? this.m_iconDarkLarge : this.m_iconDark;
			}
			return bBigIcon ? this.m_iconLightLarge : this.m_iconLight;
		}

		/// <summary>
		/// A null icon is sent as a null handle. The native call runs before the cache field is
		/// updated, so if it throws the cached icon is left unchanged. The two flags select one of
		/// four fields: dark or light, large or small.
		/// </summary>
		private unsafe void SetThemedIcon(Icon value, [MarshalAs(UnmanagedType.U1)] bool bIsDark, [MarshalAs(UnmanagedType.U1)] bool bBigIcon)
		{
			HICON__* icon = null;
			if (value != null)
			{
				IntPtr handle = value.Handle;
				icon = (HICON__*)handle.ToPointer();
			}
			AcColorThemeEnum selectedTheme;
			if (bIsDark)
			{
				selectedTheme = AcColorThemeEnum.kAcDarkTheme;
			}
			else
			{
				selectedTheme = AcColorThemeEnum.kAcLightTheme;
			}
			AcColorThemeEnum colorTheme = selectedTheme;
			Module1.mrz((CAdUiPaletteSet*)this.GetImpObj(), icon, colorTheme, bBigIcon);
			if (bIsDark)
			{
				if (!bBigIcon)
				{
					this.m_iconDark = value;
					return;
				}
				this.m_iconDarkLarge = value;
				return;
			}
			else
			{
				if (!bBigIcon)
				{
					this.m_iconLight = value;
					return;
				}
				this.m_iconLightLarge = value;
				return;
			}
		}

		/// <summary>
		/// Every theme other than Light counts as dark. The same icon is stored in both the small
		/// and the large slot for that theme.
		/// </summary>
		public void SetThemedIcon(Icon value, Autodesk.AutoCAD.Internal.ColorThemeEnum theme)
		{
			int dark;
			if (theme == Autodesk.AutoCAD.Internal.ColorThemeEnum.Light)
			{
				dark = 0;
			}
			else
			{
				dark = 1;
			}
			bool bIsDark = dark != 0;
			this.SetThemedIcon(value, bIsDark, false);
			this.SetThemedIcon(value, bIsDark, true);
		}

		/// <summary>
		/// Forwards to the three-argument overload with true as the last argument.
		/// </summary>
		public Palette AddVisual(string name, System.Windows.Media.Visual control)
		{
			return this.AddVisual(name, control, true);
		}

		/// <summary>
		/// The native result goes through Interop.CheckBoolean.
		/// </summary>
		public unsafe void Remove(int index)
		{
			Interop.CheckBoolean(Module1.msk((CAdUiPaletteSet*)this.GetImpObj(), index));
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Count is read once. Then palettes 0 to Count-1 are written from array[index] onward.
		/// With Count 3 and index 2, slots 2, 3 and 4 are filled. An array that is too short makes
		/// SetValue throw partway through.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			int count = this.Count;
			int i = 0;
			if (0 < count)
			{
				do
				{
					array.SetValue(this[i], i + index);
					i++;
				}
				while (i < count);
			}
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Same copy as the ICollection version, but typed to Palette arrays.
		/// </summary>
		public void CopyTo(Palette[] array, int index)
		{
			int count = this.Count;
			int i = 0;
			if (0 < count)
			{
				do
				{
					array.SetValue(this[i], i + index);
					i++;
				}
				while (i < count);
			}
			System.GC.KeepAlive(this);
		}

		public IEnumerator GetEnumerator()
		{
			return new PaletteEnumerator(this);
		}

		/// <summary>
		/// Overrides only the getter and returns the base value.
		/// </summary>
		public override bool Visible
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return base.Visible;
			}
		}

		/// <summary>
		/// Divides each dimension of MinimumSize by a native scale factor and truncates. Height
		/// uses lvc and width uses lvb. A 300x200 minimum at scale 1.25 gives 240x160.
		/// </summary>
		public unsafe System.Drawing.Size DeviceIndependentMinimumSize
		{
			get
			{
				System.Drawing.Size minimumSize = this.MinimumSize;
				double height = (double)minimumSize.Height;
				double scaleY = Module1.lvc(0L);
				int scaledHeight = (int)(height / scaleY);
				double width = (double)minimumSize.Width;
				double scaleX = Module1.lvb(0L);
				int scaledWidth = (int)(width / scaleX);
				System.Drawing.Size result = new System.Drawing.Size(scaledWidth, scaledHeight);
				System.GC.KeepAlive(this);
				return result;
			}
		}

		public unsafe bool Anchored
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result = Module1.mrp((CAdUiDockControlBar*)this.GetImpObj());
				System.GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Converts to and from DeviceIndependentSize with the Application helpers, so the stored
		/// value is always the device-independent one.
		/// </summary>
		public System.Drawing.Size Size
		{
			get
			{
				System.Drawing.Size result = Application.ToSystemDrawingSize(this.DeviceIndependentSize);
				System.GC.KeepAlive(this);
				return result;
			}
			set
			{
				this.DeviceIndependentSize = Application.ToSystemWindowsSize(value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Converts through DeviceIndependentLocation in the same way as Size.
		/// </summary>
		public System.Drawing.Point Location
		{
			get
			{
				System.Drawing.Point result = Application.ToSystemDrawingPoint(this.DeviceIndependentLocation);
				System.GC.KeepAlive(this);
				return result;
			}
			set
			{
				this.DeviceIndependentLocation = Application.ToSystemWindowsPoint(value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Reading and writing go through WindowExtension rather than the themed icon fields.
		/// </summary>
		public Icon Icon
		{
			get
			{
				return WindowExtension.GetIcon(this);
			}
			set
			{
				WindowExtension.SetIcon(this, value);
			}
		}

		/// <summary>
		/// The native call with 2 is made only when the invocation list has exactly one entry,
		/// which means the first subscriber. Adding the same handler twice gives two entries, so
		/// the second add makes no call. On removal the call is made again only once no handler
		/// remains.
		/// </summary>
		public unsafe event PalettePersistEventHandler Load
		{
			add
			{
				this.m_pLoadEvent = (PalettePersistEventHandler)Delegate.Combine(this.m_pLoadEvent, value);
				if (this.m_pLoadEvent != null && this.m_pLoadEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 2);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PalettePersistEventHandler)Delegate.Remove(this.m_pLoadEvent, value);
				this.m_pLoadEvent = (PalettePersistEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 2);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Sends 1 to the native call when the first handler is added, and again when none remain.
		/// </summary>
		public unsafe event PalettePersistEventHandler Saving
		{
			add
			{
				this.m_pSaveEvent = (PalettePersistEventHandler)Delegate.Combine(this.m_pSaveEvent, value);
				if (this.m_pSaveEvent != null && this.m_pSaveEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 1);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PalettePersistEventHandler)Delegate.Remove(this.m_pSaveEvent, value);
				this.m_pSaveEvent = (PalettePersistEventHandler)remaining;
				if (remaining == null && this.m_pSaveEvent == null)
				{
					Module1.jnt(this.GetImpObj(), 1);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call with 1 is also skipped while m_pSavingEvent holds handlers.
		/// </summary>
		public unsafe event PalettePersistEventHandler Save
		{
			add
			{
				this.m_pSaveEvent = (PalettePersistEventHandler)Delegate.Combine(this.m_pSaveEvent, value);
				if (this.m_pSavingEvent == null && this.m_pSaveEvent != null && this.m_pSaveEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 1);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				this.m_pSaveEvent = (PalettePersistEventHandler)Delegate.Remove(this.m_pSaveEvent, value);
				if (this.m_pSavingEvent == null && this.m_pSaveEvent == null)
				{
					Module1.jnt(this.GetImpObj(), 1);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Only a change to CurrentTheme is forwarded, and it arrives as a ThemeChange state event.
		/// </summary>
		private void OnPaletteSettingsPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs args)
		{
			string propertyName = "CurrentTheme";
			if (args.PropertyName == propertyName)
			{
				this.FireStateChange(StateEventIndex.ThemeChange);
			}
		}

		/// <summary>
		/// The first subscriber also attaches OnPaletteSettingsPropertyChanged to the theme
		/// settings, and the last removal detaches it. Detaching with a newly created delegate
		/// works because delegate equality compares the target and the method.
		/// </summary>
		public unsafe event PaletteSetStateEventHandler StateChanged
		{
			add
			{
				this.m_pStateEvent = (PaletteSetStateEventHandler)Delegate.Combine(this.m_pStateEvent, value);
				if (this.m_pStateEvent != null && this.m_pStateEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 4);
					PaletteSettings paletteSettings = ThemeManager.PaletteSettings;
					PropertyChangedEventHandler handler = new PropertyChangedEventHandler(this.OnPaletteSettingsPropertyChanged);
					paletteSettings.PropertyChanged += handler;
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteSetStateEventHandler)Delegate.Remove(this.m_pStateEvent, value);
				this.m_pStateEvent = (PaletteSetStateEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 4);
					PaletteSettings paletteSettings = ThemeManager.PaletteSettings;
					PropertyChangedEventHandler handler = new PropertyChangedEventHandler(this.OnPaletteSettingsPropertyChanged);
					paletteSettings.PropertyChanged -= handler;
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 1024 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteSetFocusedEventHandler Focused
		{
			add
			{
				this.m_pFocusedEvent = (PaletteSetFocusedEventHandler)Delegate.Combine(this.m_pFocusedEvent, value);
				if (this.m_pFocusedEvent != null && this.m_pFocusedEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 1024);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteSetFocusedEventHandler)Delegate.Remove(this.m_pFocusedEvent, value);
				this.m_pFocusedEvent = (PaletteSetFocusedEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 1024);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 32 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteSetSizeEventHandler SizeChanged
		{
			add
			{
				this.m_pSizeEvent = (PaletteSetSizeEventHandler)Delegate.Combine(this.m_pSizeEvent, value);
				if (this.m_pSizeEvent != null && this.m_pSizeEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 32);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteSetSizeEventHandler)Delegate.Remove(this.m_pSizeEvent, value);
				this.m_pSizeEvent = (PaletteSetSizeEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 32);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 256 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteSetMoveEventHandler PaletteSetMoved
		{
			add
			{
				this.m_pMovedEvent = (PaletteSetMoveEventHandler)Delegate.Combine(this.m_pMovedEvent, value);
				if (this.m_pMovedEvent != null && this.m_pMovedEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 256);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteSetMoveEventHandler)Delegate.Remove(this.m_pMovedEvent, value);
				this.m_pMovedEvent = (PaletteSetMoveEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 256);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 8 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteActivatedEventHandler PaletteActivated
		{
			add
			{
				this.m_pPaletteActivatedEvent = (PaletteActivatedEventHandler)Delegate.Combine(this.m_pPaletteActivatedEvent, value);
				if (this.m_pPaletteActivatedEvent != null && this.m_pPaletteActivatedEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 8);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteActivatedEventHandler)Delegate.Remove(this.m_pPaletteActivatedEvent, value);
				this.m_pPaletteActivatedEvent = (PaletteActivatedEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 8);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 16 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteAddContextMenuEventHandler PaletteAddContextMenu
		{
			add
			{
				this.m_pAddContextMenuEvent = (PaletteAddContextMenuEventHandler)Delegate.Combine(this.m_pAddContextMenuEvent, value);
				if (this.m_pAddContextMenuEvent != null && this.m_pAddContextMenuEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 16);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteAddContextMenuEventHandler)Delegate.Remove(this.m_pAddContextMenuEvent, value);
				this.m_pAddContextMenuEvent = (PaletteAddContextMenuEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 16);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 64 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteSetDestroyEventHandler PaletteSetDestroy
		{
			add
			{
				this.m_pDestroyEvent = (PaletteSetDestroyEventHandler)Delegate.Combine(this.m_pDestroyEvent, value);
				if (this.m_pDestroyEvent != null && this.m_pDestroyEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 64);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteSetDestroyEventHandler)Delegate.Remove(this.m_pDestroyEvent, value);
				this.m_pDestroyEvent = (PaletteSetDestroyEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 64);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 128 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteSetShowDockBarEventHandler PaletteSetShowDockBar
		{
			add
			{
				this.m_pShowDockBarEvent = (PaletteSetShowDockBarEventHandler)Delegate.Combine(this.m_pShowDockBarEvent, value);
				if (this.m_pShowDockBarEvent != null && this.m_pShowDockBarEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 128);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteSetShowDockBarEventHandler)Delegate.Remove(this.m_pShowDockBarEvent, value);
				this.m_pShowDockBarEvent = (PaletteSetShowDockBarEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 128);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 512 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteSetHelpEventHandler Help
		{
			add
			{
				this.m_pHelpEvent = (PaletteSetHelpEventHandler)Delegate.Combine(this.m_pHelpEvent, value);
				if (this.m_pHelpEvent != null && this.m_pHelpEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 512);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteSetHelpEventHandler)Delegate.Remove(this.m_pHelpEvent, value);
				this.m_pHelpEvent = (PaletteSetHelpEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 512);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Unlike the other events, this one makes no native call. Handlers run only through
		/// FireTitleBarLocationChange.
		/// </summary>
		public event PaletteSetTitleBarLocationChangeEventHandler PaletteSetTitleBarLocationChange
		{
			add
			{
				this.m_pTitleBarLocationChanged = (PaletteSetTitleBarLocationChangeEventHandler)Delegate.Combine(this.m_pTitleBarLocationChanged, value);
				System.GC.KeepAlive(this);
			}
			remove
			{
				this.m_pTitleBarLocationChanged = (PaletteSetTitleBarLocationChangeEventHandler)Delegate.Remove(this.m_pTitleBarLocationChanged, value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 2048 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteSetMoveEventHandler PaletteSetHostMoved
		{
			add
			{
				this.m_pHostMovedEvent = (PaletteSetMoveEventHandler)Delegate.Combine(this.m_pHostMovedEvent, value);
				if (this.m_pHostMovedEvent != null && this.m_pHostMovedEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 2048);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteSetMoveEventHandler)Delegate.Remove(this.m_pHostMovedEvent, value);
				this.m_pHostMovedEvent = (PaletteSetMoveEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 2048);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The native call receives 4096 on the first add and on the last remove.
		/// </summary>
		public unsafe event PaletteEnterSizeMoveEventHandler PaletteSetEnterSizeMove
		{
			add
			{
				this.m_pHostEnterSizeMoveEvent = (PaletteEnterSizeMoveEventHandler)Delegate.Combine(this.m_pHostEnterSizeMoveEvent, value);
				if (this.m_pHostEnterSizeMoveEvent != null && this.m_pHostEnterSizeMoveEvent.GetInvocationList().Length == 1)
				{
					Module1.jnt(this.GetImpObj(), 4096);
				}
				System.GC.KeepAlive(this);
			}
			remove
			{
				Delegate remaining = (PaletteEnterSizeMoveEventHandler)Delegate.Remove(this.m_pHostEnterSizeMoveEvent, value);
				this.m_pHostEnterSizeMoveEvent = (PaletteEnterSizeMoveEventHandler)remaining;
				if (remaining == null)
				{
					Module1.jnt(this.GetImpObj(), 4096);
				}
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Reports the collection as not synchronized, and SyncRoot is the palette set itself.
		/// </summary>
		bool ICollection.IsSynchronized
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}

		private PalettePersistEventHandler m_pLoadEvent;

		private PalettePersistEventHandler m_pSavingEvent;

		private PalettePersistEventHandler m_pSaveEvent;

		private PaletteSetStateEventHandler m_pStateEvent;

		private PaletteSetFocusedEventHandler m_pFocusedEvent;

		private PaletteSetSizeEventHandler m_pSizeEvent;

		private PaletteSetMoveEventHandler m_pMovedEvent;

		private PaletteAddContextMenuEventHandler m_pAddContextMenuEvent;

		private PaletteSetDestroyEventHandler m_pDestroyEvent;

		private PaletteSetShowDockBarEventHandler m_pShowDockBarEvent;

		private PaletteSetHelpEventHandler m_pHelpEvent;

		private PaletteActivatedEventHandler m_pPaletteActivatedEvent;

		private PaletteSetTitleBarLocationChangeEventHandler m_pTitleBarLocationChanged;

		private PaletteSetMoveEventHandler m_pHostMovedEvent;

		private PaletteEnterSizeMoveEventHandler m_pHostEnterSizeMoveEvent;

		private Icon m_iconLight;

		private Icon m_iconLightLarge;

		private Icon m_iconDark;

		private Icon m_iconDarkLarge;

		private bool m_visibleFirstTime;

		/// <summary>
		/// Counts outstanding true assignments to KeepFocus.
		/// </summary>
		private int m_keepFocus;
	}

	/// <summary>
	/// Holds a native dock-site pointer and docks palette sets into it through a native call.
	/// </summary>
	public sealed class PaletteSetDockSite
	{
		/// <summary>
		/// Frees the native dock site and clears the pointer, so a later Dock call passes null to
		/// native code.
		/// </summary>
		public unsafe void Uninitialize()
		{
			Module1.delete((void*)this.m_pDockSite, 80ul);
			this.m_pDockSite = null;
		}

		/// <summary>
		/// A null palette set is passed to native code as a null pointer. The boolean result comes
		/// straight from the native call.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Dock(PaletteSet paletteset)
		{
			CAdUiPaletteSetDockSite* pDockSite = this.m_pDockSite;
			AcMgPaletteSet* pPaletteSet;
			if (paletteset == null)
			{
				pPaletteSet = null;
			}
			else
			{
				pPaletteSet = paletteset.GetImpObj();
			}
			bool result = Module1.mnl(pDockSite, (CControlBar*)pPaletteSet);
			System.GC.KeepAlive(this);
			return result;
		}

		public PaletteSetDockSite()
		{
		}

		private unsafe CAdUiPaletteSetDockSite* m_pDockSite;
	}
}
