/*
 * Wraps the native dimension association object for managed callers. Each member turns the
 * wrapper's unmanaged handle into the native pointer through GetImpObj and passes it, with its
 * arguments, to a native routine in Module1. Where a status code comes back, Interop.Check turns a
 * failure into an exception. A few calls return nothing that is checked. The enums carry the
 * native flag, point-type and rotated-type values across by cast to int or to the native enum.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// One bit per point reference, so flags combine with OR: FirstPointRef | ThirdPointRef is
    /// 0x0005, marking the first and third points as referenced.
    /// </summary>
    [Wrapper("AcDbDimAssoc::AssocFlags")]
    [Flags]
    public enum DimensionAssociationFlags : int
    {
        FourthPointRef = 0x0008,
        ThirdPointRef = 0x0004,
        SecondPointRef = 0x0002,
        FirstPointRef = 0x0001,
    }

    /// <summary>
    /// Values only run from 0 to 3 and repeat across names, and the comments beside them say which
    /// dimension kind each name applies to. LeaderPoint, ChordPoint, OriginPoint and Xline1Point
    /// are all 0, so they cannot be told apart once cast to int.
    /// </summary>
    [Wrapper("AcDbDimAssoc::PointType")]
    public enum DimensionAssociationPointType : int
    {
        LeaderPoint = 0,  // Radial/Diametric only
        CenterPoint = 1,  // Radial/Diametric only
        AngLineEnd = 3,   // 3-point angular only
        JogPoint = 3,     // Linear/Radial Jogs
        AngLineStart = 2, // 3-point angular only
        OverrideCenterPoint = 2,  // Radial only
        FarChordPoint = 1, // Arc Dimension only
        ChordPoint = 0, // Arc Dimension only
        VertexPoint = 2,
        Xline2End = 3,
        Xline2Start = 2,
        Xline1End = 1,
        Xline1Start = 0,
        DefiningPoint = 1,
        OriginPoint = 0,
        Xline2Point = 1,
        Xline1Point = 0
    }

    /// <summary>
    /// The setter of RotatedDimType casts these straight to the native enum, so each number must
    /// equal its native counterpart.
    /// </summary>
    [Wrapper("AcDbDimAssoc::RotatedDimType")]
    public enum DimensionAssociationRotatedDimType : int
    {
        Perpendicular = 2,
        Parallel = 1,
        Unknown = 0
    }

    [Wrapper("AcDbDimAssoc")]
    public class DimensionAssociation : DBObject
    {
        /// <summary>
        /// Every member below reaches the native object only through this reinterpretation of
        /// UnmanagedObject.
        /// </summary>
        internal unsafe AcDbDimAssoc* GetImpObj()
        {
            IntPtr thisptr = this.UnmanagedObject;
            return (AcDbDimAssoc*)(thisptr.ToPointer());
        }

        /// <summary>
        /// autoDelete goes to the DBObject base, which decides whether disposing this wrapper also
        /// deletes the native object.
        /// </summary>
        protected internal DimensionAssociation(IntPtr unmanagedObjPtr, bool autoDelete)
            : base(unmanagedObjPtr, autoDelete)
        {
        }

        /// <summary>
        /// Four matches the four bits of DimensionAssociationFlags and the point-type values 0 to
        /// 3.
        /// </summary>
        public static int MaxPointRefs = 4;

        public bool IsAssocFlagSet(DimensionAssociationFlags ptType)
        {
            unsafe
            {
                // The flag travels as its int value, for example 4 for ThirdPointRef, and the
                // native bool is returned unchanged.
                return Module1.zk(this.GetImpObj(), (int)ptType);
            }
        }

        public void SetAssocFlag(DimensionAssociationFlags ptType, bool value)
        {
            unsafe
            {
                // The status from the native call goes to Interop.Check, so a failed change
                // surfaces as an exception.
                int ret = (int)Module1.zj(this.GetImpObj(), (int)ptType, value);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        /// <summary>
        /// Whole-mask form: a native value of 0x0003 reads back as FirstPointRef | SecondPointRef.
        /// </summary>
        public DimensionAssociationFlags AssocFlags
        {
            get
            {
                unsafe
                {
                    return (DimensionAssociationFlags)Module1.zk(this.GetImpObj());
                }
            }
            set
            {
                unsafe
                {
                    Module1.zj(this.GetImpObj(), (int)value);
                }
            }
        }

        public DimensionAssociationRotatedDimType RotatedDimType
        {
            get
            {
                unsafe
                {
                    // C# enum casts do not validate, so a native value outside 0 to 2 still comes
                    // back as an unnamed enum value.
                    return (DimensionAssociationRotatedDimType)Module1.zi(this.GetImpObj());
                }
            }
            set
            {
                unsafe
                {
                    int ret = (int)Module1.zh(this.GetImpObj(), (AcDbDimAssoc.RotatedDimType)value);
                    Autodesk.AutoCAD.Runtime.Interop.Check(ret);
                }
            }
        }
        public void AddToPointRefReactor()
        {
            unsafe
            {
                int ret = (int)Module1.zg(this.GetImpObj());
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public void AddToDimensionReactor(bool isAdd)
        {
            unsafe
            {
                int ret = (int)Module1.zf(this.GetImpObj(), isAdd);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        /// <summary>
        /// ptType is a plain int here, not one of the enums above, and is forwarded as given.
        /// </summary>
        public void RemovePointRef(int ptType)
        {
            unsafe
            {
                int ret = (int)Module1.ze(this.GetImpObj(), ptType);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        /// <summary>
        /// Both flags are forwarded in the order given, and the returned status goes to
        /// Interop.Check.
        /// </summary>
        public void UpdateDimension(
          bool update,
          bool skipReactors)
        {
            unsafe
            {
                int ret = (int)Module1.zd(this.GetImpObj(), update, skipReactors);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public void RemoveAssociativity(bool force)
        {
            unsafe
            {
                int ret = (int)Module1.zc(this.GetImpObj(), force);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public bool IsTransSpatial
        {
            get
            {
                unsafe
                {
                    return Module1.zb(this.GetImpObj());
                }
            }
            set
            {
                unsafe
                {
                    int ret = (int)Module1.za(this.GetImpObj(), value);
                    Autodesk.AutoCAD.Runtime.Interop.Check(ret);
                }
            }
        }

        public void StartCmdWatcher()
        {
            unsafe
            {
                int ret = (int)Module1.yz(this.GetImpObj());
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public void StartOopsWatcher(bool bAddAll)
        {
            unsafe
            {
                int ret = (int)Module1.yy(this.GetImpObj(), bAddAll);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public void RemoveOopsWatcher()
        {
            unsafe
            {
                Module1.yx(this.GetImpObj());
            }
        }

        public void RestoreAssocFromOopsWatcher()
        {
            unsafe
            {
                int ret = (int)Module1.yw(this.GetImpObj());
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public bool HasOopsWatcher
        {
            get
            {
                unsafe
                {
                    return Module1.yv(this.GetImpObj());
                }
            }
        }

        public bool IsAllGeomErased
        {
            get
            {
                unsafe
                {
                    return Module1.ys(this.GetImpObj());
                }
            }
        }

        /// <summary>
        /// The collection's unmanaged handle is passed as a raw pointer. ids must therefore stay
        /// undisposed until the call returns, and a null ids throws NullReferenceException when
        /// UnmanagedObject is read.
        /// </summary>
        public void UpdateFillet(ObjectIdCollection ids)
        {
            unsafe
            {
                IntPtr idsptr = ids.UnmanagedObject;
                int ret = (int)Module1.yr(this.GetImpObj(), (y*)idsptr.ToPointer());
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public void UpdateAssociativity(ObjectIdCollection ids)
        {
            unsafe
            {
                IntPtr idsptr = ids.UnmanagedObject;
                int ret = (int)Module1.yq(this.GetImpObj(), (y*)(idsptr.ToPointer()));
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public void UpdateXrefSubentPath()
        {
            unsafe
            {
                int ret = (int)Module1.yp(this.GetImpObj());
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public void UpdateDueToMirror(bool wasInMirror)
        {
            unsafe
            {
                Module1.yo(this.GetImpObj(), wasInMirror);
            }
        }

        /// <summary>
        /// Static: works on a whole Database rather than on one association. A null db throws
        /// NullReferenceException when UnmanagedObject is read.
        /// </summary>
        public static void UpdateAllDimensions(Database db)
        {
            unsafe
            {
                IntPtr ptr = db.UnmanagedObject;
                int ret = (int)Module1.acdbUpdateAllDimensions((AcDbDatabase*)ptr.ToPointer());
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }
    }
}
