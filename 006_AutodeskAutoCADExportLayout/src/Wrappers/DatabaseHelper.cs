using System;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout.Wrappers
{
    /// <summary>
    /// Holds the raw native database pointer, which is valid only while the Database it came from
    /// stays open.
    /// </summary>
    public sealed class DatabaseHelper
    {
        unsafe public DatabaseHelper(Database db)
        {
            if (db == null)
            {
                throw new ArgumentNullException();
            }
            IntPtr thisObj = db.UnmanagedObject;
            unsafe
            {
                this._acdbDatabase = (AcDbDatabase*)(thisObj.ToPointer());
            }
        }

        /// <summary>
        /// The value is narrowed to short, so values outside the short range are truncated.
        /// </summary>
        public unsafe int CDynDisplayMode
        {
            get
            {
                return Module1.aan(this._acdbDatabase);
            }
            set
            {
                int ret = (int)Module1.aam(this._acdbDatabase, (short)value);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public unsafe bool GeoMarkerVisibility
        {
            get
            {
                return Module1.aal(this._acdbDatabase);
            }
            set
            {
                int ret = (int)Module1.aak(this._acdbDatabase, value);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public unsafe double Mleaderscale
        {
            get { return Module1.aaj(this._acdbDatabase);}
            set 
            {
                int ret = (int)Module1.aai(this._acdbDatabase, value);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public unsafe int PreviewType
        {
            get
            {
                return Module1.aah(this._acdbDatabase);
            }
            set
            {
                // Also narrowed to short before the native call.
                int ret = (int)Module1.aag(this._acdbDatabase, (short)value);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        public static unsafe void SetPlotStyleMode(Database mgdb, bool value)
        {
            if (mgdb == null)
            {
                throw new ArgumentNullException();
            }
            IntPtr thisObj = mgdb.UnmanagedObject;
            unsafe
            {
                AcDbDatabase* acdbDatabase = (AcDbDatabase*)(thisObj.ToPointer());
                if (acdbDatabase != null)
                {
                    int ret = (int)Module1.acdbSetPlotStyleMode(acdbDatabase, value);
                    Autodesk.AutoCAD.Runtime.Interop.Check(ret);
                }
            }

        }

        /// <summary>
        /// Resets the database's count of custom object instances once they have been erased, so
        /// the drawing is no longer taken to need their applications.
        /// </summary>
        public static unsafe void ClearCustomObjectsDbInstanceCount(Database mgdb)
        {
            if (mgdb == null)
            {
                throw new ArgumentNullException();
            }
            AcDbDatabase* acdbDatabase = (AcDbDatabase*)(mgdb.UnmanagedObject.ToPointer());
            if (acdbDatabase != null)
            {
                int ret = Module1.clearCustomObjectsDbInstanceCount(acdbDatabase);
                Autodesk.AutoCAD.Runtime.Interop.Check(ret);
            }
        }

        /// <summary>
        /// Classes with object version under 500 are never treated as custom.
        /// </summary>
        unsafe private static bool IsCustomObject(AcDbClassInfo* classInfo)
        {
            if (classInfo->objectVersion < 500)
            {
                return false;
            }
            else
            {
                string appName = new string(classInfo->appName);
                string className = new string(classInfo->className);

                // Check for custom object Id
                return IsCustomClassName(appName, className);
            }
        }

        /// <summary>
        /// Excluded when the object is custom and its class is not on the keep-list.
        /// </summary>
        public static bool IsCustomObject(ObjectId objId)
        {
            if (!DBObject.IsCustomObject(objId))
            {
                return false;
            }
            RXClass rxclass = objId.ObjectClass;
            string appName = rxclass.AppName;
            string className = rxclass.Name;

            // Check for custom object Id
            return IsCustomClassName(appName, className);
        }


        /// <summary>
        /// Returns true for classes that are to be left out of export. All comparisons ignore case.
        /// </summary>
        private static bool IsCustomClassName(string appName, string className)
        {
            // These need to be excluded by class Name...
            if ((0 != String.Compare(className, "AcDbDimAssoc", true))
               && (0 != String.Compare(className, "AcDbMPolygon", true)))
            {
                // Don't exclude any objects of the following 3 types
                if ((0 != String.Compare(appName, "ObjectDBX Classes", true))		// Core DBX classes that can't be turned 
                    // off using SAVEASOPTIONS
                    && (0 != String.Compare(appName, "ACDB_MLEADERSTYLE_CLASS", true))	// Core classes for AutoCAD 2008 which should 
                    && (0 != String.Compare(appName, "ACDB_MLEADER_CLASS", true))	// not be excluded from DWG export

                    // NOTE: ISM belongs to AutoCAD Architecture. If ISM data may not be able to export to DWG, the 
                    // AllowProxyState setting will be set to kSilentlyDisallowProxies after the initial function call. This will 
                    // result is ISM data to be excluded from export again during the second time this function is called.
                    && (0 != String.Compare(appName, "ISM", true))

                    //Express Tools Curvature Widgets
                    && (0 != String.Compare(appName, "EXAC_ESW", true))
                    && (0 != String.Compare(appName, "ATEXT|AutoCAD Express Tool|expresstools@belvevio.com", true))
                    && (0 != String.Compare(appName, "RText|AutoCAD Express Tool|expresstools@belvevio.com", true))
                    && (!appName.StartsWith("\"WipeOut|")) //WipeOut
                    )
                    return true;	// Any custom object in all other custom classes
            }
            return false;
        }

        unsafe private AcDbDatabase* GetDatabaseImpObj(Database mgdb)
        {
            System.IntPtr dbptr = mgdb.UnmanagedObject;
            return (AcDbDatabase*)(dbptr.ToPointer());
        }



        private unsafe AcDbDatabase* _acdbDatabase;
    }
}
