/*
 * Defines the export area shown under the home option, which reports the Limits plot type and adds
 * no clip points, saved data or preview of its own.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class HomeExportArea : AExportArea
    {
        #region Constructor

        public HomeExportArea(ObjectId owner)
            : base(mkHomeInternalName, StringTable.HomeOption, owner)
        {
        }

        #endregion

        #region Properties

        public override PlotType Type
        {
            get
            {
                return PlotType.Limits;
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Leaves Preview null, so every Click with a form reruns the click step and this method
        /// and still returns true.
        /// </summary>
        protected override void GeneratePreview(System.Drawing.Size previewSize)
        {
        }

        #endregion

        #region Data Members

        private const string mkHomeInternalName = "*Home";

        #endregion
    }
}
