/*
 * Defines the managed side of interactive dragging: Jig keeps a native jig pointer and a lazily
 * made JigPrompts, and subclasses either update a held Entity (EntityJig) or draw directly
 * (DrawJig) from the input read in Sampler. The prompt option classes carry cursor, input-control,
 * base-point and default-value settings, and JigPromptOptions.CalculateResult turns a native drag
 * status into a PromptResult status and value. JigPrompts offers string, angle, distance and point
 * overloads that each build the matching options object from message and keyword strings and pass
 * it to the overload taking options.
 */
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
    [Wrapper("AcEdJig")]
    public abstract class Jig
    {
        /// <summary>
        /// Native jig object; the constructor leaves it null and nothing in this class assigns it,
        /// so GetImpObj can return null.
        /// </summary>
        unsafe private AcEdJig* m_pImp;

        /// <summary>
        /// Each concrete jig kind supplies how its native counterpart is created.
        /// </summary>
        unsafe abstract private protected AcMgJig* CreateImpJig();

        unsafe internal AcEdJig* GetImpObj()
        {
            return m_pImp;
        }

        private JigPrompts m_prompt;
        /// <summary>
        /// Created on first read and then reused, so every caller of Prompts on one jig shares the
        /// same JigPrompts and its drag status and result.
        /// </summary>
        internal JigPrompts Prompts
        {
            get
            {
                if (m_prompt == null)
                    m_prompt = new JigPrompts(this);

                return m_prompt;
            }
        }

        unsafe private protected Jig()
        {
            m_pImp = null;
            m_prompt = null;
        }

        /// <summary>
        /// Subclasses read input through the given prompts and report the outcome as a
        /// SamplerStatus.
        /// </summary>
        abstract protected internal SamplerStatus Sampler(JigPrompts prompts);

        /// <summary>
        /// Returning null supplies no dynamic dimensions; overrides may build them for the given
        /// dimension scale.
        /// </summary>
        protected internal virtual DynamicDimensionDataCollection GetDynamicDimensionData(double dimScale)
        {
            return null;
        }

        /// <summary>
        /// No-op by default, so dimension value changes are ignored unless overridden.
        /// </summary>
        protected internal virtual void OnDimensionValueChanged(DynamicDimensionChangedEventArgs e)
        {
            return;
        }
    }

    public abstract partial class EntityJig : Jig
    {
        /// <summary>
        /// Entity supplied at construction; this class never replaces the reference.
        /// </summary>
        private Entity m_entity;

        protected internal EntityJig(Entity entity): base()
        {
            m_entity = entity;
        }

        protected internal Entity Entity
        {
            get
            {
                return m_entity;
            }
        }

        /// <summary>
        /// Subclasses apply the latest sampled input to Entity; the bool is marshalled as a
        /// one-byte U1 value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        abstract protected internal bool Update();
    }

    public abstract partial class DrawJig : Jig
    {
        protected internal DrawJig() : base()
        {
        }

        /// <summary>
        /// Subclasses render the jig's current state themselves; the result is marshalled as a
        /// one-byte value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        abstract protected internal bool WorldDraw(Autodesk.AutoCAD.GraphicsInterface.WorldDraw draw);

        /// <summary>
        /// Per-viewport drawing does nothing unless overridden.
        /// </summary>
        protected internal virtual void ViewportDraw(Autodesk.AutoCAD.GraphicsInterface.ViewportDraw draw)
        {
            return;
        }
    }

    public abstract class JigPromptOptions : PromptOptions
    {
        /// <summary>
        /// Every constructor and CommonInit start the cursor as Crosshair and the input controls as
        /// 0, with no bits set.
        /// </summary>
        private CursorType m_cursorType;
        private UserInputControls m_uic;

        protected internal JigPromptOptions(string messageAndKeywords, string globalKeywords)
          : base(messageAndKeywords, globalKeywords)
        {

            m_cursorType = CursorType.Crosshair;
            m_uic = 0;
        }

        protected internal JigPromptOptions(string message)
          : base(message)
        {
            m_cursorType = CursorType.Crosshair;
            m_uic = 0;
        }

        /// <summary>
        /// Passes an empty message to the base, so the prompt starts with no text.
        /// </summary>
        protected internal JigPromptOptions()
          : base("")
        {
            m_cursorType = CursorType.Crosshair;
            m_uic = 0;
        }

        /// <summary>
        /// Restores the constructor defaults, discarding any cursor or input-control value set
        /// through the properties.
        /// </summary>
        protected internal void CommonInit()
        {
            m_cursorType = CursorType.Crosshair;
            m_uic = 0;
        }

        /// <summary>
        /// Maps a native drag status to a result status and value. Statuses above kNormal are
        /// keyword picks: integer value n selects Keywords[n - 1], so a value of 2, when above
        /// kNormal, returns the global name of Keywords[1]. The remaining statuses are matched one
        /// by one, and any unmatched status becomes Other.
        /// </summary>
        protected internal void CalculateResult(AcEdJig.DragStatus status, PromptResult result)
        {
            if (status > AcEdJig.DragStatus.kNormal)
            {
                result.SetStatus(PromptStatus.Keyword);
                // Debug builds check that n - 1 lies within Keywords before indexing.
                System.Diagnostics.Debug.Assert(Keywords.Count > (int)status - 1);
                PromptKeyword keyword = Keywords[(int)status - 1];
                result.SetStringResult(keyword.GlobalName);
            }
            else if (status == AcEdJig.DragStatus.kModeless)
            {
                result.SetStatus(PromptStatus.Modeless);
            }
            else if (status == AcEdJig.DragStatus.kCancel)
            {
                result.SetStatus(PromptStatus.Cancel);
            }
            else if (status == AcEdJig.DragStatus.kNull)
            {
                // An empty response (kNull) falls back in order: the default value if
                // UseDefaultValue is set, else the default keyword, else None.
                if (UseDefaultValue)
                {
                    result.SetStatus(PromptStatus.OK);
                    result.SetValue(DefaultValueWorker);
                }
                else if (HasDefaultKeyword)
                {
                    result.SetStatus(PromptStatus.Keyword);
                    result.SetStringResult(Keywords.Default);
                }
                else
                {
                    result.SetStatus(PromptStatus.None);
                }
            }
            else if (status == AcEdJig.DragStatus.kNormal)
            {
                result.SetStatus(PromptStatus.OK);
            }
            else
            {
                result.SetStatus(PromptStatus.Other);
            }
        }

        public CursorType Cursor
        {
            get
            {
                return m_cursorType;
            }
            set
            {
                m_cursorType = value;
            }
        }

        public UserInputControls UserInputControls
        {
            get
            {
                return m_uic;
            }
            set
            {
                m_uic = value;
            }
        }
    }

    public sealed partial class JigPromptStringOptions : JigPromptOptions
    {
        /// <summary>
        /// Reads DefaultValueWorker back with a cast, which throws InvalidCastException if a
        /// non-string value was stored there; a null worker gives null.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return (string)DefaultValueWorker;
            }
            set
            {
                DefaultValueWorker = value;
            }
        }
    }

    public abstract partial class JigPromptGeometryOptions : JigPromptOptions
    {
        /// <summary>
        /// BasePoint starts as the default Point3d and UseBasePoint as false until assigned;
        /// neither setter checks its value.
        /// </summary>
        private Point3d m_basePoint;
        private bool m_useBasePoint;

        public Point3d BasePoint
        {
            get
            {
                return m_basePoint;
            }
            set
            {
                m_basePoint = value;
            }
        }

        public bool UseBasePoint
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_useBasePoint;
            }
            [param : MarshalAs(UnmanagedType.U1)]
            set
            {
                m_useBasePoint = value;
            }
        }
    }

    public sealed partial class JigPromptAngleOptions : JigPromptGeometryOptions
    {
        /// <summary>
        /// Write-only: the value is boxed into DefaultValueWorker, so CalculateResult returns it on
        /// an empty response when UseDefaultValue is set.
        /// </summary>
        public double DefaultValue
        {
            set
            {
                DefaultValueWorker = value;
            }
        }
    }

    public sealed partial class JigPromptDistanceOptions : JigPromptGeometryOptions
    {
        /// <summary>
        /// Same write-only pattern as the angle options, storing the distance default for
        /// CalculateResult.
        /// </summary>
        public double DefaultValue
        {
            set
            {
                DefaultValueWorker = value;
            }
        }
    }

    public sealed partial class JigPromptPointOptions : JigPromptGeometryOptions
    {
        /// <summary>
        /// Stores the point default that CalculateResult hands back on an empty response if
        /// UseDefaultValue is set.
        /// </summary>
        public Point3d DefaultValue
        {
            set
            {
                DefaultValueWorker = value;
            }
        }
    }

    public sealed partial class JigPrompts
    {
        private Jig m_jig;
        /// <summary>
        /// Exposed to assembly code through the internal DragStatus and Result properties.
        /// </summary>
        private AcEdJig.DragStatus m_dragStatus;
        private PromptResult m_result;

        internal AcEdJig.DragStatus DragStatus
        {
            get
            {
                return m_dragStatus;
            }
        }

        internal PromptResult Result
        {
            get
            {
                return m_result;
            }
        }

        internal JigPrompts(Jig jig)
        {
            m_jig = jig;
        }

        /// <summary>
        /// Each overload taking strings builds a fresh options object per call, so option settings
        /// do not carry over between calls.
        /// </summary>
        public PromptResult AcquireString(string messageAndKeywords, string globalKeywords)
        {
            return AcquireString(new JigPromptStringOptions(messageAndKeywords, globalKeywords));
        }

        public PromptResult AcquireString(string message)
        {
            return AcquireString(new JigPromptStringOptions(message));
        }

        public PromptResult AcquireString()
        {
            return AcquireString(new JigPromptStringOptions());
        }

        public PromptDoubleResult AcquireAngle(string messageAndKeywords, string globalKeywords)
        {
            return AcquireAngle(new JigPromptAngleOptions(messageAndKeywords, globalKeywords));
        }

        public PromptDoubleResult AcquireAngle(string message)
        {
            return AcquireAngle(new JigPromptAngleOptions(message));
        }

        public PromptDoubleResult AcquireAngle()
        {
            return AcquireAngle(new JigPromptAngleOptions());
        }

        public PromptDoubleResult AcquireDistance(string messageAndKeywords, string globalKeywords)
        {
            return AcquireDistance(new JigPromptDistanceOptions(messageAndKeywords,
              globalKeywords));
        }

        public PromptDoubleResult AcquireDistance(string message)
        {
            return AcquireDistance(new JigPromptDistanceOptions(message));
        }

        public PromptDoubleResult AcquireDistance()
        {
            return AcquireDistance(new JigPromptDistanceOptions());
        }

        public PromptPointResult AcquirePoint(string messageAndKeywords, string globalKeywords)
        {
            return AcquirePoint(new JigPromptPointOptions(messageAndKeywords, globalKeywords));
        }

        public PromptPointResult AcquirePoint(string message)
        {
            return AcquirePoint(new JigPromptPointOptions(message));
        }

        public PromptPointResult AcquirePoint()
        {
            return AcquirePoint(new JigPromptPointOptions());
        }
    }
}
