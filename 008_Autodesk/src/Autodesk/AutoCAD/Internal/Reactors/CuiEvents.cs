/*
 * Carries workspace and ribbon notifications to managed subscribers. CuiEventManager is a lazily
 * created single instance that holds one delegate per event. Its internal Fire methods build the
 * matching argument object and invoke subscribers only when at least one handler is attached.
 * CuiLoadEventArgs carries a workspace name and id for ribbon loading, WorkspaceEventArgs carries
 * a name, an id and optionally the Workspace and CustomizationSection, and the settings-saved
 * event passes plain EventArgs. For ribbon save, the CustomizationSection comes in as a GCHandle
 * pointer, and FreeCustomizationSectionHandle passes such a handle to a native function.
 */
using System;
using System.Windows;
using Autodesk.AutoCAD.Customization;

namespace Autodesk.AutoCAD.Internal.Reactors
{
    /// <summary>
    /// Event when CUI is loaded.
    /// </summary>
    public sealed class CuiLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Internal, so only this assembly can build populated args; the public parameterless
        /// constructor leaves both properties null.
        /// </summary>
        internal CuiLoadEventArgs(string sWorkspaceName, string sWorkspaceId)
        {
            msWorkspaceName = sWorkspaceName;
            msWorkspaceId = sWorkspaceId;
        }

        //For data binding only.
        public CuiLoadEventArgs()
        { 
        }

        public string CurrentWorkspaceName
        {
            get { return msWorkspaceName; }
        }

        public string CurrentWorkspaceId
        {
            get { return msWorkspaceId; }
        }

