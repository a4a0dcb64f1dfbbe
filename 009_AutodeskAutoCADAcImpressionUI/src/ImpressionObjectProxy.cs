/*
 * Proxy for Impression versions reached through an IImpressionObject COM object. The object is
 * either handed in from a running instance or created on first use as a local server. ImportStyle
 * is an empty virtual, so subclasses decide what an import sends.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    internal class ImpressionObjectProxy : AImpressionProxy, IImportStyle
    {
        /// <summary>
        /// Null until GetImpressionObject or the constructor sets it. After that it is reused for
        /// the life of the proxy.
        /// </summary>
        private IImpressionObject mImpressionObject;

        public ImpressionObjectProxy(Guid classID, IImpressionObject impressionObject)
            : base(classID)
        {
            this.mImpressionObject = impressionObject;
        }

        public ImpressionObjectProxy(Guid classID)
            : this(classID, null)
        {
        }

        /// <summary>
        /// Empty here; ImpressionObject2Proxy overrides it to send the options.
        /// </summary>
        public virtual void ImportStyle(ImportData data)
        {
        }

        /// <summary>
        /// Creates the object from the Impression object category ID in a local server, once only.
        /// Every later call returns the same object, including one that came from the Running
        /// Object Table.
        /// </summary>
        protected IImpressionObject GetImpressionObject()
        {
            if (this.mImpressionObject == null)
			{
                this.mImpressionObject = (IImpressionObject)OLE32.CoCreateInstance(
                                                                GuidDefinition.ImpressionObjectCatID,
                                                                null,
                                                                CLSCTX.CLSCTX_LOCAL_SERVER,
                                                                typeof(IImpressionObject).GUID
                                                                );
			}
            return this.mImpressionObject;
        }
    }
}
