/*
 * Holds a paper size and the lower-left and upper-right corners of its printable area as three
 * Point2d values, with text formatting and tolerance-based comparison. Equals, == and != all end
 * in IsEqualTo with Tolerance.Global, so two values are equal when every pair of matching points
 * lies within that tolerance, not only when the doubles match exactly.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// A structure that represents the size and printable area
    /// for a paper size.
    /// </summary>
    public struct MediaBounds
    {
        private Point2d m_pageSize;
        private Point2d m_lowerLeftPrintableArea;
        private Point2d m_upperRightPrintableArea;

        /// <summary>
        /// Constructor
        /// </summary>
        public MediaBounds(Point2d pageSize, Point2d lowerLeftPrintableArea, Point2d upperRightPrintableArea)
        {
            // Stored as given, without checking that the printable corners lie inside the page.
            m_pageSize = pageSize;
            m_lowerLeftPrintableArea = lowerLeftPrintableArea;
            m_upperRightPrintableArea = upperRightPrintableArea;
        }

        public Point2d PageSize
        {
            get { return m_pageSize; }
            set { m_pageSize = value; }
        }

        public Point2d LowerLeftPrintableArea
        {
            get { return m_lowerLeftPrintableArea; }
            set { m_lowerLeftPrintableArea = value; }
        }

        public Point2d UpperRightPrintableArea
        {
            get { return m_upperRightPrintableArea; }
            set { m_upperRightPrintableArea = value; }
        }

        // Implementation of System.Object::ToString()
        public override string ToString()
        {
            // A null provider makes String.Format use the current culture, so each point's number
            // format follows it.
            return (ToString(null));
        }

        public string ToString(System.IFormatProvider provider)
        {
            // Puts the three points, page size first, in one pair of parentheses:
            // (size,lowerLeft,upperRight), each point formatted by Point2d itself.
            return String.Format(provider, "({0},{1},{2})", new object[] { m_pageSize, m_lowerLeftPrintableArea, m_upperRightPrintableArea });
        }
        // Implementation of System.Object::Equals
        public override Boolean Equals(object obj)
        {
            // A null or non-MediaBounds argument gives false; otherwise the boxed value is unboxed
            // and compared with ==, and so with Tolerance.Global.
            bool retval;
            // First check whether the type is right
            if (false == (obj is MediaBounds))
                retval = false;
            else
                retval = ((MediaBounds)obj) == this; // Call type-safe overload
            return retval;
        }
        // Calls IsEqualTo with a default tolerance.
        public bool IsEqualTo(MediaBounds a)
        {
            return IsEqualTo(a, Tolerance.Global);
        }
        // IsEqualTo with tolerance
        public bool IsEqualTo(MediaBounds a, Tolerance tolerance)
        {
            bool retval;
            // All three point pairs must match within tolerance; && stops at the first pair that
            // does not.
            if (m_pageSize.IsEqualTo(a.m_pageSize, tolerance) &&
                m_lowerLeftPrintableArea.IsEqualTo(a.m_lowerLeftPrintableArea, tolerance) &&
            m_upperRightPrintableArea.IsEqualTo(a.m_upperRightPrintableArea, tolerance))
                retval = true;
            else
                retval = false;
            return retval;
        }

        public static bool operator !=(MediaBounds a, MediaBounds b)
        {
            return !(a.IsEqualTo(b, Tolerance.Global));
        }

        public static bool operator ==(MediaBounds a, MediaBounds b)
        {
            return (a.IsEqualTo(b, Tolerance.Global));
        }

        // Implementation of System.Object::GetHashCode
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}
