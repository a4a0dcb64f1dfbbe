/*
 * Wraps native plot-device configuration records and an array of them for .NET callers.
 * `PlotConfigInfo` reads its path, name and device type straight from the native object on every
 * access, and `Clone` copies the native state into a new wrapper. `PlotConfigInfoCollection`
 * exposes a native array, and its enumerator builds a non-owning `PlotConfigInfo` over each
 * element by computing that element's address from the array's stored base pointer.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// PlotConfigInfo
    /// </summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcPlPlotConfigInfo")]
    public sealed partial class PlotConfigInfo : Autodesk.AutoCAD.Runtime.RXObject
    {
        /// <summary>
        /// Takes over an existing native pointer; `autoDelete` is passed to the base class
        /// unchanged.
        /// </summary>
        internal PlotConfigInfo(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        #region Properties
        internal unsafe AcPlPlotConfigInfo* GetImpObj()
        {
            return (AcPlPlotConfigInfo*)(this.UnmanagedObject.ToPointer());
        }

        /// <summary>
        ///The full path to the device
        ///</summary>
        unsafe public string FullPath
        {
            get
            {
                // Builds a new managed string from the native null-terminated characters on each
                // read, so two reads return separate string objects.
                return new string(acplPlotConfigInfoGetFullPath(GetImpObj()));
            }
        }

        /// <summary>
        ///The name of the plot device
        ///</summary>
        unsafe public string DeviceName
        {
            get
            {
                return new string(acplPlotConfigInfoGetDeviceName(GetImpObj()));
            }
        }

        /// <summary>
        ///The type of the plot device; this data member
        ///is modifiable
        ///</summary>
        unsafe public DeviceType DeviceType
        {
            get
            {
                // Converts the native enum value straight to the managed enum by cast, so any
                // value the native side holds comes through unchanged.
                return (global::Autodesk.AutoCAD.PlottingServices.DeviceType) acplPlotConfigInfoGetDeviceType(GetImpObj());
            }
            set
            {
                // Writes through to the native object immediately; no managed copy of the device
                // type is kept.
                acplPlotConfigInfoSetDeviceType(GetImpObj(), (global::DeviceType) value);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        ///<para>
        ///Returns a disposable copy of this object.
        ///</para>
        ///</summary>
        public sealed override unsafe object Clone()
        {
            // Builds a fresh wrapper and then copies the native state from this object into it
            // (destination first, source second), so later changes to either object do not reach
            // the other.
            PlotConfigInfo pAcPlObj = new PlotConfigInfo();
            acplPlotConfigInfoCopy(pAcPlObj.GetImpObj(), GetImpObj());

            return pAcPlObj;
        }
        #endregion
    }

    /// <summary>
    /// PlotConfigInfoCollectionEnumerator
    /// </summary>
    internal class PlotConfigInfoCollectionEnumerator : IEnumerator
    {
        private PlotConfigInfoCollection m_col;
        /// <summary>
        /// Starts at -1, which means before the first element; `Current` is only valid after a
        /// successful `MoveNext`.
        /// </summary>
        private int m_i;

        #region Constructors
        protected internal PlotConfigInfoCollectionEnumerator(PlotConfigInfoCollection collection)
        {
            m_col = collection;
            m_i = -1;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Current
        /// </summary>
        unsafe public virtual object Current
        {
            get
            {
                // Outside 0 to Count-1, before the first `MoveNext` or after the last one,
                // `Current` throws instead of reading memory.
                if ((m_i >= 0) && (m_i < m_col.Count))
                {
                    IntPtr value;

                    _Reallocator* pAcArrayObj = m_col.GetImpObj();
                    // Reads the array's element base address from its first eight bytes and steps
                    // 16 bytes per index. For example, `m_i` = 2 gives base + 32.
                    value = new IntPtr(m_i * 16L + *(long*)pAcArrayObj);

                    // The wrapper points into the collection's own storage and is created with
                    // `autoDelete` false; it must not be used after the collection is released.
                    return new PlotConfigInfo(value, false);
                }
                else
                {
                    throw new System.InvalidOperationException();
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// MoveNext
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
        {
            // Increments before comparing, so with a Count of 3 the calls return true, true, true
            // and then false, leaving `m_i` at 3.
            m_i += 1;
            return (m_i < m_col.Count);
        }

        /// <summary>
        /// Reset
        /// </summary>
        public virtual void Reset()
        {
            m_i = -1;
        }
        #endregion
    }

    /// <summary>
    /// PlotConfigInfoCollection
    /// </summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcArray<AcPlPlotConfigInfo, AcArrayObjectCopyReallocator<AcPlPlotConfigInfo> >")]
    public sealed partial class PlotConfigInfoCollection : Autodesk.AutoCAD.Runtime.DisposableWrapper, ICollection, IEnumerable
    {
        #region Methods
        /// <summary>
        /// Treats the wrapped pointer as the native array object whose first field is read by the
        /// enumerator.
        /// </summary>
        internal unsafe _Reallocator* GetImpObj()
        {
            return (_Reallocator*)(this.UnmanagedObject.ToPointer());
        }

        internal PlotConfigInfoCollection(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        /// <summary>
        /// CopyTo
        /// </summary>
        public void CopyTo(PlotConfigInfo[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        #region Explicit Interfaces
        /// <summary>
        /// Returns null instead of a lock object, and `get_IsSynchronized` reports false.
        /// </summary>
        [SpecialName]
        internal object get_SyncRoot()
        {
            return null;
        }
        [SpecialName]
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool get_IsSynchronized()
        {
            return false;
        }
        /// <summary>
        /// GetEnumerator
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Each call returns a new enumerator positioned before the first element, so separate
            // loops do not interfere.
            return new PlotConfigInfoCollectionEnumerator(this);
        }
        #endregion
        #endregion
    }
}
