/*
 * Holds one shared set of data-binding sources, each created on the first read of its property and
 * kept in a private field so later reads return the same instance. Notify passes a change signal
 * only to sources that already exist, because it reads the fields directly and never creates a
 * source just to notify it. Dispose runs DisposeItems, which disposes a fixed subset of the fields
 * and sets each back to null, so a property read after disposal builds a new instance. DoNothing
 * is a static item shared by every DataBindings object.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
    using Autodesk.AutoCAD.Windows.Data.Render.RapidRT;
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Sealed and disposable; because the constructor is internal, only code in the same assembly
    /// can create an instance.
    /// </summary>
    public sealed class DataBindings : IDisposable
    {
        /// <summary>
        /// Each backing field starts null and is filled by its property getter on first use; the
        /// fields that DisposeItems handles become null again after Dispose.
        /// </summary>
        private DataItemCollections mCollections;
        private SystemVariables mSystemVariables;
        private NativeFunctions mNativeFunctions;
        private Commands mCommands;
        private CommandStack mActiveCommands;
        private InplaceTextEditor mTextEditor;
        private BlockEditor mBlockEditor;
        private GeoData mGeoData;
        private IsoDraft mIsoDraft;
        private AnimationEditor mAnimationEditor;
        private EplotExport mEplotExport;
        private EffectivePropertySource mEffectivePropertySource;
        private TextSize mTextSize;
        private RenderEngine mRenderEngine;
        private LightEngine mLightEngine;
        private ThemeEngine mThemeEngine;
        /// <summary>
        /// Static, so one item is shared by all DataBindings objects and no instance's Dispose
        /// releases it.
        /// </summary>
        private static NewDataItem mDoNothing;
        /// <summary>
        /// Declared as the interface type, so the getter stores its ViewportsCommands instance
        /// behind ILookup&lt;ICommand&gt;.
        /// </summary>
        private ILookup<ICommand> mViewportsCommands;
        /// <summary>
        /// No getter in this class assigns this field or mArrayCreationContext; DisposeItems
        /// disposes each one only if it is non-null.
        /// </summary>
        private DataItemContext mCurrentViewport;
        private InvalidatePropertyWorker mInvalidatePropertyWorker;
        private HatchCommands mHatchCommands;
        private WorkspaceCollection mWorkspaces;
        private Views2DCommands m2DViewsCommands;
        private CommandEditorManager mCommandEditorManager;
        private ColorSettings mColorSettings;
        private DataItemContext mArrayCreationContext;
        private SysvarMonitorState mSysvarMonitorState;
        private Commands3DPrint m3DPrintCommands;
        private BlockDialogModelInsert mBlockDialogModelInsert;
        /// <summary>
        /// Name passed to NewDataItem when DoNothing builds its shared item.
        /// </summary>
        private const string s_doNothing = "DoNothing";

        /// <summary>
        /// Lazy getter: the null check creates DataItemCollections on the first read and returns
        /// the stored instance on every later read; the other properties below follow the same
        /// check-then-create pattern.
        /// </summary>
        public DataItemCollections Collections
        {
            get
            {
                if (this.mCollections == null)
                {
                    this.mCollections = new DataItemCollections();
                }
                return this.mCollections;
            }
        }

        /// <summary>
        /// Returns the concrete SystemVariables object typed as ILookup&lt;SystemVariable&gt;, so
        /// callers see only the lookup interface; NativeFunctions, Commands and ColorSettings are
        /// exposed the same way.
        /// </summary>
        public ILookup<SystemVariable> SystemVariables
        {
            get
            {
                if (this.mSystemVariables == null)
                {
                    this.mSystemVariables = new SystemVariables();
                }
                return this.mSystemVariables;
            }
        }

        public ILookup<NativeFunction> NativeFunctions
        {
            get
            {
                if (this.mNativeFunctions == null)
                {
                    this.mNativeFunctions = new NativeFunctions();
                }
                return this.mNativeFunctions;
            }
        }

        public ILookup<Command> Commands
        {
            get
            {
                if (this.mCommands == null)
                {
                    this.mCommands = new Commands();
                }
                return this.mCommands;
            }
        }

        /// <summary>
        /// DisposeItems disposes and clears this stack, so reading the property after Dispose
        /// creates a new CommandStack rather than returning the old one.
        /// </summary>
        public CommandStack ActiveCommands
        {
            get
            {
                if (this.mActiveCommands == null)
                {
                    this.mActiveCommands = new CommandStack();
                }
                return this.mActiveCommands;
            }
        }

        public InplaceTextEditor InplaceTextEditor
        {
            get
            {
                if (this.mTextEditor == null)
                {
                    this.mTextEditor = new InplaceTextEditor();
                }
                return this.mTextEditor;
            }
        }

        /// <summary>
        /// TextSize is not among the fields DisposeItems clears, so after Dispose this getter still
        /// returns the instance created earlier.
        /// </summary>
        public TextSize TextSize
        {
            get
            {
                if (this.mTextSize == null)
                {
                    this.mTextSize = new TextSize();
                }
                return this.mTextSize;
            }
        }

        public ILookup<ICommand> ViewportsCommands
        {
            get
            {
                if (this.mViewportsCommands == null)
                {
                    this.mViewportsCommands = new ViewportsCommands();
                }
                return this.mViewportsCommands;
            }
        }

        /// <summary>
        /// Notify forwards to this editor only when it has been created and its IsInBlockEditor is
        /// true.
        /// </summary>
        public BlockEditor BlockEditor
        {
            get
            {
                if (this.mBlockEditor == null)
                {
                    this.mBlockEditor = new BlockEditor();
                }
                return this.mBlockEditor;
            }
        }

        public GeoData GeoData
        {
            get
            {
                if (this.mGeoData == null)
                {
                    this.mGeoData = new GeoData();
                }
                return this.mGeoData;
            }
        }

        public IsoDraft IsoDraft
        {
            get
            {
                if (this.mIsoDraft == null)
                {
                    this.mIsoDraft = new IsoDraft();
                }
                return this.mIsoDraft;
            }
        }

        public SysvarMonitorState SysvarMonitorState
        {
            get
            {
                if (this.mSysvarMonitorState == null)
                {
                    this.mSysvarMonitorState = new SysvarMonitorState();
                }
                return this.mSysvarMonitorState;
            }
        }

        /// <summary>
        /// AnimationEditor is not handled by DisposeItems, so its instance outlives Dispose and is
        /// returned again by this getter.
        /// </summary>
        public AnimationEditor AnimationEditor
        {
            get
            {
                if (this.mAnimationEditor == null)
                {
                    this.mAnimationEditor = new AnimationEditor();
                }
                return this.mAnimationEditor;
            }
        }

        /// <summary>
        /// Both Notify and DisposeItems use this engine, but only when it has already been created
        /// through this getter.
        /// </summary>
        public RenderEngine RenderEngine
        {
            get
            {
                if (this.mRenderEngine == null)
                {
                    this.mRenderEngine = new RenderEngine();
                }
                return this.mRenderEngine;
            }
        }

        public LightEngine LightEngine
        {
            get
            {
                if (this.mLightEngine == null)
                {
                    this.mLightEngine = new LightEngine();
                }
                return this.mLightEngine;
            }
        }

        public EplotExport EplotExport
        {
            get
            {
                if (this.mEplotExport == null)
                {
                    this.mEplotExport = new EplotExport();
                }
                return this.mEplotExport;
            }
        }

        public EffectivePropertySource EffectivePropertySource
        {
            get
            {
                if (this.mEffectivePropertySource == null)
                {
                    this.mEffectivePropertySource = new EffectivePropertySource();
                }
                return this.mEffectivePropertySource;
            }
        }

        /// <summary>
        /// Notify signals the hatch commands once they exist, but DisposeItems does not touch this
        /// field, so after Dispose the same instance is still returned.
        /// </summary>
        public HatchCommands HatchCommands
        {
            get
            {
                if (this.mHatchCommands == null)
                {
                    this.mHatchCommands = new HatchCommands();
                }
                return this.mHatchCommands;
            }
        }

        public ThemeEngine ThemeEngine
        {
            get
            {
                if (this.mThemeEngine == null)
                {
                    this.mThemeEngine = new ThemeEngine();
                }
                return this.mThemeEngine;
            }
        }

        /// <summary>
        /// DisposeItems disposes the workspace collection only if the stored object implements
        /// IDisposable, which is checked with an as cast at run time.
        /// </summary>
        public WorkspaceCollection Workspaces
        {
            get
            {
                if (this.mWorkspaces == null)
                {
                    this.mWorkspaces = new WorkspaceCollection();
                }
                return this.mWorkspaces;
            }
        }

        /// <summary>
        /// Notify reaches the 2D view commands once this getter has created them; DisposeItems
        /// leaves the field as it is.
        /// </summary>
        public Views2DCommands Views2DCommands
        {
            get
            {
                if (this.m2DViewsCommands == null)
                {
                    this.m2DViewsCommands = new Views2DCommands();
                }
                return this.m2DViewsCommands;
            }
        }

        public CommandEditorManager CommandEditorManager
        {
            get
            {
                if (this.mCommandEditorManager == null)
                {
                    this.mCommandEditorManager = new CommandEditorManager();
                }
                return this.mCommandEditorManager;
            }
        }

        public ILookup<ColorSetting> ColorSettings
        {
            get
            {
                if (this.mColorSettings == null)
                {
                    this.mColorSettings = new ColorSettings();
                }
                return this.mColorSettings;
            }
        }

        /// <summary>
        /// Not cleared by DisposeItems, so the same 3D print command object is returned before and
        /// after Dispose.
        /// </summary>
        public Commands3DPrint Commands3DPrint
        {
            get
            {
                if (this.m3DPrintCommands == null)
                {
                    this.m3DPrintCommands = new Commands3DPrint();
                }
                return this.m3DPrintCommands;
            }
        }

        public BlockDialogModelInsert BlockDialogModelInsert
        {
            get
            {
                if (this.mBlockDialogModelInsert == null)
                {
                    this.mBlockDialogModelInsert = new BlockDialogModelInsert();
                }
                return this.mBlockDialogModelInsert;
            }
        }

        /// <summary>
        /// Disposes each listed field that is non-null and then sets it to null, in a fixed order
        /// ending with the block insert model. Resetting to null means a second call skips
        /// everything already released, and the lazy getters build fresh instances afterwards.
        /// Fields not handled here, such as mCommands, mNativeFunctions, mTextSize, mHatchCommands
        /// and mInvalidatePropertyWorker, keep their instances.
        /// </summary>
        private void DisposeItems()
        {
            // The field is read once into a local, and both the null check and the Dispose call
            // use that one value.
            DataItemCollections collections1 = this.mCollections;
            if (collections1 != null)
            {
                collections1.Dispose();
            }
            this.mCollections = null;
            SystemVariables variables1 = this.mSystemVariables;
            if (variables1 != null)
            {
                variables1.Dispose();
            }
            this.mSystemVariables = null;
            CommandStack stack1 = this.mActiveCommands;
            if (stack1 != null)
            {
                stack1.Dispose();
            }
            this.mActiveCommands = null;
            BlockEditor editor1 = this.mBlockEditor;
            if (editor1 != null)
            {
                editor1.Dispose();
            }
            this.mBlockEditor = null;
            GeoData data1 = this.mGeoData;
            if (data1 != null)
            {
                data1.Dispose();
            }
            this.mGeoData = null;
            IsoDraft draft1 = this.mIsoDraft;
            if (draft1 != null)
            {
                draft1.Dispose();
            }
            this.mIsoDraft = null;
            EplotExport export1 = this.mEplotExport;
            if (export1 != null)
            {
                export1.Dispose();
            }
            this.mEplotExport = null;
            EffectivePropertySource source1 = this.mEffectivePropertySource;
            if (source1 != null)
            {
                source1.Dispose();
            }
            this.mEffectivePropertySource = null;
            InplaceTextEditor editor2 = this.mTextEditor;
            if (editor2 != null)
            {
                editor2.Dispose();
            }
            this.mTextEditor = null;
            LightEngine engine1 = this.mLightEngine;
            if (engine1 != null)
            {
                engine1.Dispose();
            }
            this.mLightEngine = null;
            ThemeEngine engine2 = this.mThemeEngine;
            if (engine2 != null)
            {
                engine2.Dispose();
            }
            this.mThemeEngine = null;
            RenderEngine engine3 = this.mRenderEngine;
            if (engine3 != null)
            {
                engine3.Dispose();
            }
            this.mRenderEngine = null;
            // If the stored collection does not implement IDisposable, the cast yields null and
            // the field is still set to null without any disposal.
            IDisposable collection1 = this.mWorkspaces as IDisposable;
            if (collection1 != null)
            {
                collection1.Dispose();
            }
            this.mWorkspaces = null;
            // For example, if mCurrentViewport is still null this step disposes nothing and only
            // reassigns null.
            DataItemContext context1 = this.mCurrentViewport;
            if (context1 != null)
            {
                context1.Dispose();
            }
            this.mCurrentViewport = null;
            CommandEditorManager manager1 = this.mCommandEditorManager;
            if (manager1 != null)
            {
                manager1.Dispose();
            }
            this.mCommandEditorManager = null;
            ColorSettings settings1 = this.mColorSettings;
            if (settings1 != null)
            {
                settings1.Dispose();
            }
            this.mColorSettings = null;
            DataItemContext context2 = this.mArrayCreationContext;
            if (context2 != null)
            {
                context2.Dispose();
            }
            this.mArrayCreationContext = null;
            SysvarMonitorState state1 = this.mSysvarMonitorState;
            if (state1 != null)
            {
                state1.Dispose();
            }
            this.mSysvarMonitorState = null;
            BlockDialogModelInsert model1 = this.mBlockDialogModelInsert;
            if (model1 != null)
            {
                model1.Dispose();
            }
            this.mBlockDialogModelInsert = null;
            return;
        }

        /// <summary>
        /// Internal, so only assembly code can create the worker; Notify forwards to it only after
        /// this getter has run once.
        /// </summary>
        internal InvalidatePropertyWorker InvalidatePropertyWorker
        {
            get
            {
                if (this.mInvalidatePropertyWorker == null)
                {
                    this.mInvalidatePropertyWorker = new InvalidatePropertyWorker();
                }
                return this.mInvalidatePropertyWorker;
            }
        }

        /// <summary>
        /// Forwards a notification in a fixed order to up to seven sources: text editor, block
        /// editor, property worker, hatch commands, render engine, 2D view commands and geo data.
        /// Each field is read directly, so a source whose property was never read is still null and
        /// is skipped; for example, if HatchCommands was never accessed, no hatch notification
        /// happens.
        /// </summary>
        internal void Notify()
        {
            InplaceTextEditor editor1 = this.mTextEditor;
            if (editor1 != null)
            {
                editor1.Notify();
            }
            BlockEditor editor2 = this.mBlockEditor;
            // The block editor is skipped unless both conditions hold, even when it exists but
            // IsInBlockEditor is false.
            if ((editor2 != null) && editor2.IsInBlockEditor)
            {
                this.mBlockEditor.Notify();
            }
            InvalidatePropertyWorker worker1 = this.mInvalidatePropertyWorker;
            if (worker1 != null)
            {
                worker1.Notify();
            }
            HatchCommands commands1 = this.mHatchCommands;
            if (commands1 != null)
            {
                commands1.Notify();
            }
            RenderEngine engine1 = this.mRenderEngine;
            if (engine1 != null)
            {
                engine1.Notify();
            }
            Views2DCommands commands2 = this.m2DViewsCommands;
            if (commands2 != null)
            {
                commands2.Notify();
            }
            GeoData data1 = this.mGeoData;
            if (data1 != null)
            {
                data1.Notify();
            }
            return;
        }

        /// <summary>
        /// With disposing false nothing is released; only the true path from the public Dispose
        /// reaches DisposeItems.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeItems();
            }
            return;
        }

        /// <summary>
        /// Releases the cached sources through Dispose(true), then tells the runtime not to run a
        /// finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }

        /// <summary>
        /// Delegates entirely to NativeMethods.RefreshDataBindings; no managed field is read or
        /// reset, so the cached instances stay in place.
        /// </summary>
        public void Refresh()
        {
            NativeMethods.RefreshDataBindings();
            return;
        }

        internal DataBindings()
        {
        }

        /// <summary>
        /// Lazily builds one NewDataItem from s_doNothing with a null second argument and returns
        /// it as object. Because the field is static, every DataBindings object returns this same
        /// item, and it survives Dispose.
        /// </summary>
        public static object DoNothing
        {
            get
            {
                if (mDoNothing == null)
                {
                    mDoNothing = new NewDataItem(s_doNothing, null);
                }
                return mDoNothing;
            }
        }
    }
}
