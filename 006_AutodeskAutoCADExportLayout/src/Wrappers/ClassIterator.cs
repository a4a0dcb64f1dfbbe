/*
 * Holds a native class iterator pointer. NewIterator obtains one through a Module1 call in the
 * private constructor. DeleteIterator hands that pointer to a second Module1 call and ignores a
 * null wrapper.
 */
using System;

using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ExportLayout.Wrappers
{
    public sealed class ClassIterator
    {
        #region nested types

        /// <summary>
        /// Bits combine with OR, for example ProxyClasses | CustomClasses is 0x0006.
        /// </summary>
        [FlagsAttribute]
        public enum Flags : int
        {
            ProxyClasses = 0x0004,
            CustomClasses = 0x0002,
            AllClasses = 0x0001,
        }

        #endregion

        private unsafe AcDbClassIterator* _unmgdClassIter;

        public static ClassIterator NewIterator()
        {
            return new ClassIterator();
        }

        private ClassIterator()
        {
            unsafe
            {
                _unmgdClassIter = Module1.zp();
            }
        }

        public static void DeleteIterator(ClassIterator iter)
        {
            if (iter != null)
            {
                unsafe
                {
                    Module1.zq(iter._unmgdClassIter);
                }
            }
        }
    }
}
