using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    internal sealed class SmartExploder
    {
        /// <summary>
        /// Completes the viewport transform of an MText: TransformBy scales its text and its box;
        /// the widths of its columns and of the gaps between them are scaled here.
        /// </summary>
        internal static void TransformMTextEnt(MText mtext, double scale)
        {
            if (mtext == null || scale <= 0.0 || scale == 1.0)
            {
                return;
            }
            if (mtext.ColumnType != ColumnType.NoColumns)
            {
                mtext.ColumnWidth *= scale;
                mtext.ColumnGutterWidth *= scale;
            }
        }
    }
}
