/*
 * Proxy for the first-generation Impression, reached through a bridge COM server instead of an
 * Impression object. Importing a style creates the bridge out of process and calls ExportStyle
 * with the R1 option fields. Its version is fixed at "1.0" and its register hooks do nothing, so
 * it still sorts against the newer proxies.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    internal class ImpressionConnectorProxy : AImpressionProxy, IImportStyle
    {
        public ImpressionConnectorProxy(Guid classID)
			: base(classID)
		{ }
        
        public void ImportStyle(ImportData data)
		{
            ThrowHelper.CheckArgumentNull(data, "options");

            try
			{
                ExportOptions options = data.ExportOptionsR1;
                // A new local-server bridge is created on every call, using the connector category
                // ID as the class. Any COM or export failure is swallowed by the empty catch, so
                // the caller gets no error.
                IBridge impressionBridge = (IBridge)OLE32.CoCreateInstance(
                                                        GuidDefinition.ImpressionConnectorCatID,
                                                        null,
                                                        CLSCTX.CLSCTX_LOCAL_SERVER,
                                                        typeof(IBridge).GUID
                                                        );
                impressionBridge.ExportStyle(
                                        options.StyleName,
                                        options.DrawingSpace,
                                        options.PlotSetting,
                                        options.FileName,
                                        options.SearchPath
                                        );
			}
			catch
			{
			}
        }

        /// <summary>
        /// No ProgID parsing here: a fixed "1.0" lets CompareTo place this proxy below any version
        /// with a higher major number.
        /// </summary>
        protected override string GetVersionID()
        {
            return "1.0";
        }

        /// <summary>
        /// Registration through ImpressionRegister.exe is not done for this version, so both hooks
        /// are empty.
        /// </summary>
        protected override void RegisterToDefaultCore()
        {
        }

        protected override void UnregisterCore()
        {
        }        
    }
}
