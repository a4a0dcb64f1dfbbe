/*
 * Menu items for palette-set menus. Each MenuItem keeps its text, enabled, visible and checked
 * flags, an optional icon and a Click handler list. A command ID is routed down the item tree by
 * OnCommand until a leaf whose ID matches raises Click. PaletteSetMenuIdGenerator hands out
 * sequential IDs from one static counter that every instance shares, and ResetId sets that counter
 * back to its start.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows
{
	public class MenuItem : Menu, IMenuItem
	{
		/// <summary>
		/// The icon is assigned through the Icon setter, so the 16x16 check applies here too and a
		/// wrongly sized icon makes the constructor throw.
		/// </summary>
		public MenuItem(string value, System.Drawing.Icon icon)
		{
			this.m_text = value;
			this.m_visible = true;
			this.m_enabled = true;
			this.m_checked = false;
			this.m_value = "";
			this.m_id = 0u;
			this.Icon = icon;
		}

		/// <summary>
		/// Starts visible, enabled and unchecked, with an empty value, ID 0 and no icon.
		/// </summary>
		public MenuItem(string value)
		{
			this.m_text = value;
			this.m_visible = true;
			this.m_enabled = true;
			this.m_checked = false;
			this.m_value = "";
			this.m_id = 0u;
		}

		public virtual string Text
		{
			get
			{
				return this.m_text;
			}
			set
			{
				this.m_text = value;
			}
		}

		public virtual bool Enabled
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.m_enabled;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this.m_enabled = value;
			}
		}

		public virtual bool Visible
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.m_visible;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this.m_visible = value;
			}
		}

		public virtual bool Checked
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.m_checked;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this.m_checked = value;
			}
		}

		/// <summary>
		/// The setter accepts only an icon of exactly 16x16. A 32x32 icon throws ArgumentException
		/// and the previous icon is kept.
		/// </summary>
		public virtual System.Drawing.Icon Icon
		{
			get
			{
				return this.m_icon;
			}
			set
			{
				System.Drawing.Size size = new System.Drawing.Size(16, 16);
				if (value.Size != size)
				{
					throw new ArgumentException("Icons must be 16x16 pixel in size.");
				}
				this.m_icon = value;
			}
		}

		public virtual event EventHandler Click
		{
			add
			{
				this.m_pClickEvent = (EventHandler)Delegate.Combine(this.m_pClickEvent, value);
				System.GC.KeepAlive(this);
			}
			remove
			{
				this.m_pClickEvent = (EventHandler)Delegate.Remove(this.m_pClickEvent, value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Raises Click with this item as sender. Nothing happens when no handler is attached.
		/// </summary>
		internal virtual void OnClicked(EventArgs eventArgs)
		{
			if (this.m_pClickEvent != null)
			{
				this.m_pClickEvent(this, eventArgs);
			}
		}

		void IMenuItem.OnClicked(EventArgs eventArgs)
		{
			this.OnClicked(eventArgs);
		}

		/// <summary>
		/// An item with children never matches an ID itself; it passes the ID to every child and
		/// returns. Only a childless item compares the ID with its own m_id and raises Click when
		/// they are equal, so a command reaches only leaves.
		/// </summary>
		internal void OnCommand(uint id)
		{
			if (this.m_menuItems.Count != 0)
			{
				System.Collections.IEnumerator enumerator = this.m_menuItems.GetEnumerator();
				if (enumerator.MoveNext())
				{
					do
					{
						((MenuItem)enumerator.Current).OnCommand(id);
					}
					while (enumerator.MoveNext());
				}
				return;
			}
			if (id == this.m_id)
			{
				this.OnClicked(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Exposes the inherited MenuItems collection through the IMenuItem interface.
		/// </summary>
		IEnumerable<IMenuItem> IMenuItem.Items
		{
			get
			{
				return this.MenuItems;
			}
		}

		private string m_text;

		private string m_value;

		private bool m_enabled;

		private bool m_visible;

		private bool m_checked;

		private System.Drawing.Icon m_icon;

		private uint m_id;

		private EventHandler m_pClickEvent;
	}

	internal class PaletteSetMenuIdGenerator : Menu
	{
		public PaletteSetMenuIdGenerator()
		{
		}

		public static void ResetId()
		{
			PaletteSetMenuIdGenerator.m_menuID = 37330u;
		}

		/// <summary>
		/// Returns the current counter value and then advances it. After ResetId the first call
		/// returns 37330 and the next returns 37331. The counter is static, so all generators draw
		/// from one sequence.
		/// </summary>
		internal override uint IssueMenuId()
		{
			uint menuID = PaletteSetMenuIdGenerator.m_menuID;
			PaletteSetMenuIdGenerator.m_menuID += 1u;
			return menuID;
		}

		private static uint m_menuID = 37330u;
	}
}
