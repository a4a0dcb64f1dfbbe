// Stand-in for the host database's multiline styles (their elements, caps, fill) and the scales
// of the annotation scale list.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>One line of a multiline style: its offset from the centre, colour and linetype.</summary>
    public sealed class MlineStyleElement
    {
        private MlineStyleElement() { }
        public MlineStyleElement(double offset, Color color, ObjectId linetype) { Offset = offset; Color = color; LinetypeId = linetype; }
        public double Offset { get; set; }
        public Color Color { get; set; }
        public ObjectId LinetypeId { get; set; }
    }

    /// <summary>The elements of a style, kept in order of decreasing offset.</summary>
    public sealed class MlineStyleElementCollection : IEnumerable<MlineStyleElement>, IEnumerable
    {
        private List<MlineStyleElement> m_items = new List<MlineStyleElement>();
        public int Count => m_items.Count;
        public MlineStyleElement this[int index] { get => m_items[index]; set => m_items[index] = value; }

        public int Add(MlineStyleElement element, bool isNewElement)
        {
            int i = 0;
            while (i < m_items.Count && m_items[i].Offset >= element.Offset) i++;
            m_items.Insert(i, element);
            return i;
        }

        public void RemoveAt(int index) => m_items.RemoveAt(index);
        public void Clear() => m_items.Clear();
        public IEnumerator<MlineStyleElement> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_items.GetEnumerator();
    }

    [Wrapper("AcDbMlineStyle"), DxfName("MLINESTYLE")]
    public sealed class MlineStyle : DBObject
    {
        public MlineStyle() { }

        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public MlineStyleElementCollection Elements { get; private set; } = new MlineStyleElementCollection();
        public double StartAngle { get; set; } = Math.PI / 2;
        public double EndAngle { get; set; } = Math.PI / 2;
        public bool ShowMiters { get; set; }
        public bool StartSquareCap { get; set; }
        public bool EndSquareCap { get; set; }
        public bool StartRoundCap { get; set; }
        public bool EndRoundCap { get; set; }
        public bool StartInnerArcs { get; set; }
        public bool EndInnerArcs { get; set; }
        public bool Filled { get; set; }
        public Color FillColor { get; set; } = Color.FromColorIndex(ColorMethod.ByLayer, 256);

        /// <summary>Takes over another style's elements and settings (its name too unless checkIfReferenced says keep).</summary>
        public void Set(MlineStyle source, bool checkIfReferenced)
        {
            Touch();
            string name = Name;
            DrawingFiler.CopyFields(source, this, typeof(MlineStyle));
            if (checkIfReferenced) Name = name;
        }

        public void Initialize()
        {
            Touch();
            Elements = new MlineStyleElementCollection();
            StartAngle = EndAngle = Math.PI / 2;
            ShowMiters = StartSquareCap = EndSquareCap = StartRoundCap = EndRoundCap = StartInnerArcs = EndInnerArcs = Filled = false;
        }
    }

    /// <summary>A scale of the drawing's scale list (paper units : drawing units).</summary>
    [DxfName("SCALE")]
    internal sealed class ScaleRecord : DBObject
    {
        public ScaleRecord() { }
        public string Name { get; set; } = "";
        public double PaperUnits { get; set; } = 1;
        public double DrawingUnits { get; set; } = 1;
        public bool IsTemporary { get; set; }
    }
}
