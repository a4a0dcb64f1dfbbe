// Stand-in for the host database's typed values, result buffers (lists of typed values, the
// managed face of the native resbuf chain), DXF group codes and xrecords.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// A typed value holds its group code cut to a short, plus a value, and two typed values are
    /// equal when both parts are equal. A result buffer is an ordered list of typed values. An
    /// xrecord copies a buffer into an array when it is set and builds a new buffer from that array
    /// on each get, so edits to the returned buffer change nothing until it is assigned back.
    /// Create resolves a pointer through StandIn.Native: to the same buffer, to a copy of a mapped
    /// list of typed values, or to null.
    /// </summary>
    public enum DxfCode
    {
        Invalid = -9999, XDictionary = -6, PReactors = -5, Operator = -4, XDataStart = -3, FirstEntityId = -2, HeaderId = -1,
        Start = 0, Text = 1, XRefPath = 1, ShapeName = 2, AttributeTag = 2, BlockName = 2, SymbolTableName = 2, MlineStyleName = 2,
        SymbolTableRecordName = 2, AttributePrompt = 3, DimStyleName = 3, LinetypeProse = 3, TextFontFile = 3, Description = 3,
        DimPostString = 3, TextBigFontFile = 4, DimensionAlternativePrefixSuffix = 4, CLShapeName = 4, SymbolTableRecordComments = 4,
        Handle = 5, DimensionBlock = 5, LinetypeName = 6, DimBlk1 = 6, TextStyleName = 7, DimBlk2 = 7, LayerName = 8, CLShapeText = 9,
        XCoordinate = 10, YCoordinate = 20, ZCoordinate = 30, Elevation = 38, Thickness = 39, Real = 40, TxtSize = 40, TxtStyleXScale = 41,
        LinetypeScale = 48, Angle = 50, LinetypePattern = 49, Visibility = 60, LayerLinetype = 61, Color = 62, HasSubentities = 66, ViewportVisibility = 67,
        ViewportActive = 68, ViewportNumber = 69, Int16 = 70, Int32 = 90, Normal = 210, UcsOrg = 110, UcsOrientationX = 111, UcsOrientationY = 112,
        Subclass = 100, ControlString = 102, DimVarHandle = 105, GradientObjType = 450, Int64 = 160, ExtendedDataAsciiString = 1000,
        ExtendedDataRegAppName = 1001, ExtendedDataControlString = 1002, ExtendedDataLayerName = 1003, ExtendedDataBinaryChunk = 1004,
        ExtendedDataHandle = 1005, ExtendedDataXCoordinate = 1010, ExtendedDataReal = 1040, ExtendedDataInteger16 = 1070,
        ExtendedDataInteger32 = 1071, SoftPointerId = 330, HardPointerId = 340, SoftOwnershipId = 350, HardOwnershipId = 360,
        ArbitraryHandle = 320, LineWeight = 370, PlotStyleNameType = 380, PlotStyleNameId = 390, Bool = 290, Comment = 999,
    }

    /// <summary>A value tagged with its group code.</summary>
    public struct TypedValue : IEquatable<TypedValue>
    {
        private readonly short m_typeCode;
        private readonly object m_value;

        public TypedValue(int typeCode) : this(typeCode, null) { }
        public TypedValue(int typeCode, object value) { m_typeCode = (short)typeCode; m_value = value; }

        public short TypeCode => m_typeCode;
        public object Value => m_value;

        public bool Equals(TypedValue other) => m_typeCode == other.m_typeCode && Equals(m_value, other.m_value);
        public override bool Equals(object obj) => obj is TypedValue tv && Equals(tv);
        public override int GetHashCode() => m_typeCode ^ (m_value?.GetHashCode() ?? 0);
        public static bool operator ==(TypedValue a, TypedValue b) => a.Equals(b);
        public static bool operator !=(TypedValue a, TypedValue b) => !a.Equals(b);
        public override string ToString() => "(" + m_typeCode + "," + m_value + ")";
    }

    /// <summary>A list of typed values.</summary>
    [Wrapper("resbuf")]
    public sealed class ResultBuffer : DisposableWrapper, IEnumerable<TypedValue>, IEnumerable
    {
        private readonly List<TypedValue> m_values = new List<TypedValue>();

        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] values) { if (values != null) m_values.AddRange(values); }

        /// <summary>The buffer behind a native resbuf pointer (the stand-in's native memory maps it to its values).</summary>
        public static ResultBuffer Create(IntPtr buffer, bool autoDelete)
        {
            object native = StandIn.Native.Get(buffer);
            if (native is ResultBuffer rb) return rb;
            return native is IEnumerable<TypedValue> values ? new ResultBuffer(new List<TypedValue>(values).ToArray()) : null;
        }

        public void Add(TypedValue value) => m_values.Add(value);
        public int Count => m_values.Count;
        public TypedValue[] AsArray() => m_values.ToArray();
        public IEnumerator<TypedValue> GetEnumerator() => m_values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_values.GetEnumerator();
        public override bool Equals(object obj) => obj is ResultBuffer o && System.Linq.Enumerable.SequenceEqual(m_values, o.m_values);
        public override int GetHashCode() => m_values.Count;
        public override string ToString() => "(" + string.Join(",", m_values) + ")";
    }

    /// <summary>A database object holding a list of typed values.</summary>
    [Wrapper("AcDbXrecord")]
    public class Xrecord : DBObject
    {
        private TypedValue[] m_data;
        public Xrecord() { }
        protected internal Xrecord(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public ResultBuffer Data
        {
            get => m_data == null ? null : new ResultBuffer(m_data);
            set => m_data = value?.AsArray();
        }

        public bool XlateReferences { get; set; } = true;
        public DuplicateRecordCloning MergeStyle { get; set; } = DuplicateRecordCloning.Ignore;
    }
}
