// Stand-in for the native reactors behind 008's Internal event managers (UCS, view, visual style,
// in-place editor, property inspector, object filter, dictionary): each is a managed object that
// watches what the stand-in host does (its system variables, its drawings' objects) and calls its
// manager's Fire methods; the in-place editor, the property inspector and the object filter have
// no source of notifications on the stand-in host, so their reactors only keep the attachment.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal.Reactors;
using StandIn;

internal static unsafe partial class Module1
{
    /// <summary>Makes the manager's reactor, or attaches the one it had again; kind 1 is a dictionary reactor.</summary>
    internal static void* acedAddReactorImpl(void* existing, object manager, int kind = 0)
    {
        ReactorStandIn reactor = existing == null ? null : Native.Get<ReactorStandIn>(existing);
        if (reactor == null)
            reactor = new ReactorStandIn(manager, kind);
        reactor.Attach();
        return Native.ToPointer(reactor);
    }

    /// <summary>Detaches a reactor; its pointer stays valid for a later attach.</summary>
    internal static void acedRemoveReactorImpl(void* reactor)
    {
        if (reactor != null)
            Native.Get<ReactorStandIn>(reactor)?.Detach();
    }

    internal static void acedRemoveIPEReactorImpl(AcEdIPEReactorImpl* reactor) => acedRemoveReactorImpl(reactor);
    internal static void acedRemoveOPMObjectReactorImpl(AcEdOPMObjectFilterReactorImpl* reactor) => acedRemoveReactorImpl(reactor);
    internal static void MgdFinalView_deleteViewportReactor(AcEdViewFinalChangeReactorImpl* reactor) => acedRemoveReactorImpl(reactor);
    internal static void lbc(AcEdPropertyInspectorReactorImpl* reactor) => acedRemoveReactorImpl(reactor);
}

internal sealed class ReactorStandIn
{
    private static readonly string[] s_ucsVariables = { "UCSNAME", "UCSORG", "UCSXDIR", "UCSYDIR" };
    private static readonly string[] s_viewVariables = { "VIEWCTR", "VIEWSIZE", "VIEWDIR", "VIEWTWIST" };
    private readonly object m_manager;
    private readonly int m_kind;
    private readonly List<Database> m_databases = new List<Database>();

    internal bool Attached { get; private set; }

    internal ReactorStandIn(object manager, int kind)
    {
        m_manager = manager;
        m_kind = kind;
    }

    internal void Attach()
    {
        if (Attached)
            return;
        Attached = true;
        if (m_manager is UcsEventManager || m_manager is ViewFinalChangeEventManager)
            HostCore.SystemVariableChanged += OnSystemVariableChanged;
        if (m_manager is VisualStyleEventManager)
        {
            foreach (HostDocument doc in HostCore.Documents)
                Watch(doc.Database);
            HostCore.DocumentEvent += OnDocumentEvent;
        }
    }

    internal void Detach()
    {
        if (!Attached)
            return;
        Attached = false;
        HostCore.SystemVariableChanged -= OnSystemVariableChanged;
        HostCore.DocumentEvent -= OnDocumentEvent;
        foreach (Database db in m_databases)
        {
            db.ObjectAppended -= OnObjectChanged;
            db.ObjectModified -= OnObjectChanged;
            db.ObjectErased -= OnObjectErased;
        }
        m_databases.Clear();
    }

    private void OnSystemVariableChanged(string name)
    {
        name = name.ToUpperInvariant();
        if (m_manager is UcsEventManager ucs && Array.IndexOf(s_ucsVariables, name) >= 0)
            ucs.OnUcsChanged();
        else if (m_manager is ViewFinalChangeEventManager view && Array.IndexOf(s_viewVariables, name) >= 0)
            view.OnViewChanged();
    }

    private void OnDocumentEvent(string name, HostDocument doc)
    {
        if (name == "DocumentCreated")
            Watch(doc.Database);
    }

    private void Watch(Database db)
    {
        if (db == null || m_databases.Contains(db))
            return;
        m_databases.Add(db);
        db.ObjectAppended += OnObjectChanged;
        db.ObjectModified += OnObjectChanged;
        db.ObjectErased += OnObjectErased;
    }

    private void OnObjectErased(object sender, ObjectErasedEventArgs e) => OnVisualStyleObject(e.DBObject);

    private void OnObjectChanged(object sender, ObjectEventArgs e) => OnVisualStyleObject(e.DBObject);

    /// <summary>A visual style is an entry of the visual-style dictionary; the dictionary reactor watches the dictionary itself.</summary>
    private void OnVisualStyleObject(DBObject obj)
    {
        Database db = obj.Database;
        if (db == null || !(m_manager is VisualStyleEventManager manager))
            return;
        if (m_kind == 1 && obj.ObjectId == db.VisualStyleDictionaryId)
            manager.FireVisualStyleDictionaryEvent();
        else if (m_kind == 0 && obj.OwnerId == db.VisualStyleDictionaryId && !obj.OwnerId.IsNull)
            manager.FireVisualStyleObjectEvent();
    }
}