        private string msWorkspaceName;
        private string msWorkspaceId;
    }

    /// <summary>
    /// Event args for CUI workspace restore and ribbon save.
    /// </summary>
    public sealed class WorkspaceEventArgs : EventArgs
    {
        /// <summary>
        /// Either ws or cs may be null: FireWorkspaceRestore passes null for both, and
        /// FireWorkspaceRibbonSave passes a null id, plus a null Workspace when no workspace name
        /// matches.
        /// </summary>
        internal WorkspaceEventArgs(string sName, string sId, Workspace ws, CustomizationSection cs)
        {
            msName = sName;
            msId = sId;
            mWorkspace = ws;
            mCustomizationSection = cs;
        }

        //For data binding only.
        public WorkspaceEventArgs() 
        { 
        }

        public String Name
        {
            get { return msName; }
        }

        public String Id
        {
            get { return msId; }
        }

        //This is Workspace to be saved.
        public Workspace Workspace
        {
            get { return mWorkspace; }
        }

        //This is the whole cuix file for this session.
        public CustomizationSection CustomizationSection
        {
            get { return mCustomizationSection; }
        }

        private string msName;
        private string msId;
        private Workspace mWorkspace;
        private CustomizationSection mCustomizationSection;
    }

    /// <summary>
    /// Manager for CUI event.
    /// </summary>
    public partial class CuiEventManager
    {
        /// <summary>
        /// When a workspace gets restored.
        /// </summary>
        public event WorkspaceRestoreEventHandler WorkspaceRestore
        {
            // Each accessor combines or removes the delegate on the instance field, then
            // GC.KeepAlive(this) keeps the manager reachable until the update has completed; the
            // same pattern repeats in every accessor and in FreeCustomizationSectionHandle.
            add
            {
                m_WorkspaceRestoreEvent += value;
                GC.KeepAlive(this);
            }
            remove
            {
                m_WorkspaceRestoreEvent -= value;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// When a workspace gets saved.
        /// </summary>
        public event WorkspaceRibbonSaveEventHandler WorkspaceRibbonSave
        {
            add
            {
                 m_WorkspaceRibbonSaveEvent += value;
                 GC.KeepAlive(this);
            }
            remove
            {
                 m_WorkspaceRibbonSaveEvent -= value;
                 GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// After UI is saved and the cuix file has been updated.
        /// </summary>
        public event WorkspaceSettingsSavedEventHandler WorkspaceSettingsSaved
        {
            add
            {
                m_WorkspaceRibbonSettingsSavedEvent += value;
                GC.KeepAlive(this);
            }
            remove
            {
                m_WorkspaceRibbonSettingsSavedEvent -= value;
                GC.KeepAlive(this);

            }
        }

        /// <summary>
        /// After UI is loaded, will be fired for each workspace.
        /// </summary>
        public event LoadRibbonEventHandler LoadRibbon
        {
            add
            {
                m_LoadRibbonEvent += value;
                GC.KeepAlive(this);
            }
            remove
            {
                m_LoadRibbonEvent -= value;
                GC.KeepAlive(this);
            }
        }

        internal void FireWorkspaceRestore(String sName, String sID)
        {
            // Checking for subscribers first means no argument object is built when nobody
            // listens; restore args carry no Workspace or CustomizationSection.
            if (m_WorkspaceRestoreEvent != null)
            {
                WorkspaceEventArgs e = new WorkspaceEventArgs(sName, sID, null, null);
                m_WorkspaceRestoreEvent(this, e);
            }
        }

        internal void FireWorkspaceRibbonSave(long handle, String sName)
        {
            if (m_WorkspaceRibbonSaveEvent != null)
            {
                // The long must be a value from GCHandle.ToIntPtr for a live handle; FromIntPtr
                // rebuilds the handle, and its Target is cast to CustomizationSection, so a target
                // of any other type throws InvalidCastException here.
                System.IntPtr native = new System.IntPtr(handle);
                System.Runtime.InteropServices.GCHandle phndle = System.Runtime.InteropServices.GCHandle.FromIntPtr(native);
                CustomizationSection mhndle = (CustomizationSection)phndle.Target;
                // A handle whose Target is null gives no section to report, so subscribers are not
                // called at all in that case.
                if (mhndle == null)
                {
                    GC.KeepAlive(this);
                    return;
                }
                Workspace ws = null;
                // Linear search for the first workspace whose name equals sName under
                // String.Compare, which is case-sensitive and culture-aware; for example, sName
                // "Drafting" does not match "drafting", and ws stays null.
                foreach (Workspace wss in mhndle.Workspaces)
                {
                    if (String.Compare(wss.Name, sName) == 0)
                    {
                        ws = wss;
                        break;
                    }
                }

                // The id is passed as null, so subscribers identify the workspace through
                // Workspace or Name.
                WorkspaceEventArgs e = new WorkspaceEventArgs(sName, null, ws, mhndle);
                m_WorkspaceRibbonSaveEvent(this, e);
            }
        }

        internal void FireWorkspaceSettingSaved()
        {
            if (m_WorkspaceRibbonSettingsSavedEvent != null)
            {
                System.EventArgs e = new EventArgs();
                m_WorkspaceRibbonSettingsSavedEvent(this, e);
            }
        }

        internal void FireLoadRibbon(String sName, String sID)
        {
            if (m_LoadRibbonEvent != null)
            {
                CuiLoadEventArgs e = new CuiLoadEventArgs(sName, sID);
                m_LoadRibbonEvent(this, e);
            }
        }

        /// <summary>
        /// Created on the first call and returned on every later call; the private constructor
        /// makes this the only way to get a manager.
        /// </summary>
        public static CuiEventManager Instance()
        {
            if (m_this == null)
            {
                m_this = new CuiEventManager();
            }
            return m_this;
        }

        /// <summary>
        /// Converts the handle to the same IntPtr form that FireWorkspaceRibbonSave receives as a
        /// long, and passes it to acedFreeCustomizationSectionHandle.
        /// </summary>
        public void FreeCustomizationSectionHandle(System.Runtime.InteropServices.GCHandle handle)
        {
            unsafe
            {
                acedFreeCustomizationSectionHandle(System.Runtime.InteropServices.GCHandle.ToIntPtr(handle));
            }
            GC.KeepAlive(this);
        }

        private CuiEventManager() {}

        private static CuiEventManager m_this = null;
        /// <summary>
        /// One delegate field per public event; each stays null until a handler is added and
        /// returns to null when the last handler is removed.
        /// </summary>
        private WorkspaceRestoreEventHandler m_WorkspaceRestoreEvent = null;
        private WorkspaceRibbonSaveEventHandler m_WorkspaceRibbonSaveEvent = null;
        private WorkspaceSettingsSavedEventHandler m_WorkspaceRibbonSettingsSavedEvent = null;
        private LoadRibbonEventHandler m_LoadRibbonEvent = null;
    }
}
