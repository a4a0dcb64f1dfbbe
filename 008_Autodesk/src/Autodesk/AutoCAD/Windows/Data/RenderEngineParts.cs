using System;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.Windows.Data
{
    public partial class RenderEngine
    {
        internal RenderEngine()
        {
            mOutputFileCommand = new RenderOutputFileCommand(this);
            mOutputSizeCommand = new RenderOutputSizeCommand(this);
            mbScenUILoaded = true;
        }

        /// <summary>
        /// When another document has become current, its render settings are shown.
        /// </summary>
        internal unsafe void Notify()
        {
            Document doc = Application.DocumentManager?.MdiActiveDocument;
            void* pDocument = doc == null ? null : doc.UnmanagedObject.ToPointer();
            if (pDocument != mpDocument)
            {
                mpDocument = pDocument;
                UpdateRenderControls();
            }
        }

        internal RenderGlobal GetRenderGlobal()
        {
            Database db = Application.DocumentManager?.MdiActiveDocument?.Database;
            return db == null ? null : RenderGlobal.Of(db);
        }

        private partial class RenderOutputFileCommand
        {
            /// <summary>
            /// Asks for the file that renders are saved to.
            /// </summary>
            public void Execute(object parameter)
            {
                Document doc = Application.DocumentManager?.MdiActiveDocument;
                RenderGlobal global = mRenderEngine.GetRenderGlobal();
                if (doc == null || global == null)
                    return;
                PromptFileNameResult result = doc.Editor.GetFileNameForSave(new PromptSaveFileOptions("Render output file"));
                if (result.Status != PromptStatus.OK)
                    return;
                global.SaveFileName = result.StringResult;
                mRenderEngine.OnPropertyChanged("RenderOutputFileName");
            }
        }

        private partial class RenderOutputSizeCommand
        {
            /// <summary>
            /// Sets the render size from its text, such as "640 x 480".
            /// </summary>
            public void Execute(object parameter)
            {
                RenderGlobal global = mRenderEngine.GetRenderGlobal();
                if (global == null)
                    return;
                int cx = 0, cy = 0;
                mRenderEngine.ParseRenderSize(parameter as string, ref cx, ref cy);
                global.Width = cx;
                global.Height = cy;
            }
        }
    }

    /// <summary>
    /// A drawing's render settings: where a render goes, whether and to which file it is saved,
    /// and its size. Each drawing keeps one; Dispose leaves it to the drawing.
    /// </summary>
    internal sealed class RenderGlobal : IDisposable
    {
        internal enum Destination
        {
            Window = 0,
            Viewport = 1
        }

        internal struct ProcedureAndDestinationParameter
        {
            internal Destination Destination;
        }

        private static readonly ConditionalWeakTable<Database, RenderGlobal> s_globals = new ConditionalWeakTable<Database, RenderGlobal>();

        internal static RenderGlobal Of(Database db)
        {
            return s_globals.GetValue(db, key => new RenderGlobal());
        }

        internal ProcedureAndDestinationParameter ProcedureAndDestination { get; set; }
        internal bool SaveEnabled { get; set; }
        internal string SaveFileName { get; set; } = "";
        internal int Width { get; set; } = 640;
        internal int Height { get; set; } = 480;

        public void Dispose()
        {
        }
    }
}

namespace Autodesk.AutoCAD.Windows.Data.Render.RapidRT
{
    /// <summary>
    /// The data of a render job that the native renderer keeps a handle to.
    /// </summary>
    internal sealed class RenderData
    {
    }
}
