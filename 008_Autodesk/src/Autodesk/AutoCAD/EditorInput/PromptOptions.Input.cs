using System;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;
using WinForms = System.Windows.Forms;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>The bits of the prompt flags that the option properties set and read.</summary>
	internal enum GetPointOptBits
	{
		NoNil = 1,
	}

	[Flags]
	internal enum PromptEditorOptionsStatus
	{
		NoNone = 1,
		NoZeros = 2,
		NoNegatives = 4,
		NoLimCheck = 8,
		UseDashedLine = 32,
		Only2d = 64,
		UseArbitraryInput = 128,
	}

	public abstract partial class PromptEditorOptions
	{
		/// <summary>
		/// Turns a typed answer into the prompt's value; null with no error when the answer is not of
		/// the prompt's kind, null with an error (shown, "" shows nothing) when the prompt refuses it.
		/// A PromptStatus value in place of the value ends the prompt with that status.
		/// </summary>
		internal delegate object Parser(string input, ref string error);

		/// <summary>
		/// Reads answers until one is taken: an empty line gives None where AllowNone is set (the
		/// default value or keyword where there is one) and is refused otherwise; a keyword gives
		/// Keyword with its global name; an answer of no kind gives Keyword with the text where
		/// AllowArbitraryInput is set; a refused answer shows why and prompts again.
		/// </summary>
		private protected unsafe PromptStatus Ask(ref object value, out string text, Parser parse, string invalid)
		{
			for (;;)
			{
				string line = Editor.Read(FormatPrompt());
				text = line;
				if (line == null)
					return PromptStatus.Cancel;
				if (line.Length == 0)
				{
					int rc = (int)PromptStatus.None;
					string s = null;
					value = ApplyDefaults(&rc, &s, value);
					text = s;
					if (rc != (int)PromptStatus.None || AllowNone)
						return (PromptStatus)rc;
					Editor.Say(invalid);
					continue;
				}
				PromptKeyword keyword = Keywords.Match(line);
				if (keyword != null)
				{
					text = keyword.GlobalName;
					return PromptStatus.Keyword;
				}
				string error = null;
				object v = parse(line, ref error);
				if (v is PromptStatus status)
					return status;
				if (v != null)
				{
					value = v;
					return PromptStatus.OK;
				}
				if (error == null && AllowArbitraryInput)
					return PromptStatus.Keyword;
				if (error != "")
					Editor.Say(error ?? invalid);
			}
		}

		/// <summary>Why a number is refused by AllowZero and AllowNegative, or null.</summary>
		private protected string SignError(double value)
		{
			if ((value < 0 && !AllowNegative) || (value == 0 && !AllowZero))
				return !AllowZero && !AllowNegative ? "Value must be positive and nonzero." : value < 0 ? "Value must be zero or positive." : "Value must be nonzero.";
			return null;
		}

		/// <summary>Typed points, "@dx,dy" from the base point where there is one; a point filter may refuse them.</summary>
		private protected static Parser Points(Point3d? basePoint)
		{
			return (string input, ref string error) =>
			{
				Point3d p;
				if (!Editor.TryParsePoint(input, basePoint, out p))
					return null;
				if (Editor.Active != null && Editor.Active.RetryPoint(p))
				{
					error = "";
					return null;
				}
				return p;
			};
		}

		/// <summary>A value typed in the current units (read by convert), or a point measured from the base point (or from a second point asked for).</summary>
		private protected static Parser Measure(bool useBasePoint, Point3d basePoint, Func<string, double> convert, Func<Point3d, Point3d, double> measure)
		{
			return (string input, ref string error) =>
			{
				double value;
				Point3d p;
				if (Editor.TryConvert(convert, input, out value))
					return value;
				if (!Editor.TryParsePoint(input, useBasePoint ? basePoint : (Point3d?)null, out p))
					return null;
				if (useBasePoint)
					return measure(basePoint, p);
				for (;;)
				{
					string line = Editor.Read("\nSpecify second point: ");
					if (line == null)
						return PromptStatus.Cancel;
					Point3d q;
					if (Editor.TryParsePoint(line, p, out q))
						return measure(p, q);
					Editor.Say("Invalid point.");
				}
			};
		}
	}

	public partial class PromptCornerOptions
	{
		protected internal override PromptResult DoIt()
		{
			PromptPointOptions point = this as PromptPointOptions;
			object value = null;
			string text;
			PromptStatus status = Ask(ref value, out text, Points(point == null || point.UseBasePoint ? BasePoint : (Point3d?)null), "Invalid point.");
			return new PromptPointResult(status, text, status == PromptStatus.OK ? (Point3d)value : Point3d.Origin);
		}
	}

	public partial class PromptPointOptions
	{
		public PromptPointOptions(string message) : base(message, Point3d.Origin)
		{
		}

		public PromptPointOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords, Point3d.Origin)
		{
		}
	}

	public sealed partial class PromptIntegerOptions
	{
		public PromptIntegerOptions(string message) : base(message)
		{
		}

		public PromptIntegerOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords)
		{
		}

		/// <summary>An integer, refused outside LowerLimit..UpperLimit when the two make a range.</summary>
		protected internal override PromptResult DoIt()
		{
			object value = 0;
			string text;
			PromptStatus status = Ask(ref value, out text, (string input, ref string error) =>
			{
				int v;
				if (!int.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
					return null;
				error = SignError(v) ?? (LowerLimit < UpperLimit && (v < LowerLimit || v > UpperLimit)
					? string.Format(CultureInfo.InvariantCulture, "Value must be between {0} and {1}.", LowerLimit, UpperLimit) : null);
				return error == null ? (object)v : null;
			}, "Requires an integer value.");
			return new PromptIntegerResult(status, text, status == PromptStatus.OK ? (int)value : 0);
		}
	}

	public sealed partial class PromptDoubleOptions
	{
		public PromptDoubleOptions(string message) : base(message)
		{
		}

		public PromptDoubleOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords)
		{
		}

		protected internal override PromptResult DoIt()
		{
			object value = 0.0;
			string text;
			PromptStatus status = Ask(ref value, out text, (string input, ref string error) =>
			{
				double v;
				if (!Editor.TryParseNumber(input, out v))
					return null;
				error = SignError(v);
				return error == null ? (object)v : null;
			}, "Requires numeric value.");
			return new PromptDoubleResult(status, text, status == PromptStatus.OK ? (double)value : 0.0);
		}
	}

	public sealed partial class PromptDistanceOptions
	{
		public PromptDistanceOptions(string message) : base(message)
		{
		}

		public PromptDistanceOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords)
		{
		}

		/// <summary>A distance in the current units, or the distance between two points (in plan when Only2d).</summary>
		protected internal override PromptResult DoIt()
		{
			object value = 0.0;
			string text;
			Parser measure = Measure(UseBasePoint, BasePoint, Runtime.Converter.StringToDistance, (a, b) => Only2d ? Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y)) : a.DistanceTo(b));
			PromptStatus status = Ask(ref value, out text, (string input, ref string error) =>
			{
				object v = measure(input, ref error);
				error = v is double d ? SignError(d) : null;
				return error == null ? v : null;
			}, "Requires numeric distance or two points.");
			return new PromptDoubleResult(status, text, status == PromptStatus.OK ? (double)value : 0.0);
		}

		protected internal override string GetDefaultValueString()
		{
			return Runtime.Converter.DistanceToString((double)DefaultValueWorker);
		}
	}

	public sealed partial class PromptAngleOptions
	{
		/// <summary>An angle in the current units, or the direction from the base point (or a first point) to a point; in radians, 0 to 2pi.</summary>
		protected internal override PromptResult DoIt()
		{
			object value = 0.0;
			string text;
			Parser measure = Measure(UseBasePoint, BasePoint, Runtime.Converter.StringToAngle, (a, b) => Math.Atan2(b.Y - a.Y, b.X - a.X));
			PromptStatus status = Ask(ref value, out text, (string input, ref string error) =>
			{
				object v = measure(input, ref error);
				if (!(v is double))
					return v;
				double angle = (double)v % (2 * Math.PI);
				angle = angle < 0 ? angle + 2 * Math.PI : angle;
				error = SignError(angle);
				return error == null ? (object)angle : null;
			}, "Requires numeric angle or second point.");
			return new PromptDoubleResult(status, text, status == PromptStatus.OK ? (double)value : 0.0);
		}

		protected internal override string GetDefaultValueString()
		{
			return Runtime.Converter.AngleToString((double)DefaultValueWorker);
		}
	}

	public sealed partial class PromptStringOptions
	{
		/// <summary>The line as typed (up to its first space unless AllowSpaces); an empty line gives the default value where there is one.</summary>
		protected internal override PromptResult DoIt()
		{
			string line = Editor.Read(FormatPrompt());
			if (line == null)
				return new PromptResult(PromptStatus.Cancel, null);
			if (!AllowSpaces && line.IndexOf(' ') >= 0)
				line = line.Substring(0, line.IndexOf(' '));
			return new PromptResult(PromptStatus.OK, line.Length == 0 && UseDefaultValue ? DefaultValue : line);
		}
	}

	public sealed partial class PromptKeywordOptions
	{
		/// <summary>A keyword prompt answers OK with the keyword's global name (the default keyword's for an empty line).</summary>
		protected internal override PromptResult DoIt()
		{
			object value = null;
			string text;
			PromptStatus status = Ask(ref value, out text, (string input, ref string error) => null, "Invalid option keyword.");
			return new PromptResult(status == PromptStatus.Keyword ? PromptStatus.OK : status, text);
		}
	}

	public sealed partial class PromptEntityOptions
	{
		/// <summary>An object typed by its handle, optionally followed by the picked point.</summary>
		protected internal override PromptResult DoIt()
		{
			object value = null;
			string text;
			PromptStatus status = Ask(ref value, out text, (string input, ref string error) =>
			{
				Entity entity = Pick(input, ref error, out Point3d point);
				if (entity == null)
					return null;
				if (m_allowedClasses != null && !IsAllowed(entity.GetRXClass()))
					error = m_rejectMessage;
				else if (!AllowObjectOnLockedLayer && Editor.IsOnLockedLayer(entity))
					error = "Object is on a locked layer.";
				return error == null ? new object[] { entity.ObjectId, point } : null;
			}, "Select an object.");
			object[] picked = status == PromptStatus.OK ? (object[])value : new object[] { ObjectId.Null, Point3d.Origin };
			return new PromptEntityResult(status, text, (ObjectId)picked[0], (Point3d)picked[1]);
		}

		/// <summary>Whether a class is allowed: exactly, or derived from an allowed class.</summary>
		private bool IsAllowed(Runtime.RXClass cls)
		{
			foreach (AllowedClass allowed in m_allowedClasses)
				if (allowed.ExactMatch ? cls == allowed.ClassToMatch : cls.IsDerivedFrom(allowed.ClassToMatch))
					return true;
			return false;
		}

		/// <summary>The entity of "handle [x,y[,z]]", or null (with an error when the handle names none).</summary>
		internal static Entity Pick(string input, ref string error, out Point3d point)
		{
			point = Point3d.Origin;
			string[] parts = input.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			long handle;
			if (!long.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out handle)
				|| (parts.Length > 1 && !Editor.TryParsePoint(parts[1].Trim(), null, out point)))
				return null;
			Entity entity = Editor.Active?.EntityByHandle(parts[0]);
			if (entity == null)
				error = "No object found.";
			return entity;
		}
	}

	public sealed partial class PromptNestedEntityOptions
	{
		/// <summary>
		/// An object typed by its handle; inside a block, the handles of the block references that
		/// hold it come first: "outer/inner/object". The containers are returned innermost first.
		/// </summary>
		protected internal override PromptResult DoIt()
		{
			object value = null;
			string text;
			PromptStatus status = Ask(ref value, out text, (string input, ref string error) =>
			{
				string[] path = input.Split('/');
				Matrix3d transform = Matrix3d.Identity;
				ObjectId[] containers = new ObjectId[path.Length - 1];
				for (int i = 0; i < path.Length - 1; i++)
				{
					BlockReference reference = Editor.Active?.EntityByHandle(path[i]) as BlockReference;
					if (reference == null)
					{
						error = "No block reference found.";
						return null;
					}
					transform = transform * reference.BlockTransform;
					containers[path.Length - 2 - i] = reference.ObjectId;
				}
				Entity entity = PromptEntityOptions.Pick(path[path.Length - 1], ref error, out Point3d point);
				return entity == null ? null : new object[] { entity.ObjectId, point, transform, containers };
			}, "Select an object.");
			object[] picked = status == PromptStatus.OK ? (object[])value : new object[] { ObjectId.Null, Point3d.Origin, Matrix3d.Identity, new ObjectId[0] };
			return new PromptNestedEntityResult(status, text, (ObjectId)picked[0], (Point3d)picked[1], (Matrix3d)picked[2], (ObjectId[])picked[3]);
		}
	}

	public abstract partial class PromptFileOptions
	{
		/// <summary>Whether the file dialog is shown (FILEDIA 1 and the command line not preferred).</summary>
		internal bool ShowsDialog => !PreferCommandLine && Convert.ToInt32(ApplicationServices.Application.GetSystemVariable("FILEDIA")) == 1;

		/// <summary>
		/// Shows the open or save file dialog where ShowsDialog, and keeps the filter chosen in it;
		/// the dialog opens in the folder kept under its DialogName, and keeps the folder and filter
		/// chosen there (Profiles\&lt;CPROFILE&gt;\Dialogs\&lt;name&gt;). Otherwise asks for the file name on the command line: the initial file name is the
		/// default, a relative name is taken in the initial directory, a name without extension gets
		/// the filter's first one (unless it names an existing file to open); a file to open must exist.
		/// </summary>
		internal PromptFileNameResult DoIt()
		{
			if (ShowsDialog)
				using (WinForms.FileDialog dialog = this is PromptOpenFileOptions ? new WinForms.OpenFileDialog() : (WinForms.FileDialog)new WinForms.SaveFileDialog())
				using (RegistryKey kept = DialogName == null ? null : Registry.CurrentUser.CreateSubKey(Runtime.SystemObjects.DynamicLinker.ProductKey
					+ "\\Profiles\\" + ApplicationServices.Application.GetSystemVariable("CPROFILE") + "\\Dialogs\\" + DialogName))
				{
					dialog.Title = DialogCaption?.Trim();
					dialog.Filter = Filter;
					dialog.FilterIndex = FilterIndex + 1;
					dialog.InitialDirectory = kept?.GetValue("InitialDirectory") as string ?? InitialDirectory;
					dialog.FileName = InitialFileName;
					if (dialog.ShowDialog() != WinForms.DialogResult.OK)
						return new PromptFileNameResult(PromptStatus.Cancel, null);
					FilterIndex = dialog.FilterIndex - 1;
					kept?.SetValue("InitialDirectory", Path.GetDirectoryName(dialog.FileName));
					kept?.SetValue("InitialFilterIndex", FilterIndex);
					return new PromptFileNameResult(PromptStatus.OK, dialog.FileName);
				}
			string prompt = (GetCommandLinePrompt() ?? "").TrimEnd(' ', ':') + (string.IsNullOrEmpty(InitialFileName) ? "" : " <" + InitialFileName + ">") + ": ";
			for (;;)
			{
				string line = Editor.Read(prompt);
				if (line == null)
					return new PromptFileNameResult(PromptStatus.Cancel, null);
				string name = line.Trim('"');
				if (name.Length == 0)
					name = InitialFileName ?? "";
				if (name.Length == 0)
					return new PromptFileNameResult(PromptStatus.None, null);
				if (!Path.IsPathRooted(name) && !string.IsNullOrEmpty(InitialDirectory))
					name = Path.Combine(InitialDirectory, name);
				string extension = GetExtensions()?.Split(';')[0];
				bool open = this is PromptOpenFileOptions;
				if (Path.GetExtension(name).Length == 0 && !string.IsNullOrEmpty(extension) && extension.IndexOfAny(new[] { '*', '?' }) < 0 && !(open && File.Exists(name)))
					name += "." + extension;
				if (!open || File.Exists(name))
					return new PromptFileNameResult(PromptStatus.OK, name);
				Editor.Say("Cannot find the file \"" + name + "\".");
			}
		}
	}

	public sealed partial class PromptPointResult
	{
		internal override void SetValue(object value)
		{
			m_value = (Point3d)value;
		}
	}

	public sealed partial class PromptDoubleResult
	{
		internal override void SetValue(object value)
		{
			m_value = (double)value;
		}
	}

	public sealed partial class PromptDragOptions
	{
		private SelectionSet m_selection;
		private DragCallback m_callback;
		private DragCursor m_cursor;

		/// <summary>A typed point goes to the callback through the sampler; its status may cancel the drag.</summary>
		protected internal override PromptResult DoIt()
		{
			object value = null;
			string text;
			PromptStatus status = Ask(ref value, out text, Points(null), "Invalid point.");
			Point3d point = status == PromptStatus.OK ? (Point3d)value : Point3d.Origin;
			if (status == PromptStatus.OK)
			{
				Matrix3d transform = Matrix3d.Identity;
				int rc = Sampler(ref point, ref transform);
				status = rc == (int)PromptStatus.Cancel || rc == (int)PromptStatus.Error ? (PromptStatus)rc : status;
			}
			return new PromptPointResult(status, text, point);
		}
	}
}
