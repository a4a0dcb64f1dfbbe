using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using StandIn;

namespace Autodesk.AutoCAD.EditorInput
{
	public abstract partial class SelectionSet
	{
		/// <summary>A set made from ids has no native selection-set name.</summary>
		internal virtual AdsName GetAdsName()
		{
			return new AdsName();
		}
	}

	/// <summary>
	/// The selected ids behind a native selection-set name (a StandIn.Native pointer); each
	/// SelectedObject is made when it is first asked for.
	/// </summary>
	public sealed partial class SelectionSetDelayMarshalled
	{
		internal SelectionSetDelayMarshalled(ObjectId[] ids)
		{
			m_ids = ids;
			m_count = ids.Length;
			m_imp = new ArrayList(new object[m_count]);
		}

		/// <summary>The set of a native name; the application's unmanaged resources free the name with the set.</summary>
		internal unsafe SelectionSetDelayMarshalled(cn* ss) : this(Native.Get<ObjectId[]>(ss) ?? new ObjectId[0])
		{
			m_adsName.name1 = (long)ss;
			Application.UnmanagedResources.AddSelectionSet(this);
		}

		public override SelectedObject this[int index]
		{
			get
			{
				if (m_imp[index] == null)
					m_imp[index] = new SelectedObject(m_ids[index], SelectionMethod.NonGraphical, IntPtr.Zero);
				return (SelectedObject)m_imp[index];
			}
		}

		public override ObjectId[] GetObjectIds()
		{
			return m_ids;
		}
	}

	public sealed partial class DisposableSelectionSet
	{
		private void FreeSelectionSet()
		{
			Native.Release(new IntPtr(m_adsName.name1));
			m_adsName.name1 = 0;
		}
	}

	/// <summary>The ids of a selection event's native selection set (a StandIn.Native pointer).</summary>
	internal sealed partial class SelectionSetEventContextMarshalled
	{
		internal unsafe SelectionSetEventContextMarshalled(AcEdSelectionSet* ss, AcEdSelectionSetService* service, bool isSubSelectionIndex)
		{
			m_ids = Native.Get<ObjectId[]>(ss) ?? new ObjectId[0];
			m_selSetService = service;
			m_bIsSubSelectionIndex = isSubSelectionIndex;
		}

		public override SelectedObject this[int index]
		{
			get { return new SelectedObject(m_ids[index], SelectionMethod.NonGraphical, IntPtr.Zero); }
		}
	}

	public partial class SelectedObject
	{
		[Obsolete("Use overload taking IntPtr instead.")]
		public SelectedObject(ObjectId id, SelectionMethod method, long gsMarker) : this(id, method, new IntPtr(gsMarker))
		{
		}

		public string ToString(IFormatProvider provider)
		{
			return string.Format(provider, "({0},{1},{2},{3})", m_id, m_method, m_gsMarker, m_details);
		}
	}

	public partial class SelectedSubObject
	{
		[Obsolete("Use overload taking IntPtr instead.")]
		public SelectedSubObject(FullSubentityPath path, SelectionMethod method, long gsMarker) : this(path, method, new IntPtr(gsMarker))
		{
		}

		public string ToString(IFormatProvider provider)
		{
			return string.Format(provider, "({0},{1},{2},{3})", m_path, m_method, m_gsMarker, m_details);
		}
	}

	public sealed partial class PromptSelectionOptions
	{
		/// <summary>
		/// Hands typed text that is no handle to the KeywordInput (for a keyword) or UnknownInput
		/// handler; returns the objects the handler adds, or null.
		/// </summary>
		internal unsafe ObjectId[] OnTextInput(string text, bool keyword)
		{
			SelectionTextInputEventHandler handler = keyword ? m_keywordInputEvent : m_unknownInputEvent;
			if (handler == null)
			{
				Editor.Say("*Invalid selection*");
				return null;
			}
			SelectionTextInputEventArgs e;
			fixed (char* p = text)
				e = new SelectionTextInputEventArgs(p);
			handler(this, e);
			if (e.ErrorMessage != null)
				Editor.Say(e.ErrorMessage);
			return e.Objects;
		}
	}

	public sealed partial class SelectionTextInputEventArgs
	{
		internal string ErrorMessage
		{
			get { return m_msg; }
		}

		internal ObjectId[] Objects
		{
			get { return m_ids; }
		}
	}

	public sealed partial class PromptSelectionOptionsEventArgs
	{
		internal PromptSelectionOptionsEventArgs(PromptSelectionOptions options, SelectionFilter filter)
		{
			m_options = options;
			m_points = new Point3d[0];
			m_filter = filter;
		}
	}

