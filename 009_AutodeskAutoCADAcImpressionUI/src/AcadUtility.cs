/*
 * Wraps AutoCAD's managed API for the working drawing and its active document. It finds layouts by
 * name in the layout dictionary, opens them directly for reading or inside a transaction for
 * writing, and passes them to a callback. It stores single typed values in an object's extension
 * dictionary, saves the database and lists plot style tables. It also builds graphics-system views
 * from the current viewport to map between world and display pixels, read the visible window, let
 * the user pick a window, and render a layout on an off-screen device into a cropped bitmap. Most
 * entry points catch exceptions and return null, ObjectId.Null or an empty result.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;

using AdApplication = Autodesk.AutoCAD.ApplicationServices.Application;
using AcadException = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    static class AcadUtility
    {
        #region 获得Layout的PlotStyleName

        /// <summary>
        /// Resolves the name through LayoutManager and defers to the id overload. An empty or null
        /// name returns null without a lookup.
        /// </summary>
        public static string GetPlotStyleTable(string layoutName)
        {
            if (String.IsNullOrEmpty(layoutName)) return null;

            ObjectId layoutId = LayoutManager.Current.GetLayoutId(layoutName);

            return GetPlotStyleTable(layoutId);
        }

        /// <summary>
        /// Returns null for a Null id. It also returns null when the id does not open as a Layout,
        /// or when opening throws.
        /// </summary>
        public static string GetPlotStyleTable(ObjectId layoutId)
        {
            if (layoutId.IsNull) return null;

            Layout layout = null;
            string styleTable = null;

            try
            {
                // Opened with Open rather than a transaction, so the object must be closed
                // explicitly once its style sheet has been read.
                layout = layoutId.Open(OpenMode.ForRead) as Layout;
                if (layout != null)
                {
                    styleTable = layout.CurrentStyleSheet;
                    layout.Close();
                }
            }
            catch
            {
            }

            return styleTable;
        }

        #endregion

        #region Open layout的method

        /// <summary>
        /// Name-based entry point; the layout name is resolved with LayoutManager before the id
        /// overload runs.
        /// </summary>
        public static void OpenLayout(string layoutName, OpenMode mode, OpenLayoutHandler handler)
        {
            if (String.IsNullOrEmpty(layoutName)) return;

            ObjectId layoutId = LayoutManager.Current.GetLayoutId(layoutName);

            OpenLayout(layoutId, mode, handler);
        }

        /// <summary>
        /// For ForRead, the layout is opened and closed directly, with no transaction. Any other
        /// mode runs in a transaction on the working database, which is committed only after the
        /// handler returns. If the handler throws, the exception is caught and the uncommitted
        /// transaction is disposed, so its changes are dropped.
        /// </summary>
        public static void OpenLayout(ObjectId layoutId, OpenMode mode, OpenLayoutHandler handler)
        {
            if (layoutId.IsNull) return;

            Transaction transaction = null;
            if (mode != OpenMode.ForRead)
                transaction = WorkingDatabase.TransactionManager.StartTransaction();

            Layout layout = null;

            try
            {
                if (transaction != null)
                {
                    // The handler can receive null when the id is not a Layout, because of the
                    // 'as' cast.
                    layout = transaction.GetObject(layoutId, mode) as Layout;
                }
                else
                {                   
                    layout = layoutId.Open(mode) as Layout;
                }

                if (handler != null)
                    handler(layout);

                if (mode == OpenMode.ForRead)
                {
                    if (layout != null)
                        layout.Close();
                }
                else if (transaction != null)
                    transaction.Commit();
            }
            catch
            {
            }
            finally
            {
                if (transaction != null)
                    transaction.Dispose();
            }        
        }

        public static string GetLayoutName(ObjectId layoutId)
        {
            string layoutName = null;

            // The anonymous delegate writes into the captured local. If the id is Null or no
            // layout arrives, the delegate never sets it or throws inside OpenLayout, where the
            // exception is caught, so null is returned.
            OpenLayout(layoutId, OpenMode.ForRead, delegate(Layout layout)
            {
                layoutName = layout.LayoutName;
            });

            return layoutName;
        }

        #endregion

        #region 保存Database

        /// <summary>
        /// SaveAs runs while the active document is locked. An empty or null file name makes the
        /// method return without saving.
        /// </summary>
        public static void SaveWorkingDatabase(string fileName, DwgVersion version)
        {
            if (String.IsNullOrEmpty(fileName))
                return;

            Database database = WorkingDatabase;
            using (ActiveDocument.LockDocument())
            {
                database.SaveAs(fileName, false, version, null);
            }
        }

        #endregion

        #region 存取ExtensionDictionary

        /// <summary>
        /// Stores exactly one TypedValue under recordName in the object's extension dictionary,
        /// replacing any record with that key. GetDataFromExtensionDictionary reads the value back,
        /// for example a value written under "Scale" comes back as that same TypedValue.
        /// </summary>
        public static void SetDataToExtensionDictionary(ObjectId id, string recordName, TypedValue value)
        {
            // A type code of -9999 is the marker GetDataFromExtensionDictionary returns when
            // nothing is found. Passing that result straight back is therefore ignored.
            if (id == ObjectId.Null || String.IsNullOrEmpty(recordName) || value.TypeCode == -9999)
                return;

            Database database = WorkingDatabase;
            DBObject dbObject = null;

            Transaction transaction = database.TransactionManager.StartTransaction();
            DocumentLock locker = null;

            try
            {
                // The document lock is taken before anything is opened for write. The finally
                // block releases the lock and then disposes the transaction.
                locker = ActiveDocument.LockDocument();

                dbObject = transaction.GetObject(id, OpenMode.ForWrite) as DBObject;
                // Returning here still runs the finally block. The transaction is disposed without
                // a commit.
                if (dbObject == null)
                    return;

                // CreateExtensionDictionary modifies the owner object, which is why the object was
                // opened ForWrite above.
                if (dbObject.ExtensionDictionary == ObjectId.Null)
                {
                    dbObject.CreateExtensionDictionary();
                }

                DBDictionary dictionary = transaction.GetObject(dbObject.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

                Xrecord record = new Xrecord();
                record.Data = new ResultBuffer(value);
                record.MergeStyle = DuplicateRecordCloning.Replace;
                // SetAt comes before AddNewlyCreatedDBObject, so the new Xrecord is owned by the
                // dictionary when the transaction takes it over. An existing entry with the same
                // name is replaced.
                dictionary.SetAt(recordName, record);
                transaction.AddNewlyCreatedDBObject(record, true);

                transaction.Commit();

            }
            catch
            {
            }
            finally
            {
                if (locker != null)
                    locker.Dispose();
                transaction.Dispose();
            }
        }

        /// <summary>
        /// Reads the first item of the named Xrecord's data. Every failure path, including a Null
        /// id, an empty name, no extension dictionary, a missing record or an exception, returns
        /// the -9999 marker. Callers must test TypeCode against that marker.
        /// </summary>
        public static TypedValue GetDataFromExtensionDictionary(ObjectId id, string recordName)
        {
            TypedValue result = new TypedValue(-9999, new object());

            if (id == ObjectId.Null || String.IsNullOrEmpty(recordName))
                return result;

            Database database = WorkingDatabase;
            DBObject dbObject = null;
            DBDictionary extDictionary = null;
            Xrecord record = null;

            try
            {
                // Each object is opened directly for read rather than in a transaction. The
                // finally block closes them in reverse order: record, dictionary, then owner.
                dbObject = id.Open(OpenMode.ForRead);
                if (dbObject != null && dbObject.ExtensionDictionary != ObjectId.Null)
                {
                    extDictionary = dbObject.ExtensionDictionary.Open(OpenMode.ForRead) as DBDictionary;
                    if (extDictionary != null)
                    {
                        ObjectId recordId = extDictionary.GetAt(recordName);
                        if (recordId != ObjectId.Null)
                        {
                            record = recordId.Open(OpenMode.ForRead) as Xrecord;
                            if (record != null)
                            {
                                // Only element 0 of the record's data is returned; any further
                                // values in the buffer are ignored.
                                result = record.Data.AsArray()[0];
                            }
                        }
                    }
                }
            }
            catch (AcadException exception)
            {
                // An AutoCAD exception is written to the debug output as its error status in hex,
                // for example "Error:0x..", and the marker result is kept.
                Debug.WriteLine("Error:0x{0:X}", exception.ErrorStatus);
            }
            catch
            { }
            finally
            {
                if (record != null)
                    record.Close();
                if (extDictionary != null)
                    extDictionary.Close();
                if (dbObject != null)
                    dbObject.Close();
            }

            return result;
        }

        #endregion

        #region 得到装载数据

        public static Document ActiveDocument
        {
            get
            {
                return AdApplication.DocumentManager.MdiActiveDocument;
            }
        }

        /// <summary>
        /// The host's working database, which need not belong to the active document. Layout
        /// lookups, transactions and saving in this class all use it.
        /// </summary>
        public static Database WorkingDatabase
        {
            get
            {
                Database database = HostApplicationServices.WorkingDatabase;

                return database;
            }
        }

        public static string CurrentLayoutName
        {
            get
            {
                return LayoutManager.Current.CurrentLayout;
            }
        }

        /// <summary>
        /// Looks the current layout name up again in the layout dictionary through GetLayoutId, so
        /// it returns ObjectId.Null if no entry matches.
        /// </summary>
        public static ObjectId CurrentLayoutId
        {
            get
            {
                return GetLayoutId(CurrentLayoutName);
            }
        }

        public static Editor ActiveEditor
        {
            get
            {
                return AdApplication.DocumentManager.MdiActiveDocument.Editor;
            }
        }

        /// <summary>
        /// Pixel size of the active document's display. GetCurrentWorldToDeviceMatrix sizes its
        /// off-screen device to the same value.
        /// </summary>
        public static System.Drawing.Size CurrentDisplaySize
        {
            get
            {
                return ActiveDocument.GraphicsManager.DisplaySize;
            }
        }

        #endregion        

        #region PageSetup

        /// <summary>
        /// Runs through OpenLayout in write mode, so the assignment is committed in a transaction.
        /// If the validator throws for the given file name, the exception is caught there and
        /// nothing is committed.
        /// </summary>
        public static void SetCurrentStyleSheet(string layoutName, string fileName)
        {
            if (String.IsNullOrEmpty(layoutName))
                return;

            OpenLayout(layoutName, OpenMode.ForWrite, delegate(Layout layout)
            {
                PlotSettingsValidator.Current.SetCurrentStyleSheet(layout, fileName);
            });
        }      

        #endregion

        #region Layout related

        /// <summary>
        /// Collects the ids of every layout except the one keyed "Model", compared
        /// case-insensitively. The result therefore holds only paper-space layouts, in dictionary
        /// order, and is empty if the dictionary cannot be read.
        /// </summary>
        public static ObjectIdCollection GetAllLayouts()
        {
            ObjectIdCollection ids = new ObjectIdCollection();

            Database database = WorkingDatabase;

            try
            {
                DBDictionary layoutDictionary = database.LayoutDictionaryId.Open(OpenMode.ForRead) as DBDictionary;
                if (layoutDictionary != null)
                {
                    foreach (DBDictionaryEntry entry in layoutDictionary)
                    {
                        if (entry.Key.Equals("Model", StringComparison.OrdinalIgnoreCase))
                            continue;

                        ObjectId id = entry.Value;
                        if (!id.IsNull)
                        {
                            ids.Add(id);
                        }
                    }
                    layoutDictionary.Close();
                }
            }
            catch
            {
            }

            return ids;
        }

        /// <summary>
        /// Compares keys case-insensitively and keeps scanning after a hit, so the last matching
        /// entry wins. No match, or a null name, leaves ObjectId.Null.
        /// </summary>
        public static ObjectId GetLayoutId(string name)
        {
            ObjectId result = ObjectId.Null;

            Database database = WorkingDatabase;

            try
            {
                DBDictionary layoutDictionary = database.LayoutDictionaryId.Open(OpenMode.ForRead) as DBDictionary;
                if (layoutDictionary != null)
                {
                    foreach (DBDictionaryEntry entry in layoutDictionary)
                    {
                        if (entry.Key.Equals(name, StringComparison.OrdinalIgnoreCase))
                        {
                            result = entry.Value;
                        }
                    }
                }
                layoutDictionary.Close();
            }
            catch { }      

            return result;
        }

        #endregion

        #region AutoCAD窗口

        /// <summary>
        /// A null or already disposed form returns Cancel without showing anything. Otherwise
        /// AutoCAD shows the form modally.
        /// </summary>
        public static DialogResult ShowModalDialog(Form formToShow)
        {
            if (formToShow == null || formToShow.IsDisposed) return DialogResult.Cancel;

            return AdApplication.ShowModalDialog(formToShow);
        }

        public static void UpdateScreen()
        {
            AdApplication.UpdateScreen();
        }

        /// <summary>
        /// Thin pass-through to AutoCAD's internal Utils for the given warning dialog type.
        /// SetMoreHideWarningDialogs is its setter.
        /// </summary>
        public static bool GetMoreHideWarningDialogs(uint type)
        {
            return Autodesk.AutoCAD.Internal.Utils.GetMoreHideWarningDialogs(type);
        }

        public static void SetMoreHideWarningDialogs(uint type, bool value)
        {
            Autodesk.AutoCAD.Internal.Utils.SetMoreHideWarningDialogs(type, value);
        }

        #endregion

        #region 关于Viewport

        #region Viewport rectangle

        /// <summary>
        /// Lists the color-dependent plot style tables known to PlotConfigManager. Returns null
        /// rather than an empty array when there are none.
        /// </summary>
        public static string[] GetAllPlotStyleTables()
        {
            string[] result = null;

            System.Collections.Specialized.StringCollection styleTables = PlotConfigManager.ColorDependentPlotStyles;
            if (styleTables != null && styleTables.Count > 0)
            {
                result = new string[styleTables.Count];
                PlotConfigManager.ColorDependentPlotStyles.CopyTo(result, 0);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as GetAllPlotStyleTables, but for named plot styles. It returns null when
        /// the list is empty.
        /// </summary>
        public static string[] GetAllNamedPlotStyles()
        {
            string[] result = null;

            System.Collections.Specialized.StringCollection styleTables = PlotConfigManager.NamedPlotStyles;
            if (styleTables != null && styleTables.Count > 0)
            {
                result = new string[styleTables.Count];
                PlotConfigManager.NamedPlotStyles.CopyTo(result, 0);
            }

            return result;
        }

        /// <summary>
        /// Builds a temporary view of the current viewport on an off-screen device the size of the
        /// display, and reads its world-to-device matrix. The device and view are torn down before
        /// returning.
        /// </summary>
        public static Matrix3d GetCurrentWorldToDeviceMatrix()
        {
            View view = new View();
            Manager manager = ActiveDocument.GraphicsManager;

            Device device = manager.CreateAutoCADOffScreenDevice();
            // The device is sized before the view is added and updated. The matrix then maps world
            // points to pixels of a device as large as the real display, which GetSelectWindowInfo
            // relies on.
            device.OnSize(manager.DisplaySize);

            int viewportNumber = GetCurrentViewportNumber();
            manager.SetViewFromViewport(view, viewportNumber);

            device.Add(view);
            device.Update();

            Matrix3d result = view.WorldToDeviceMatrix;

            device.EraseAll();
            view.Dispose();
            device.Dispose();

            return result;
        }

        /// <summary>
        /// Returns the world-space corners of the current viewport's visible area. The view target
        /// is the centre, x is the view direction crossed with the up vector, and each corner is
        /// half the field width along x and half the field height along y away from the target.
        /// </summary>
        public static Point3d[] GetDispalyWindowInfo()
        {
            View view = new View();
            Manager manager = ActiveDocument.GraphicsManager;

            manager.SetViewFromViewport(view, GetCurrentViewportNumber());

            Point3d target = view.Target;
            Point3d position = view.Position;

            Vector3d viewDirection = target - position;

            Vector3d viewNormal = viewDirection.GetNormal();
            Vector3d yAxis = view.UpVector.GetNormal();
            Vector3d xAxis = viewNormal.CrossProduct(yAxis).GetNormal();
            double fieldHeight = view.FieldHeight;
            double fieldWidth = view.FieldWidth;

            view.Dispose();

            // Example: target (10,5,0) viewed straight down -Z with up (0,1,0) gives x = (1,0,0).
            // A field 20 wide and 10 high gives offset (10,5,0), so the corners are (0,0,0) and
            // (20,10,0).
            Vector3d displayOffsetVector = 0.5 * (fieldWidth * xAxis + fieldHeight * yAxis);
            
            return new Point3d[] { target - displayOffsetVector, target + displayOffsetVector };
        }

        /// <summary>
        /// Prompts for a window as a first point and a corner, converts both from UCS to world, and
        /// normalises them in display pixels. Returns null if either prompt is not OK. The ribbon
        /// is disabled during the prompts and re-enabled on each return path.
        /// </summary>
        public static Point3d[] GetSelectWindowInfo()
        {
            #region 得到鼠标选择的窗口大小

            EnableRibbon(false);

            Editor editor = ActiveEditor;

            Matrix3d mapMatrix = editor.CurrentUserCoordinateSystem;

            PromptPointOptions options = new PromptPointOptions(StringTable.SelectWindowString1);
            PromptPointResult result = editor.GetPoint(options);
            if (result.Status != PromptStatus.OK)
            {
                EnableRibbon(true);
                return null;
            }
            Point3d point1 = result.Value.TransformBy(mapMatrix);
            // The corner prompt uses the raw UCS point as its base, so the rubber-band rectangle
            // starts at the first pick.
            PromptCornerOptions options1 = new PromptCornerOptions(StringTable.SelectWindowString2, result.Value);
            result = editor.GetCorner(options1);
            if (result.Status != PromptStatus.OK)
            {
                EnableRibbon(true);
                return null;
            }
            Point3d point2 = result.Value.TransformBy(mapMatrix);           
            editor.WriteMessage("\n");
            #endregion

            #region 变换到AutoCAD当前观察的坐标

            Matrix3d worldToDevice = GetCurrentWorldToDeviceMatrix();
            Matrix3d deviceToWorld = worldToDevice.Inverse();

            #endregion

            #region 得出最终的窗口大小

            // The picks are mapped into device pixels so they can be ordered by screen axes rather
            // than world axes.
            Point3d currentView1 = point1.TransformBy(worldToDevice);
            Point3d currentView2 = point2.TransformBy(worldToDevice);

            double currentDisplayMaxX = Math.Max(currentView1.X, currentView2.X);
            double currentDisplayMaxY = Math.Max(currentView1.Y, currentView2.Y);

            double currentDisplayMinX = Math.Min(currentView1.X, currentView2.X);
            double currentDisplayMinY = Math.Min(currentView1.Y, currentView2.Y);           

            // Pairs the minimum device X with the maximum device Y, and the maximum X with the
            // minimum Y. Example: pixels (300,120) and (100,400) become (100,400) and (300,120).
            // GetScreenRect takes them in that order and yields a rectangle at (100,120) that is
            // 200 by 280.
            Point3d displayWCSTopRight = new Point3d(currentDisplayMinX, currentDisplayMaxY, 0);
            Point3d displayWCSBottomLeft = new Point3d(currentDisplayMaxX, currentDisplayMinY, 0);

            Point3d realTopRight = displayWCSTopRight.TransformBy(deviceToWorld);
            // Z was set to 0 in device space, so the inverse matrix returns points on the plane
            // that device depth 0 maps to. These points are not necessarily the original picks.
            Point3d realBottomLeft = displayWCSBottomLeft.TransformBy(deviceToWorld);

            EnableRibbon(true);

            return new Point3d[] { realTopRight, realBottomLeft };
            
            #endregion
        }

        /// <summary>
        /// The ribbon is WPF's: where WPF is absent there is none, and a method that names its types
        /// can't run there, while picking a window must.
        /// </summary>
        private static void EnableRibbon(bool enable)
        {
            if (Type.GetType("System.Windows.UIElement, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null)
                SetRibbonEnabled(enable);
        }

        /// <summary>
        /// Because this method is separate, the ribbon types are referenced only when
        /// EnableRibbon's check passes. If the ribbon palette set does not exist, the RibbonControl
        /// getter returns null and nothing changes.
        /// </summary>
        private static void SetRibbonEnabled(bool enable)
        {
            if (RibbonControl != null)
                RibbonControl.IsEnabled = enable;
        }

        private static RibbonControl RibbonControl
        {
            get
            {
                if (RibbonServices.RibbonPaletteSet == null)
                    return null;

                return RibbonServices.RibbonPaletteSet.RibbonControl;
            }
        }

        #endregion

        #region Viewport preview

        /// <summary>
        /// Crops to the screen rectangle of the two clip points, measured on the first rendered
        /// view. Null clip points return null with a black background and render nothing.
        /// </summary>
        public static Bitmap GetViewPreview(ObjectId layoutId, System.Drawing.Size deviceSize, Point3d[] clipPoints, ViewHandler handler, out Color backgroundColor)
        {
            if (clipPoints == null)
            {
                backgroundColor = Color.Black;
                return null;
            }
            return GetViewPreview(layoutId, deviceSize, Rectangle.Empty, clipPoints, handler, out backgroundColor);
        }

        /// <summary>
        /// Crops to a rectangle already given in device pixels; no clip points are used.
        /// </summary>
        public static Bitmap GetViewPreview(ObjectId layoutId, System.Drawing.Size deviceSize, Rectangle renderRectangle, ViewHandler handler, out Color backgroundColor)
        {
            return GetViewPreview(layoutId, deviceSize, renderRectangle, null, handler, out backgroundColor);
        }

        /// <summary>
        /// Renders the layout on an off-screen device of deviceSize and copies renderRectangle out
        /// of the snapshot. It returns null if the id is Null, the rectangle has no positive width
        /// and height, or rendering throws. backgroundColor is the device's colour, read before
        /// rendering.
        /// </summary>
        private static Bitmap GetViewPreview(ObjectId layoutId, System.Drawing.Size deviceSize, Rectangle renderRectangle, Point3d[] clipPoints, ViewHandler handler, out Color backgroundColor)
        {
            if (layoutId.IsNull)
            {
                backgroundColor = Color.Black;
                return null;
            }


            #region 头信息

            Database database = layoutId.Database;
            // The document is found from the layout's own database, so the layout need not be in
            // the active document.
            Document document = AdApplication.DocumentManager.GetDocument(database);
            Editor editor = document.Editor;
            Manager manager = document.GraphicsManager;
            using (Device device = manager.CreateAutoCADOffScreenDevice())
            {
                backgroundColor = device.BackgroundColor;           
                device.OnSize(deviceSize);         

                using (Model model = manager.CreateAutoCADModel())
                {
                    List<View> views = new List<View>();
                    #endregion

                    #region View 生成
                    Transaction transaction = database.TransactionManager.StartTransaction();
                    Bitmap bitMap = null;
                    try
                    {
                        Layout layout = transaction.GetObject(layoutId, OpenMode.ForRead) as Layout;

                        // For model space, one view copies the current viewport and visual style,
                        // shows the layout's block record and receives the handler.
                        if (layout.ModelType)
                        {
                            View view = new View();

                            int number = GetCurrentViewportNumber();
                            manager.SetViewFromViewport(view, number);
                            view.VisualStyleId = Autodesk.AutoCAD.Internal.Utils.GetCurrentViewportVisualStyleId();

                            BlockTableRecord ms = null;
                            ms = transaction.GetObject(layout.BlockTableRecordId, OpenMode.ForRead) as BlockTableRecord;

                            view.Add(ms, model);
                            views.Add(view);
                            device.Add(view);

                            if (handler != null)
                            {
                                handler(view);
                            }
                            // Computed after the handler runs, so changes the handler makes to the
                            // view also move the crop rectangle.
                            if (renderRectangle.IsEmpty && clipPoints != null)
                            {
                                renderRectangle = GetScreenRect(clipPoints[0], clipPoints[1], view);
                            }
                        }
                        else
                        {
                            ObjectIdCollection ids = layout.GetViewports();
                            if (ids != null && ids.Count > 0)
                            {
                                View tempView = null;
                                for (int i = 0; i < ids.Count; i++)
                                {
                                    ObjectId id = ids[i];
                                    Viewport vport = transaction.GetObject(id, OpenMode.ForRead) as Viewport;
                                    // Viewports numbered below 1 are skipped. If that happens at
                                    // index 0, tempView stays null and later viewports get an
                                    // empty screen rectangle.
                                    if (vport.Number < 1)
                                        continue;
                                    View view = new View();
                                    manager.SetViewFromViewport(view, vport.Number);
                                    view.VisualStyleId = vport.VisualStyleId;

                                    // The entry at index 0 shows the layout's own block record and
                                    // becomes tempView, the reference for placing the rest. The
                                    // handler is called only for this view.
                                    if (i == 0)
                                    {
                                        BlockTableRecord ms = transaction.GetObject(layout.BlockTableRecordId, OpenMode.ForRead) as BlockTableRecord;
                                        view.Add(ms, model);
                                        tempView = view;
                                        device.Add(tempView);
                                        if (handler != null)
                                        {
                                            handler(view);
                                        }
                                        if (renderRectangle.IsEmpty && clipPoints != null)
                                        {
                                            renderRectangle = GetScreenRect(clipPoints[0], clipPoints[1], view);
                                        }
                                    }
                                    else
                                    {
                                        ObjectId msid = LayoutManager.Current.GetLayoutId("Model");
                                        Layout msLayout = transaction.GetObject(msid, OpenMode.ForRead) as Layout;
                                        BlockTableRecord ms = transaction.GetObject(msLayout.BlockTableRecordId, OpenMode.ForRead) as BlockTableRecord;
                                        // The viewport's extents are its centre plus or minus half
                                        // its width and height. For example, centre (5,4) with
                                        // size 6 by 2 gives corners (2,5) and (8,3). These corners
                                        // are projected through tempView so the model-space view
                                        // lands on the matching screen area.
                                        Point3d leftTop = new Point3d(vport.CenterPoint.X - vport.Width / 2, vport.CenterPoint.Y + vport.Height / 2, 0);
                                        Point3d rightBottom = new Point3d(vport.CenterPoint.X + vport.Width / 2, vport.CenterPoint.Y - vport.Height / 2, 0);
                                        view.Viewport = GetScreenRect(leftTop, rightBottom, tempView);
                                        view.Add(ms, model);
                                        device.Add(view);
                                    }
                                    views.Add(view);
                                }
                            }
                        }

                        // 获得图像
                        device.DeviceRenderType = RendererType.Default;

                        if (renderRectangle.Size.Width > 0 && renderRectangle.Size.Height > 0)
                        {
                            // Snapshots the whole device, then draws it at minus the rectangle's
                            // offset into a bitmap of the rectangle's size. With rectangle
                            // (100,120,200,280), device pixel (100,120) becomes bitmap pixel
                            // (0,0).
                            Bitmap origin = device.GetSnapshot(new Rectangle(0, 0, deviceSize.Width, deviceSize.Height));

                            bitMap = new Bitmap(renderRectangle.Size.Width, renderRectangle.Size.Height);
                            Graphics graphics = Graphics.FromImage(bitMap);
                            graphics.DrawImage(origin, new Point(-renderRectangle.X, -renderRectangle.Y));
                            origin.Dispose();
                            graphics.Dispose();
                        }

                        // Nothing was changed, so the transaction is aborted rather than
                        // committed.
                        transaction.Abort();
                    }
                    catch
                    {

                    }
                    finally
                    {
                        // Each view is emptied, removed from the device and disposed before the
                        // using blocks dispose the model and device.
                        foreach (View view in views)
                        {
                            view.EraseAll();
                            device.Erase(view);
                            view.Dispose();
                        }
                        transaction.Dispose();
                    }
                    return bitMap;
                    #endregion
                }
            }
        }

        #endregion

        #endregion

        #region 系统变量

        /// <summary>
        /// Reads the CVPORT system variable, the current viewport number, and converts it to int
        /// for SetViewFromViewport.
        /// </summary>
        public static int GetCurrentViewportNumber()
        {
            return Convert.ToInt32(AdApplication.GetSystemVariable("CVPORT"));
        }     

        #endregion

        #region 利用AutoCAD的屏幕计算工具

        /// <summary>
        /// Projects both points through the view's world-to-device matrix and truncates them to
        /// whole pixels. The top-left corner takes its X from leftTop and its Y from rightBottom.
        /// The caller must order the points that way, or the width or height comes out negative,
        /// and GetViewPreview then produces no bitmap.
        /// </summary>
        public static Rectangle GetScreenRect(Point3d leftTop, Point3d rightBottom, View view)
        {
            if (view == null)
                return Rectangle.Empty;

            Point3d tt = leftTop.TransformBy(view.WorldToDeviceMatrix);
            Point3d rr = rightBottom.TransformBy(view.WorldToDeviceMatrix);

            Point leftTopPoint = new Point((int)tt.X, (int)rr.Y);
            Point rightBottomPoint = new Point((int)rr.X, (int)tt.Y);
            System.Drawing.Size renderSize = new System.Drawing.Size((rightBottomPoint.X - leftTopPoint.X), (rightBottomPoint.Y - leftTopPoint.Y));
            return new Rectangle(new Point(leftTopPoint.X, leftTopPoint.Y), renderSize);
        }

        #endregion

        #region 生成工具条Tooltip

        /// <summary>
        /// Fills a ribbon tooltip with the text as its content, the command name as its title and
        /// the given help topic.
        /// </summary>
        public static RibbonToolTip GenerateRibbonToolTip(string text, string commandName, string helpTopic)
        {            
            RibbonToolTip toolTip = new RibbonToolTip();
            toolTip.Content = text;
            toolTip.Title = commandName;
            toolTip.HelpTopic = helpTopic;
            return toolTip;
        }      

        #endregion

        /// <summary>
        /// Receives the opened layout, which may be null when the id is not a Layout.
        /// </summary>
        public delegate void OpenLayoutHandler(Layout layout);
        /// <summary>
        /// Invoked by GetViewPreview on the first view it builds, after the view is added to the
        /// device and before any crop rectangle is measured.
        /// </summary>
        public delegate void ViewHandler(View view);
    }
}
