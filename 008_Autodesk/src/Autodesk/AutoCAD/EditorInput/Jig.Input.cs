using System;
using Autodesk.AutoCAD.Geometry;
using StandIn;

namespace Autodesk.AutoCAD.EditorInput
{
	public sealed partial class Editor
	{
		/// <summary>
		/// One drag: the jig's sampler reads the typed answer through its prompts, and a sample it
		/// takes (SamplerStatus.OK with a value) updates an EntityJig's entity. A DrawJig only draws
		/// the drag's preview, and the stand-in has no display to draw it on.
		/// </summary>
		public PromptResult Drag(Jig jig)
		{
			Editor outer = Active;
			Active = this;
			try
			{
				SamplerStatus status = jig.Sampler(jig.Prompts);
				PromptResult result = jig.Prompts.Result ?? new PromptResult(PromptStatus.Error, null);
				if (status == SamplerStatus.Cancel)
					result.SetStatus(PromptStatus.Cancel);
				else if (status == SamplerStatus.OK && result.Status == PromptStatus.OK && jig is EntityJig entityJig)
					entityJig.Update();
				FireDraggingEnded(new DraggingEndedEventArgs(result.Status, (result as PromptPointResult)?.Value ?? Point3d.Origin));
				return result;
			}
			finally
			{
				Active = outer;
			}
		}
	}

	public abstract partial class EntityJig
	{
		private protected override unsafe AcMgJig* CreateImpJig()
		{
			return (AcMgJig*)Native.ToPointer(this);
		}
	}

	public abstract partial class DrawJig
	{
		private protected override unsafe AcMgJig* CreateImpJig()
		{
			return (AcMgJig*)Native.ToPointer(this);
		}
	}

	public sealed partial class JigPromptStringOptions
	{
		public JigPromptStringOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
		public JigPromptStringOptions(string message) : base(message) { }
		public JigPromptStringOptions() { }
	}

	public abstract partial class JigPromptGeometryOptions
	{
		protected internal JigPromptGeometryOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
		protected internal JigPromptGeometryOptions(string message) : base(message) { }
		protected internal JigPromptGeometryOptions() { }
	}

	public sealed partial class JigPromptAngleOptions
	{
		public JigPromptAngleOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
		public JigPromptAngleOptions(string message) : base(message) { }
		public JigPromptAngleOptions() { }

		protected internal override string GetDefaultValueString() => Runtime.Converter.AngleToString((double)DefaultValueWorker);
	}

	public sealed partial class JigPromptDistanceOptions
	{
		public JigPromptDistanceOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
		public JigPromptDistanceOptions(string message) : base(message) { }
		public JigPromptDistanceOptions() { }

		protected internal override string GetDefaultValueString() => Runtime.Converter.DistanceToString((double)DefaultValueWorker);
	}

	public sealed partial class JigPromptPointOptions
	{
		public JigPromptPointOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
		public JigPromptPointOptions(string message) : base(message) { }
		public JigPromptPointOptions() { }
	}

	public sealed partial class JigPrompts
	{
		public PromptResult AcquireString(JigPromptStringOptions options)
		{
			return Acquire(options, (string input, ref string error) => input, value => new PromptResult(PromptStatus.OK, (string)value));
		}

		/// <summary>An angle in the current units, or the direction from the base point to a typed point; in radians.</summary>
		public PromptDoubleResult AcquireAngle(JigPromptAngleOptions options)
		{
			return (PromptDoubleResult)Acquire(options, (string input, ref string error) =>
			{
				double angle;
				Point3d p;
				if (Editor.TryConvert(Runtime.Converter.StringToAngle, input, out angle))
					return Checked(options, angle, ref error);
				if (options.UseBasePoint && Editor.TryParsePoint(input, options.BasePoint, out p))
					return Checked(options, Math.Atan2(p.Y - options.BasePoint.Y, p.X - options.BasePoint.X), ref error);
				return null;
			}, value => new PromptDoubleResult(PromptStatus.OK, null, value == null ? 0.0 : (double)value));
		}

		/// <summary>A distance in the current units, or the distance from the base point to a typed point.</summary>
		public PromptDoubleResult AcquireDistance(JigPromptDistanceOptions options)
		{
			return (PromptDoubleResult)Acquire(options, (string input, ref string error) =>
			{
				double distance;
				Point3d p;
				if (Editor.TryConvert(Runtime.Converter.StringToDistance, input, out distance))
					return Checked(options, distance, ref error);
				if (options.UseBasePoint && Editor.TryParsePoint(input, options.BasePoint, out p))
					return Checked(options, options.BasePoint.DistanceTo(p), ref error);
				return null;
			}, value => new PromptDoubleResult(PromptStatus.OK, null, value == null ? 0.0 : (double)value));
		}

		public PromptPointResult AcquirePoint(JigPromptPointOptions options)
		{
			return (PromptPointResult)Acquire(options, (string input, ref string error) =>
			{
				Point3d p;
				return Editor.TryParsePoint(input, options.UseBasePoint ? options.BasePoint : (Point3d?)null, out p) ? (object)p : null;
			}, value => new PromptPointResult(PromptStatus.OK, null, value == null ? Point3d.Origin : (Point3d)value));
		}

		/// <summary>A number the input controls refuse (zero, negative) comes back with the reason.</summary>
		private static object Checked(JigPromptOptions options, double value, ref string error)
		{
			UserInputControls controls = options.UserInputControls;
			if (value < 0 && (controls & UserInputControls.NoNegativeResponseAccepted) != 0)
				error = "Value must be zero or positive.";
			else if (value == 0 && (controls & UserInputControls.NoZeroResponseAccepted) != 0)
				error = "Value must be nonzero.";
			return error == null ? (object)value : null;
		}

		/// <summary>
		/// One sample from one typed answer: a value (kNormal), a keyword (its number), an empty
		/// line (kNull: the default, or None), other text where AcceptOtherInputString is set
		/// (kOther), or a cancel; a refused answer shows why and is asked again.
		/// </summary>
		private PromptResult Acquire(JigPromptOptions options, PromptEditorOptions.Parser parse, Func<object, PromptResult> make)
		{
			Editor.Active?.FireDragging(new DraggingEventArgs(options.Message));
			for (;;)
			{
				string line = Editor.Read(options.FormatPrompt());
				object value = null;
				AcEdJig.DragStatus status;
				if (line == null)
					status = AcEdJig.DragStatus.kCancel;
				else if (line.Length == 0)
					status = AcEdJig.DragStatus.kNull;
				else if (options.Keywords.Match(line) is PromptKeyword keyword)
				{
					int index = 0;
					while (options.Keywords[index] != keyword)
						index++;
					status = (AcEdJig.DragStatus)(index + 1);
				}
				else
				{
					string error = null;
					value = parse(line, ref error);
					if (value != null)
						status = AcEdJig.DragStatus.kNormal;
					else if (error == null && (options.UserInputControls & UserInputControls.AcceptOtherInputString) != 0)
						status = AcEdJig.DragStatus.kOther;
					else
					{
						Editor.Say(error ?? "Invalid input.");
						continue;
					}
				}
				PromptResult result = make(value);
				result.SetStringResult(line);
				options.CalculateResult(status, result);
				m_dragStatus = status;
				m_result = result;
				return result;
			}
		}
	}
}
