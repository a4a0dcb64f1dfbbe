// Stand-in for the host database's text editor (AcDbTextEditor): the base of the in-place text
// editor that acmgd wraps, and the paragraph alignments it reports. The editing itself is done by
// acmgd's stand-in of the native in-place editor (stubs/acmgd/DataTextEditor.cs).
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    [Wrapper("AcDbTextEditor")]
    public class TextEditor : DisposableWrapper
    {
        protected TextEditor(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }
    }

    public sealed class TextEditorParagraph
    {
        private TextEditorParagraph() { }

        public enum AlignmentType { AlignmentDefault = 0, AlignmentLeft = 1, AlignmentCenter = 2, AlignmentRight = 3, AlignmentJustify = 4, AlignmentDistribute = 5 }
    }
}
