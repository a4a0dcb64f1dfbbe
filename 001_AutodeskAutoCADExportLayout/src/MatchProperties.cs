using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    internal sealed class MatchProperties
    {
        /// <summary>
        /// Gives dest the general properties of src: layer, colour, linetype and its scale,
        /// lineweight, plot style, transparency and visibility. Both must be in the same database.
        /// </summary>
        internal static void Match(Entity dest, Entity src)
        {
            dest.LayerId = src.LayerId;
            dest.Color = src.Color;
            dest.LinetypeId = src.LinetypeId;
            dest.LinetypeScale = src.LinetypeScale;
            dest.LineWeight = src.LineWeight;
            dest.PlotStyleNameId = src.PlotStyleNameId;
            dest.Transparency = src.Transparency;
            dest.Visible = src.Visible;
        }
    }
}
