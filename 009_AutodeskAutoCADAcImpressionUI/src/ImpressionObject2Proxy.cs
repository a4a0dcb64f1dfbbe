/*
 * Proxy for Impression versions that expose the newer IImpressionObject2 and IImpressionObject3
 * interfaces. It reuses the base's lazily created COM object and probes it with casts. Importing a
 * style sends the R2 options, clip points included, through InvokeAction2. The newest supported
 * DWG version is asked of the object when IImpressionObject3 is present. Both calls swallow
 * exceptions and quietly fall back: the import to doing nothing, the DWG query to the base
 * default.
 */
using System;
using Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    internal class ImpressionObject2Proxy : ImpressionObjectProxy
	{
		public ImpressionObject2Proxy(Guid classID)
            : base(classID)
		{ }

		public ImpressionObject2Proxy(Guid classID, IImpressionObject impressionObject)
            : base(classID, impressionObject)
		{ }

        /// <summary>
        /// False here, while the base reports true, so callers can tell the versions that take the
        /// R2 option set.
        /// </summary>
        public override bool IsOldVersion
		{
			get { return false; }
		}
		
		public override void ImportStyle(ImportData data)
		{
            ThrowHelper.CheckArgumentNull(data, "options");

			try
			{
                // The R2 options are read before the object is created. Nothing is sent when the
                // object lacks IImpressionObject2.
                ExportOptions2 options = data.ExportOptionsR2;
                IImpressionObject impressionObject = GetImpressionObject();
                if (impressionObject != null)
				{
                    IImpressionObject2 impressionObject2 = impressionObject as IImpressionObject2;
                    if (impressionObject2 != null)
                    {
                        impressionObject2.InvokeAction2(options);
                    }
				}
			}
			catch
			{
			}
		}

        public override int GetNewestSupportedDWGVersion()
        {
            // Starts from the base default and keeps it if the object is missing, lacks
            // IImpressionObject3, or the call throws.
            int newestSupportedDWGVersion = base.GetNewestSupportedDWGVersion();
            try
            {
                IImpressionObject impressionObject = GetImpressionObject();
                if (impressionObject != null)
                {
                    IImpressionObject3 impressionObject3 = impressionObject as IImpressionObject3;
                    if (impressionObject3 != null)
                    {
                        newestSupportedDWGVersion = impressionObject3.GetNewestSupportedDWGVersion();
                    }
                }
            }
            catch
            {
            }
            return newestSupportedDWGVersion;
        }

    }
}
