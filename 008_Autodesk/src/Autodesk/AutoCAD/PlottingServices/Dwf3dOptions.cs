using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPublish3DDwfOptions")]
    public class Dwf3dOptions
    {
        private DsdData m_dsdData;

        /// <summary>
        /// Keeps the DsdData it was created from. Each read of DsdData.Dwf3dOptions builds a new
        /// instance.
        /// </summary>
        internal Dwf3dOptions(DsdData value)
        {
            m_dsdData = value;
        }

        /// <summary>Whether the 3D DWF's object tree is grouped by the xrefs' hierarchy; kept in the DsdData.</summary>
        public unsafe bool GroupByXrefHierarchy
        {
            get { return Interop.AcPlDSDData_GetDwf3dOption(m_dsdData.GetImpObj(), "GroupByXrefHierarchy"); }
            set { Interop.AcPlDSDData_SetDwf3dOption(m_dsdData.GetImpObj(), "GroupByXrefHierarchy", value); }
        }

        /// <summary>Whether the 3D DWF carries the materials; kept in the DsdData.</summary>
        public unsafe bool PublishWithMaterials
        {
            get { return Interop.AcPlDSDData_GetDwf3dOption(m_dsdData.GetImpObj(), "PublishWithMaterials"); }
            set { Interop.AcPlDSDData_SetDwf3dOption(m_dsdData.GetImpObj(), "PublishWithMaterials", value); }
        }
    }
}