	public sealed partial class DraggingEndedEventArgs
	{
		internal DraggingEndedEventArgs(PromptStatus status, Point3d pickPoint)
		{
			m_status = status;
			m_pickPoint = pickPoint;
		}
	}

	/// <summary>
	/// A filter's DXF codes matched against an entity: 0 type, 2 block name, 5 handle, 6 linetype,
	/// 8 layer, 62 colour number, 67 paper space, 410 layout; names by wildcards (* ? # @ ~ and
	/// commas), numbers by value or by a preceding -4 relational operator; -4 "&lt;and", "&lt;or",
	/// "&lt;xor", "&lt;not" groups up to their closing "and&gt;" …. Every top-level test must hold.
	/// </summary>
	public sealed partial class SelectionFilter
	{
		internal bool Matches(Entity entity)
		{
			int i = 0;
			return m_value == null || Tests(entity, ref i).TrueForAll(b => b);
		}

		private List<bool> Tests(Entity entity, ref int i)
		{
			List<bool> results = new List<bool>();
			string relation = null;
			while (i < m_value.Length)
			{
				TypedValue tv = m_value[i++];
				if (tv.TypeCode != -4)
				{
					results.Add(Test(Value(entity, tv.TypeCode), tv.Value, relation ?? "="));
					relation = null;
					continue;
				}
				string op = Convert.ToString(tv.Value, CultureInfo.InvariantCulture).Trim().ToLowerInvariant();
				if (op.Length > 1 && op.EndsWith(">") && char.IsLetter(op[0]))
					break;
				if (!op.StartsWith("<") || op.Length < 3 || !char.IsLetter(op[1]))
				{
					relation = op;
					continue;
				}
				List<bool> group = Tests(entity, ref i);
				switch (op)
				{
					case "<and": results.Add(group.TrueForAll(b => b)); break;
					case "<or": results.Add(group.Exists(b => b)); break;
					case "<xor": results.Add(group.Count == 2 && group[0] != group[1]); break;
					case "<not": results.Add(group.Count > 0 && !group[0]); break;
				}
			}
			return results;
		}

		/// <summary>The entity's value of a DXF code, or null.</summary>
		private static object Value(Entity entity, int code)
		{
			BlockTableRecord space = entity.BlockId.IsNull ? null : entity.BlockId.GetObject(OpenMode.ForRead) as BlockTableRecord;
			switch (code)
			{
				case 0: return entity.GetRXClass().DxfName;
				case 2: return (entity as BlockReference)?.Name;
				case 5: return entity.Handle.ToString();
				case 6: return entity.Linetype;
				case 8: return entity.Layer;
				case 62: return (short)entity.ColorIndex;
				case 67: return (short)(space != null && space.Name.StartsWith(BlockTableRecord.PaperSpace, StringComparison.OrdinalIgnoreCase) ? 1 : 0);
				case 410:
					if (space == null)
						return null;
					if (!space.LayoutId.IsNull)
						return ((Layout)space.LayoutId.GetObject(OpenMode.ForRead)).LayoutName;
					return space.Name.Equals(BlockTableRecord.ModelSpace, StringComparison.OrdinalIgnoreCase) ? "Model" : space.Name;
				default: return null;
			}
		}

		private static bool Test(object actual, object wanted, string relation)
		{
			if (actual == null)
				return false;
			if (actual is string text)
				return WildcardMatch(text, Convert.ToString(wanted, CultureInfo.InvariantCulture));
			double a = Convert.ToDouble(actual, CultureInfo.InvariantCulture), w = Convert.ToDouble(wanted, CultureInfo.InvariantCulture);
			switch (relation)
			{
				case "*": return true;
				case "!=": case "/=": case "<>": return a != w;
				case "<": return a < w;
				case "<=": return a <= w;
				case ">": return a > w;
				case ">=": return a >= w;
				case "&": return ((long)a & (long)w) != 0;
				case "&=": return ((long)a & (long)w) == (long)w;
				default: return a == w;
			}
		}

		/// <summary>Wildcards: * any run, ? one character, # a digit, @ a letter, ~ first negates, commas separate.</summary>
		internal static bool WildcardMatch(string text, string pattern)
		{
			bool negate = pattern.Length > 1 && pattern[0] == '~';
			bool match = false;
			foreach (string alternative in (negate ? pattern.Substring(1) : pattern).Split(','))
			{
				string rx = "^" + Regex.Escape(alternative).Replace(@"\*", ".*").Replace(@"\?", ".").Replace(@"\#", "[0-9]").Replace("@", "[A-Za-z]") + "$";
				match |= Regex.IsMatch(text ?? "", rx, RegexOptions.IgnoreCase);
			}
			return match != negate;
		}
	}
}
