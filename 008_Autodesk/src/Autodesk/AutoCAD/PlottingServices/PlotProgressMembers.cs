/*
 * Reads and writes the state of a native plot-progress object: every property goes through
 * Interop.Progress on the pointer from GetImpObj. The dialog wrapper creates and owns such an
 * object, and the logger writes messages by level and reports which levels have occurred. The six
 * progress numbers share one Ranges array and the messages one Messages array. The On* methods
 * forward each plot and sheet boundary to native code.
 */
using System;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// The progress of a plot and of its current sheet, the dialog's messages, and its two cancel
    /// buttons: the engine reads IsPlotCancelled and IsSheetCancelled at each step.
    /// </summary>
    public partial class PlotProgress
    {
        public unsafe bool IsPlotCancelled
        {
            get { return Interop.Progress(GetImpObj()).PlotCancelled; }
            // Set true to cancel the whole plot; IsSheetCancelled cancels only the current sheet.
            set { Interop.Progress(GetImpObj()).PlotCancelled = value; }
        }

        public unsafe bool IsSheetCancelled
        {
            get { return Interop.Progress(GetImpObj()).SheetCancelled; }
            set { Interop.Progress(GetImpObj()).SheetCancelled = value; }
        }

        public unsafe bool IsVisible
        {
            get { return Interop.Progress(GetImpObj()).Visible; }
            set { Interop.Progress(GetImpObj()).Visible = value; }
        }

        public unsafe int LowerPlotProgressRange
        {
            // Ranges holds six ints: slots 0 to 2 are the plot's lower bound, upper bound and
            // position, and slots 3 to 5 the same for the sheet. For example, a plot range of 0 to
            // 100 at position 50 is Ranges = {0, 100, 50, ...}.
            get { return Interop.Progress(GetImpObj()).Ranges[0]; }
            set { Interop.Progress(GetImpObj()).Ranges[0] = value; }
        }

        public unsafe int UpperPlotProgressRange
        {
            get { return Interop.Progress(GetImpObj()).Ranges[1]; }
            set { Interop.Progress(GetImpObj()).Ranges[1] = value; }
        }

        public unsafe int PlotProgressPos
        {
            get { return Interop.Progress(GetImpObj()).Ranges[2]; }
            set { Interop.Progress(GetImpObj()).Ranges[2] = value; }
        }

        public unsafe int LowerSheetProgressRange
        {
            get { return Interop.Progress(GetImpObj()).Ranges[3]; }
            set { Interop.Progress(GetImpObj()).Ranges[3] = value; }
        }

        public unsafe int UpperSheetProgressRange
        {
            get { return Interop.Progress(GetImpObj()).Ranges[4]; }
            set { Interop.Progress(GetImpObj()).Ranges[4] = value; }
        }

        public unsafe int SheetProgressPos
        {
            get { return Interop.Progress(GetImpObj()).Ranges[5]; }
            set { Interop.Progress(GetImpObj()).Ranges[5] = value; }
        }

        public unsafe string StatusMsgString
        {
            get { return Interop.Progress(GetImpObj()).Status; }
            // Reading takes the stored status, but writing goes through the native setter rather
            // than assigning the field.
            set { Interop.AcPlPlotProgress_SetStatus(GetImpObj(), value); }
        }

        public unsafe string get_PlotMsgString(PlotMessageIndex index)
        {
            // The PlotMessageIndex value is the Messages slot, so each enum member must match its
            // slot.
            return Interop.Progress(GetImpObj()).Messages[(int)index];
        }

        public unsafe void set_PlotMsgString(PlotMessageIndex index, string value)
        {
            Interop.Progress(GetImpObj()).Messages[(int)index] = value;
        }

        public unsafe void OnBeginPlot()
        {
            Interop.AcPlPlotProgress_OnBeginPlot(GetImpObj());
        }

        public unsafe void OnEndPlot()
        {
            Interop.AcPlPlotProgress_OnEndPlot(GetImpObj());
        }

        public unsafe void OnBeginSheet()
        {
            Interop.AcPlPlotProgress_OnBeginSheet(GetImpObj());
        }

        public unsafe void OnEndSheet()
        {
            Interop.AcPlPlotProgress_OnEndSheet(GetImpObj());
        }
    }

    public sealed partial class PlotProgressDialog
    {
        /// <summary>
        /// Passes true so the wrapper owns the dialog it creates. isPreview, the sheet count and
        /// whether to show the sheet-cancel button go to the native constructor unchanged.
        /// </summary>
        public unsafe PlotProgressDialog(bool isPreview, int numberOfSheets, bool showCancelSheetButton)
            : this((IntPtr)Interop.AcPlPlotProgressDialog_Create(isPreview, numberOfSheets, showCancelSheetButton), true)
        {
        }
    }

    /// <summary>The log of a publish job: its messages, and whether the job or the sheet had errors or warnings.</summary>
    public sealed partial class PlotLogger
    {
        public unsafe void LogMessage(string message)
        {
            // The first argument of Log is the level: 0 message, 1 warning, 2 error. InJob and
            // InSheet are read at those same indices.
            Interop.Logger(GetImpObj()).Log(0, message);
        }

        public unsafe void LogWarning(string message)
        {
            Interop.Logger(GetImpObj()).Log(1, message);
        }

        public unsafe void LogError(string message)
        {
            Interop.Logger(GetImpObj()).Log(2, message);
        }

        public unsafe bool WarningHasHappenedInJob
        {
            get { return Interop.Logger(GetImpObj()).InJob[1]; }
        }

        public unsafe bool ErrorHasHappenedInJob
        {
            get { return Interop.Logger(GetImpObj()).InJob[2]; }
        }

        public unsafe bool WarningHasHappenedInSheet
        {
            get { return Interop.Logger(GetImpObj()).InSheet[1]; }
        }

        public unsafe bool ErrorHasHappenedInSheet
        {
            get { return Interop.Logger(GetImpObj()).InSheet[2]; }
        }
    }
}
