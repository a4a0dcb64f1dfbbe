/*
 * Holds a single native view-transition services pointer, which the static constructor fetches
 * from Module1 once before the class is first used.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
    public class MgdAcViewTransitions
    {
        private unsafe static AcViewTransitionServices* m_pServices;

        static unsafe MgdAcViewTransitions()
        {
            m_pServices = Module1.getAcViewTransitionServices();
        }

        private MgdAcViewTransitions()
        { 
        
        }


    }

}
