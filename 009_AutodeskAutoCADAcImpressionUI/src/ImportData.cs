/*
 * Holds the export settings handed to an Impression version, and converts them to either of the
 * two option structures the type library defines. The R1 form carries style, drawing space, plot
 * setting, file name and search path. The R2 form adds clip points. Writing one form and reading
 * the other keeps the five shared fields, so callers can fill it once for whichever version ends
 * up chosen.
 */
using Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class ImportData
    {
        private string mDrawingSpace;
        private string mFileName;
        private string mPlotSetting;
        private string mSearchPath; 
        private string mStyleName;
        /// <summary>
        /// Only the R2 properties read or write this. Setting ExportOptionsR1 leaves any earlier
        /// clip points in place.
        /// </summary>
        private Point3d[] mClipPoints;

        /// <summary>
        /// Each get builds a new ExportOptions from the fields. Changing the returned object does
        /// not change this instance unless it is assigned back.
        /// </summary>
        public ExportOptions ExportOptionsR1
        {
            get
            {
                ExportOptions options = new ExportOptions();
                options.DrawingSpace = mDrawingSpace;
                options.FileName = mFileName;
                options.PlotSetting = mPlotSetting;
                options.SearchPath = mSearchPath;
                options.StyleName = mStyleName;
                return options;
            }
            set
            {
                mDrawingSpace = value.DrawingSpace;
                mFileName = value.FileName;
                mPlotSetting = value.PlotSetting;
                mSearchPath = value.SearchPath;
                mStyleName = value.StyleName;
            }
        }

        /// <summary>
        /// Same mapping as ExportOptionsR1, with the type library's lower-case member names, plus
        /// ClipPoints.
        /// </summary>
        public ExportOptions2 ExportOptionsR2
        {
            get
            {
                ExportOptions2 options = new ExportOptions2();
                options.drawingSpace = mDrawingSpace;
                options.fileName = mFileName;
                options.PlotSetting = mPlotSetting;
                options.searchPath = mSearchPath;
                options.styleName = mStyleName;
                options.ClipPoints = mClipPoints;
                return options;
            }
            set
            {
                mDrawingSpace = value.drawingSpace;
                mFileName = value.fileName;
                mPlotSetting = value.PlotSetting;
                mSearchPath = value.searchPath;
                mStyleName = value.styleName;
                mClipPoints = value.ClipPoints;
            }
        }

    }
}
