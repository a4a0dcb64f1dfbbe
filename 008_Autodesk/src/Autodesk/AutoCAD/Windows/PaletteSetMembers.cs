using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows
{
	/// <summary>
	/// The palette set's construction, its palettes, its name and sizes, and the persistence of
	/// its state in the current profile.
	/// </summary>
	public partial class PaletteSet
	{
		/// <summary>
		/// Every palette set still connected to its native window; CleanUp releases them.
		/// </summary>
		private static readonly List<PaletteSet> s_paletteSets = new List<PaletteSet>();

		public PaletteSet(string name)
			: this(name, null, Guid.Empty)
		{
		}

		public PaletteSet(string name, Guid toolID)
			: this(name, null, toolID)
		{
		}

		/// <summary>
		/// cmd names the command that shows the palette set; toolID keys its saved state.
		/// </summary>
		public unsafe PaletteSet(string name, string cmd, Guid toolID)
		{
			base.Attach(new IntPtr(CAdUiPaletteSet.New(this, name, cmd, toolID)), true);
			this.m_toolID = toolID;
			s_paletteSets.Add(this);
		}

		public unsafe string Name
		{
			get
			{
				string result = ((CAdUiPaletteSet*)this.GetImpObj())->GetName();
				System.GC.KeepAlive(this);
				return result;
			}
			set
			{
				((CAdUiPaletteSet*)this.GetImpObj())->SetName(value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The control fills a new palette, which becomes the last one in the set.
		/// </summary>
		public unsafe Palette Add(string name, System.Windows.Forms.Control control)
		{
			CAdUiPalette* pPalette = ((CAdUiPaletteSet*)this.GetImpObj())->AddPalette(name, control);
			return new Palette(this, pPalette);
		}

		/// <summary>
		/// A WPF element is hosted in a palette through an ElementHost; unless it is resized with
		/// the palette it keeps its own size.
		/// </summary>
		public Palette AddVisual(string name, System.Windows.Media.Visual control, bool bResizeContentToPaletteSize)
		{
			System.Windows.Forms.Integration.ElementHost host = new System.Windows.Forms.Integration.ElementHost();
			host.Child = (System.Windows.UIElement)control;
			host.AutoSize = !bResizeContentToPaletteSize;
			return this.Add(name, host);
		}

		public unsafe System.Drawing.Size MinimumSize
		{
			get
			{
				System.Drawing.Size result = ((CAdUiPaletteSet*)this.GetImpObj())->GetMinimumSize();
				System.GC.KeepAlive(this);
				return result;
			}
			set
			{
				((CAdUiPaletteSet*)this.GetImpObj())->SetMinimumSize(value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The palettes' area in device-independent units.
		/// </summary>
		public unsafe System.Windows.Size PaletteSize
		{
			get
			{
				System.Drawing.Size size = ((CAdUiPaletteSet*)this.GetImpObj())->GetPaletteSize();
				System.Windows.Vector scale = this.GetDeviceIndependentScale();
				System.GC.KeepAlive(this);
				return new System.Windows.Size(size.Width / scale.X, size.Height / scale.Y);
			}
		}

		public unsafe void EnableTransparency(bool value)
		{
			((CAdUiPaletteSet*)this.GetImpObj())->EnableTransparency(value);
			System.GC.KeepAlive(this);
		}

		public unsafe void RecalculateDockSiteLayout()
		{
			((CAdUiPaletteSet*)this.GetImpObj())->RecalculateDockSiteLayout();
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Called when the program ends: each palette set saves its state and its window is
		/// destroyed. With no palette set made, nothing is touched.
		/// </summary>
		public static void CleanUp()
		{
			PaletteSet[] paletteSets = s_paletteSets.ToArray();
			s_paletteSets.Clear();
			foreach (PaletteSet paletteSet in paletteSets)
			{
				((IDisposable)paletteSet).Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			s_paletteSets.Remove(this);
			base.Dispose(disposing);
		}

		/// <summary>
		/// The palette set's section in the current profile, keyed by its tool id.
		/// </summary>
		private IConfigurationSection OpenStateSection()
		{
			using (IConfigurationSection profile = Application.UserConfigurationManager.OpenCurrentProfile())
			using (IConfigurationSection palettes = profile.CreateSubsection("Palettes"))
			{
				return palettes.CreateSubsection(this.m_toolID.ToString("B"));
			}
		}

		internal void FireLoad()
		{
			if (this.m_pLoadEvent != null)
			{
				using (IConfigurationSection section = this.OpenStateSection())
				{
					this.m_pLoadEvent(this, new PalettePersistEventArgs(section));
				}
			}
		}

		internal void FireSave()
		{
			if (this.m_pSaveEvent != null)
			{
				using (IConfigurationSection section = this.OpenStateSection())
				{
					this.m_pSaveEvent(this, new PalettePersistEventArgs(section));
				}
			}
		}

		private Guid m_toolID;
	}

	/// <summary>
	/// Walks a palette set's palettes by index; the count is read at each step.
	/// </summary>
	internal sealed class PaletteEnumerator : IEnumerator
	{
		private readonly PaletteSet m_set;

		private int m_index = -1;

		internal PaletteEnumerator(PaletteSet set)
		{
			this.m_set = set;
		}

		public object Current
		{
			get
			{
				if (this.m_index < 0 || this.m_index >= this.m_set.Count)
				{
					throw new InvalidOperationException();
				}
				return this.m_set[this.m_index];
			}
		}

		public bool MoveNext()
		{
			if (this.m_index + 1 < this.m_set.Count)
			{
				this.m_index++;
				return true;
			}
			return false;
		}

		public void Reset()
		{
			this.m_index = -1;
		}
	}
}
