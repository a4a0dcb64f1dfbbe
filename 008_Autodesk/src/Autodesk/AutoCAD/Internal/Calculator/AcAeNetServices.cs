/*
 * Provides three groups of calculator and block-editor support types. AcAeNetServices keeps
 * process-wide delegate slots that other code fills with dialog callbacks and reads back later.
 * XYZPoint, Unit and CalcValueType are plain values that the event argument classes carry.
 * GlobalVariable, CalcGlobalVariableBag, CalcGlobalVariableServices, CalcHostServices, CalcContext
 * and CalcEngine wrap native calculator objects behind DisposableWrapper. Each wrapper turns its
 * stored pointer into a typed pointer through GetImpObj before calling into Module1.
 */
using System;
using System.Collections;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.Windows;
using Autodesk.AutoCAD.Internal;
using Acmgd;

public class AcAeNetServices
{
    /// <summary>
    /// Stores the callback in a static field, so one delegate is shared by the whole process. A
    /// later call replaces the earlier one, and passing null clears it.
    /// </summary>
    public static void SetInvokeLookupDialogProc(InvokeLookupDialog pProc)
    {
        mpInvokeLookupDialogProc = pProc;
    }
    /// <summary>
    /// Returns whatever SetInvokeLookupDialogProc last stored, or null if nothing has been set yet,
    /// so a caller must check for null before invoking it.
    /// </summary>
    public static InvokeLookupDialog GetInvokeLookupDialogProc()
    {
        return mpInvokeLookupDialogProc;
    }
    /// <summary>
    /// The remaining Set/Get pairs work the same way. Each has its own static slot, so setting one
    /// dialog callback leaves the others untouched.
    /// </summary>
    public static void SetInvokeBTableDialogProc(InvokeBTableDialog pProc)
    {
        mpInvokeBTableDialogProc = pProc;
    }
    public static InvokeBTableDialog GetInvokeBTableDialogProc()
    {
        return mpInvokeBTableDialogProc;
    }
    public static void SetInvokeBTableDialog2Proc(InvokeBTableDialog2 pProc)
    {
        mpInvokeBTableDialog2Proc = pProc;
    }
    public static InvokeBTableDialog2 GetInvokeBTableDialog2Proc()
    {
        return mpInvokeBTableDialog2Proc;
    }
    public static void SetInvokeBTableDialog3Proc(InvokeBTableDialog3 pProc)
    {
        mpInvokeBTableDialog3Proc = pProc;
    }
    public static InvokeBTableDialog3 GetInvokeBTableDialog3Proc()
    {
        return mpInvokeBTableDialog3Proc;
    }
    public static void SetInvokeBESettingsProc(InvokeBESettings pProc)
    {
        mpInvokeBESettingsProc = pProc;
    }
    public static InvokeBESettings GetInvokeBESettingsProc()
    {
        return mpInvokeBESettingsProc;
    }
    public AcAeNetServices()
    {
    }
    /// <summary>
    /// The slots belong to the type rather than to instances and start out null. Constructing an
    /// AcAeNetServices object therefore neither resets nor reads them.
    /// </summary>
    private static InvokeLookupDialog mpInvokeLookupDialogProc = null;
    private static InvokeBTableDialog mpInvokeBTableDialogProc = null;
    private static InvokeBTableDialog2 mpInvokeBTableDialog2Proc = null;
    private static InvokeBTableDialog3 mpInvokeBTableDialog3Proc = null;
    private static InvokeBESettings mpInvokeBESettingsProc = null;
    /// <summary>
    /// Each constraint member equals ConstraintParameter plus a multiple of 8 (12 = 4 + 8, 20 = 4 +
    /// 16), and each member from Point onward equals LegacyParameter plus a multiple of 8 (9 = 1 +
    /// 8, 81 = 1 + 80). As a result, value &amp; 7 gives 4 for constraints and 1 for the later
    /// members.
    /// </summary>
    public enum BlockParameterType
    {
        Unknown = 0,
        LegacyParameter = 1,
        UserParameter = 2,
        ConstraintParameter = 4,
        HorizontalConstraint = 12,
        VerticalConstraint = 20,
        AlignedConstraint = 28,
        AngularConstraint = 36,
        RadialConstraint = 44,
        DiametricConstraint = 52,
        Point = 9,
        Linear = 17,
        Polar = 25,
        XY = 33,
        Rotation = 41,
        Alignment = 49,
        Flip = 57,
        Visibility = 65,
        Lookup = 73,
        BasePoint = 81
    }
    /// <summary>
    /// Members run 0 through 6 with None last, so default(UserParameterType) is Distance, not None.
    /// </summary>
    public enum UserParameterType
    {
        Distance = 0,
        Area = 1,
        Volume = 2,
        Scalar = 3,
        Angle = 4,
        String = 5,
        None = 6
    }
}
namespace Autodesk.AutoCAD.Internal.Calculator
{
    /// <summary>
    /// A mutable value type: copies are independent. CalcValueType.V returns a copy, so to change
    /// one coordinate you read V, set the coordinate, and assign V back.
    /// </summary>
    public struct XYZPoint
    {
        private double m_X;
        private double m_Y;
        private double m_Z;
        public XYZPoint(double X, double Y, double Z)
        {
            m_X = X;
            m_Y = Y;

            m_Z = Z;
        }
        public double X
        {
            get
            {
                return (m_X);
            }
            set
            {
                m_X = value;
            }
        }
        public double Y
        {
            get
            {
                return (m_Y);
            }
            set
            {
                m_Y = value;
            }
        }
        public double Z
        {
            get
            {
                return (m_Z);
            }
            set
            {
                m_Z = value;
            }
        }
        /// <summary>
        /// Coordinates are compared with exact ==. NaN never equals itself, 0.0 equals -0.0, and a
        /// boxed value of any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is XYZPoint))
                return false;
            XYZPoint XYZPoint = (XYZPoint)obj;
            return (m_X == XYZPoint.m_X) && (m_Y == XYZPoint.m_Y) && (m_Z == XYZPoint.m_Z);
        }
        /// <summary>
        /// Both operators defer to Equals, so they follow the same exact-match rule.
        /// </summary>
        public static bool operator !=(XYZPoint a, XYZPoint b)
        {
            return !a.Equals(b);
        }
        public static bool operator ==(XYZPoint a, XYZPoint b)
        {
            return a.Equals(b);
        }
        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// Pairs a distance value with its base unit type.
    /// </summary>
    public struct Unit
    {
        public double m_Distance;
        public AcCalCompoundUnit.DistanceBaseUnitType m_DistanceUnitType;
        /// <summary>
        /// Applies the same inches default as the constructor. default(Unit), array elements and
        /// struct fields such as CalcValueType.m_Unit are created without running the parameterless
        /// constructor.
        /// </summary>
        internal void init()
        {
            m_DistanceUnitType = AcCalCompoundUnit.DistanceBaseUnitType.kDistanceInches;
        }
        public Unit()
        {
            m_DistanceUnitType = AcCalCompoundUnit.DistanceBaseUnitType.kDistanceInches;
        }
    }
    /// <summary>
    /// Holds either a vector in V or a scalar in R. Type decides which one ToString reports; both
    /// fields stay stored whatever Type is.
    /// </summary>
    public struct CalcValueType
    {
        private ValueTypeEnum m_Type;
        private XYZPoint m_V;
        private double m_R;
        private Unit m_Unit;
        public ValueTypeEnum Type
        {
            get
            {
                return (m_Type);
            }
            set
            {
                m_Type = value;
            }
        }
        public XYZPoint V
        {
            get
            {
                return (m_V);
            }
            set
            {
                m_V = value;
            }
        }
        public double R
        {
            get
            {
                return (m_R);
            }
            set
            {
                m_R = value;
            }
        }
        /// <summary>
        /// m_Unit is a field, so the setter changes the Unit inside this struct in place rather
        /// than a copy of it.
        /// </summary>
        public double DistanceUnit
        {
            get
            {
                return (m_Unit.m_Distance);
            }
            set
            {
                m_Unit.m_Distance = value;
            }
        }
        /// <summary>
        /// There is no setter, so the unit type comes only from how the inner Unit was initialized.
        /// </summary>
        public AcCalCompoundUnit.DistanceBaseUnitType DistanceUnitType
        {
            get
            {
                return (m_Unit.m_DistanceUnitType);
            }

        }
        /// <summary>
        /// A null provider makes string.Format use the current culture.
        /// </summary>
        public override string ToString()
        {
            return ToString(null);
        }
        /// <summary>
        /// Example: Type VectorType with V = (1, 2, 3) gives "[1,2,3]". Any other Type prints only
        /// R, so R = 2.5 gives "2.5" in a culture that uses a period as the decimal mark.
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            if (m_Type == ValueTypeEnum.VectorType)
                return string.Format(provider, "[{0},{1},{2}]", m_V.X, m_V.Y, m_V.Z);
            else
                return string.Format(provider, "{0}", m_R);
        }
        //Double and Point Equals
        public override bool Equals(object obj)
        {
            // Compares Type, V and R, but not the unit. V is compared even for scalar values, so
            // two scalars with equal R but different leftover V are unequal.
            if (!(obj is CalcValueType))
                return false;
            CalcValueType b = (CalcValueType)obj;
            if (m_Type == b.m_Type &&
                m_V.Equals(b.m_V) &&
                m_R == b.m_R)
            {
                return true;
            }
            return false;
        }
        public static bool operator !=(CalcValueType a, CalcValueType b)
        {
            return !a.Equals(b);
        }
        public static bool operator ==(CalcValueType a, CalcValueType b)
        {
            return a.Equals(b);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// IOString has a setter, so a handler can replace the text it was given.
    /// </summary>
    public class IOStringEventArgs : EventArgs
    {
        private string m_IOString;
        public IOStringEventArgs(string IOString)
        {
            m_IOString = IOString;
        }
        public string IOString
        {
            get
            {
                return (m_IOString);
            }
            set
            {
                m_IOString = value;
            }
        }

    }
    /// <summary>
    /// FuncName and Result are public fields that handlers can read and overwrite directly.
    /// </summary>
    public class FuncPrologEpilogEventArgs : EventArgs
    {
        public string FuncName;
        public CalcResult Result;
        public FuncPrologEpilogEventArgs(string FuncName, CalcResult Result)
        {
            this.FuncName = FuncName;
            this.Result = Result;
        }
    };

    /// <summary>
    /// IsNewVariable tells a handler whether VariableName was just created or already existed.
    /// </summary>
    public class GlobalVariableEventArgs : EventArgs
    {
        public string VariableName;
        public CalcValueType VariableValue;
        public bool IsNewVariable;
        public GlobalVariableEventArgs(string VariableName, CalcValueType VariableValue, bool IsNewVariable)
        {
            this.VariableName = VariableName;
            this.VariableValue = VariableValue;
            this.IsNewVariable = IsNewVariable;
        }
    };

}
namespace Autodesk.AutoCAD.Internal.Calculator
{
    [global::Autodesk.AutoCAD.Runtime.WrapperAttribute("AcCalGlobalVar")]
    public class GlobalVariable : global::Autodesk.AutoCAD.Runtime.DisposableWrapper
    {
        /// <summary>
        /// Reads the stored pointer and casts it to the native type. GC.KeepAlive keeps the wrapper
        /// reachable until the pointer has been read, so finalization cannot run in between. The
        /// other wrappers below use the same pattern.
        /// </summary>
        internal unsafe global::AcCalGlobalVar* GetImpObj()
        {
            IntPtr ptr = UnmanagedObject;
            void* voidPtr1 = ptr.ToPointer();
            GC.KeepAlive(this);
            return (global::AcCalGlobalVar*)voidPtr1;
        }
        /// <summary>
        /// The base always receives false for autoDelete, and DeleteUnmanagedObject is empty, so
        /// disposing this wrapper never frees the native variable.
        /// </summary>
        internal GlobalVariable(
          IntPtr unmanagedPointer,
          bool autoDelete)
          : base(unmanagedPointer, false)
        {
        }
        protected override unsafe void DeleteUnmanagedObject()
        {
        }
        public unsafe string Name
        {
            get 
            { 
                // Builds a new managed string from the native name pointer on every read.
                string result = new string(global::Module1.GetGlobalVarName((global::AcCalGlobalVar*)GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }
    }
}
namespace Autodesk.AutoCAD.Internal.Calculator
{
    /// <summary>
    /// The collection acts as its own enumerator, so all enumeration shares one native cursor.
    /// </summary>
    [global::Autodesk.AutoCAD.Runtime.WrapperAttribute("AcCalGlobalVarCollection")]
    public class CalcGlobalVariableBag : global::Autodesk.AutoCAD.Runtime.DisposableWrapper, global::System.Collections.IEnumerator, global::System.Collections.IEnumerable
    {
        internal unsafe global::AcCalGlobalVarCollection* GetImpObj()
        {
            IntPtr ptr = UnmanagedObject;
            void* voidPtr1 = ptr.ToPointer();
            GC.KeepAlive(this);
            return (global::AcCalGlobalVarCollection*)voidPtr1;
        }
        internal CalcGlobalVariableBag(
          IntPtr unmanagedPointer,
          bool autoDelete)
          : base(unmanagedPointer, false)
        {
        }
        /// <summary>
        /// Returns this without resetting it. A second foreach, or two interleaved ones, continue
        /// from the shared position unless Reset is called first.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            return this;
        }
        public virtual unsafe object Current
        {
            get 
            { 
                // Each read wraps the native current variable in a new non-owning GlobalVariable,
                // so two reads give two distinct wrappers for the same native object.
                global::AcCalGlobalVar* calGlobalVarPtr = global::Module1.GetCurrentGlobalVar((global::AcCalGlobalVarCollection*)GetImpObj());
                GC.KeepAlive(this);
                return (object)new GlobalVariable((IntPtr)(void*)calGlobalVarPtr, false);
            }
        }
        /// <summary>
        /// Advances the native cursor. foreach calls this before its first read of Current, and the
        /// loop stops when it returns false.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            bool result = global::Module1.MoveNextGlobalVar((global::AcCalGlobalVarCollection*)GetImpObj());
            GC.KeepAlive(this);
            return result;
        }
        /// <summary>
        /// Moves the native cursor back so the next MoveNext starts a fresh pass.
        /// </summary>
        public virtual unsafe void Reset()
        {
            global::Module1.ResetGlobalVars((global::AcCalGlobalVarCollection*)GetImpObj());
            GC.KeepAlive(this);
        }
        protected override unsafe void DeleteUnmanagedObject()
        {
        }
    }
}
namespace Autodesk.AutoCAD.Internal.Calculator
{
    public sealed class CalcGlobalVariableServices : DisposableWrapper
    {
        /// <summary>
        /// Holds the modification handler set through GlobalVariableModifiedEvent.
        /// </summary>
        private OnGlobalVariableModifiedHandler m_GlobalVariableModifiedEvent;
        internal unsafe CAcCalcGlobalVarServicesForManaged* GetImpObj()
        {
            IntPtr ptr = UnmanagedObject;
            void* voidPtr1 = ptr.ToPointer();
            GC.KeepAlive(this);
            return (CAcCalcGlobalVarServicesForManaged*)voidPtr1;
        }
        /// <summary>
        /// Unlike GlobalVariable, this wrapper passes autoDelete through to the base unchanged.
        /// </summary>
        internal CalcGlobalVariableServices(
          IntPtr unmanagedPointer,
          bool autoDelete)
          : base(unmanagedPointer, autoDelete)
        {
        }
        /// <summary>
        /// Assignment replaces the stored delegate. Using += on this property reads, combines and
        /// writes back, which keeps the earlier handlers.
        /// </summary>
        public OnGlobalVariableModifiedHandler GlobalVariableModifiedEvent
        {
            get
            {
                return m_GlobalVariableModifiedEvent;
            }
            set
            {
                m_GlobalVariableModifiedEvent = value;
            }
        }
    }
    /// <summary>
    /// Holds three handler slots for written text and for interactive function prologs and epilogs.
    /// Each property replaces its slot on assignment.
    /// </summary>
    public sealed class CalcHostServices : DisposableWrapper
    {
        private OnWriteStringEventHandler m_WriteStringEvent;
        private OnInteractiveFunctionPrologEventHandler m_FuncPrologEvent;
        private OnInteractiveFunctionEpilogEventHandler m_FuncEpilogEvent;
        internal unsafe CAcCalcHostServicesForManaged* GetImpObj()
        {
            IntPtr ptr = UnmanagedObject;
            void* voidPtr1 = ptr.ToPointer();
            GC.KeepAlive(this);
            return (CAcCalcHostServicesForManaged*)voidPtr1;
        }
        internal CalcHostServices(
          IntPtr unmanagedPointer, bool autoDelete)
          : base(unmanagedPointer, autoDelete)
        {
        }
        public OnWriteStringEventHandler WriteStringEvent
        {
            get
            {
                return m_WriteStringEvent;
            }
            set
            {
                m_WriteStringEvent = value;
            }
        }
        public OnInteractiveFunctionPrologEventHandler FuncPrologEvent
        {
            get
            {
                return m_FuncPrologEvent;
            }
            set
            {
                m_FuncPrologEvent = value;
            }
        }
        public OnInteractiveFunctionEpilogEventHandler FuncEpilogEvent
        {
            get
            {
                return m_FuncEpilogEvent;
            }
            set
            {
                m_FuncEpilogEvent = value;
            }
        }
    }
}
namespace Autodesk.AutoCAD.Internal.Calculator
{
    [global::Autodesk.AutoCAD.Runtime.WrapperAttribute("AcCalcContext")]
    public class CalcContext : global::Autodesk.AutoCAD.Runtime.DisposableWrapper
    {
        /// <summary>
        /// Exposed through the read-only HostServices property; no member here assigns it.
        /// </summary>
        private CalcHostServices m_HostServices;
        private angle_units m_AngleUnits;
        internal unsafe global::AcCalcContext* GetImpObj()
        {
            IntPtr ptr = UnmanagedObject;
            void* voidPtr1 = ptr.ToPointer();
            GC.KeepAlive(this);
            return (global::AcCalcContext*)voidPtr1;
        }
        /// <summary>
        /// A read only property of CalcHostServices
        /// </summary>
        public CalcHostServices HostServices
        {
            get
            {
                return m_HostServices;
            }
        }
        /// <summary>
        /// Angle units setting
        /// </summary>
        public unsafe AngleUnitsEnum AngleUnits
        {
            // Reads the native angle units and maps each known value to its AngleUnitsEnum member.
            // Any unmatched native value falls through and returns None.
            get
            {
                AngleUnitsEnum result = global::Autodesk.AutoCAD.Internal.Calculator.AngleUnitsEnum.None;
                angle_units angleUnits = global::Module1.GetAngleUnits((global::AcCalcContext*)GetImpObj());
                switch (angleUnits)
                {
                    case angle_units.kAngleDegree:
                        result = global::Autodesk.AutoCAD.Internal.Calculator.AngleUnitsEnum.Degree;
                        break;
                    case angle_units.kAngleDegreeMinSec:
                        result = global::Autodesk.AutoCAD.Internal.Calculator.AngleUnitsEnum.DegreeMinSec;
                        break;
                    case angle_units.kAngleGrad:
                        result = global::Autodesk.AutoCAD.Internal.Calculator.AngleUnitsEnum.Grad;
                        break;
                    case angle_units.kAngleRadian:
                        result = global::Autodesk.AutoCAD.Internal.Calculator.AngleUnitsEnum.Radian;
                        break;
                    case angle_units.kAngleSurveyor:
                        result = global::Autodesk.AutoCAD.Internal.Calculator.AngleUnitsEnum.Surveyor;
                        break;
                }
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // Starts from -1. A value with no case, such as AngleUnitsEnum.None, is passed to
                // SetAngleUnits as -1.
                angle_units angleUnits = (angle_units)(-1);
                switch (value)
                {
                    case AngleUnitsEnum.Degree:
                        angleUnits = angle_units.kAngleDegree;
                        break;
                    case AngleUnitsEnum.DegreeMinSec:
                        angleUnits = angle_units.kAngleDegreeMinSec;
                        break;
                    case AngleUnitsEnum.Grad:
                        angleUnits = angle_units.kAngleGrad;
                        break;
                    case AngleUnitsEnum.Radian:
                        angleUnits = angle_units.kAngleRadian;
                        break;
                    case AngleUnitsEnum.Surveyor:
                        angleUnits = angle_units.kAngleSurveyor;
                        break;
                }
                global::Module1.SetAngleUnits((global::AcCalcContext*)GetImpObj(), angleUnits);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Unlike the other wrappers here, this one frees its native object through Module1.delete,
        /// so disposing a CalcContext releases the native context.
        /// </summary>
        protected override unsafe void DeleteUnmanagedObject()
        {
            global::Module1.delete((void*)GetImpObj(), (ulong)32);
            GC.KeepAlive(this);
        }
    }
}
namespace Autodesk.AutoCAD.Internal.Calculator
{
    [global::Autodesk.AutoCAD.Runtime.WrapperAttribute("AcCalEvaluator")]
    public partial class CalcEngine : global::Autodesk.AutoCAD.Runtime.DisposableWrapper
    {
        private CalcGlobalVariableServices m_GlobalVariableServices;
        private CalcGlobalVariableBag m_GlobalVariableBag;
        internal unsafe global::AcCalEvaluator* GetImpObj()
        {
            IntPtr ptr = UnmanagedObject;
            void* voidPtr1 = ptr.ToPointer();
            GC.KeepAlive(this);
            return (global::AcCalEvaluator*)voidPtr1;
        }
        /// <summary>
        /// Wraps the evaluator returned by Module1.GetCalcEvaluator in a new non-owning wrapper on
        /// each call. Two calls give two wrappers over the same pointer, and because
        /// DeleteUnmanagedObject is empty, disposing either one does not free the evaluator.
        /// </summary>
        public static unsafe CalcEngine GetEngine()
        {
            IntPtr unmanagedPointer;
            global::AcCalEvaluator* calcEvaluatorPtr = global::Module1.GetCalcEvaluator();
            unmanagedPointer = new IntPtr((void*)calcEvaluatorPtr);
            return new CalcEngine(unmanagedPointer, false);
        }
        /// <summary>
        /// Stored only on this wrapper, so a second wrapper from GetEngine starts with its own
        /// unset value.
        /// </summary>
        public CalcGlobalVariableServices GlobalVariableServices
        {
            get
            {
                return m_GlobalVariableServices;
            }
            set
            {
                m_GlobalVariableServices = value;
            }

        }
        /// <summary>
        /// Read-only; it returns whatever m_GlobalVariableBag holds.
        /// </summary>
        public CalcGlobalVariableBag GlobalVariableCollection
        {
            get
            {
                return m_GlobalVariableBag;
            }
        }
        protected override unsafe void DeleteUnmanagedObject()
        {
        }
    }
}
