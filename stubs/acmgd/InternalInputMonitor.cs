// Stand-in for the native input monitor's reactor behind 008's CommandLineMonitor: it listens to the
// stand-in document's command events (CommandWillStart, CommandEnded, UnknownCommand) and to the
// document's Editor prompts, and calls the monitor's Fire method of each kind of event that the
// monitor has a reference on.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Internal.PreviousInput;
using StandIn;
using Flags = AcPiMonitorReactorImpl.ReactorFlags;

internal static unsafe partial class Module1
{
    internal static AcPiMonitorReactorImpl* acedCreatePiMonitorReactor(AcApDocument* doc, CommandLineMonitor monitor) =>
        (AcPiMonitorReactorImpl*)Native.ToPointer(new PiMonitorReactor(doc, monitor));

    internal static void acedPiMonitorReactorAddRef(AcPiMonitorReactorImpl* reactor, Flags flag) => Native.Get<PiMonitorReactor>(reactor).AddRef(flag);

    internal static void acedPiMonitorReactorRelease(AcPiMonitorReactorImpl* reactor, Flags flag) => Native.Get<PiMonitorReactor>(reactor).Release(flag);

    internal static void acedDeletePiMonitorReactor(AcPiMonitorReactorImpl* reactor)
    {
        Native.Get<PiMonitorReactor>(reactor)?.Detach();
        Native.Release(new IntPtr(reactor));
    }
}

internal sealed unsafe class PiMonitorReactor
{
    private readonly HostDocument m_doc;
    private readonly Document m_document;
    private readonly CommandLineMonitor m_monitor;
    private readonly Dictionary<Flags, int> m_refs = new Dictionary<Flags, int>();
    private bool m_attached;

    internal PiMonitorReactor(AcApDocument* doc, CommandLineMonitor monitor)
    {
        m_doc = doc->Host;
        m_document = Document.Create(new IntPtr(doc));
        m_monitor = monitor;
    }

    private bool Has(Flags flag) => m_refs.TryGetValue(flag, out int n) && n > 0;

    internal void AddRef(Flags flag)
    {
        m_refs[flag] = (m_refs.TryGetValue(flag, out int n) ? n : 0) + 1;
        if (m_attached)
            return;
        m_attached = true;
        m_doc.Event += OnDocumentEvent;
        Editor ed = m_document.Editor;
        ed.PromptingForDistance += OnPromptingForDistance;
        ed.PromptedForDistance += OnPromptedForDistance;
        ed.PromptingForAngle += OnPromptingForAngle;
        ed.PromptedForAngle += OnPromptedForAngle;
        ed.PromptingForSelection += OnPromptingForSelection;
        ed.PromptedForSelection += OnPromptedForSelection;
        ed.PromptedForPoint += OnPromptedForPoint;
        ed.PromptedForString += OnPromptedForString;
        ed.PromptedForInteger += OnPromptedForInteger;
        ed.PromptedForDouble += OnPromptedForDouble;
    }

    internal void Release(Flags flag)
    {
        if (Has(flag))
            m_refs[flag]--;
        foreach (int n in m_refs.Values)
            if (n > 0)
                return;
        Detach();
    }

    internal void Detach()
    {
        if (!m_attached)
            return;
        m_attached = false;
        m_doc.Event -= OnDocumentEvent;
        Editor ed = m_document.Editor;
        ed.PromptingForDistance -= OnPromptingForDistance;
        ed.PromptedForDistance -= OnPromptedForDistance;
        ed.PromptingForAngle -= OnPromptingForAngle;
        ed.PromptedForAngle -= OnPromptedForAngle;
        ed.PromptingForSelection -= OnPromptingForSelection;
        ed.PromptedForSelection -= OnPromptedForSelection;
        ed.PromptedForPoint -= OnPromptedForPoint;
        ed.PromptedForString -= OnPromptedForString;
        ed.PromptedForInteger -= OnPromptedForInteger;
        ed.PromptedForDouble -= OnPromptedForDouble;
    }

    private void OnDocumentEvent(string name, string argument)
    {
        if (name == "CommandWillStart" && Has(Flags.kCommandWillStartReactors))
            m_monitor.FireCommandWillStart(new InputStringEventArgs(InputModes.Cmd, argument));
        else if (name == "CommandEnded" && Has(Flags.kCommandEndedReactors))
            m_monitor.FireCommandEnded(new InputStringEventArgs(InputModes.Cmd, argument));
        else if (name == "UnknownCommand" && Has(Flags.kUnknownCommandReactors))
            m_monitor.FireUnknownCommand(new InputStringEventArgs(InputModes.UnknownCmd, argument));
    }

    private void Input(InputModes mode, PromptStatus status, object value)
    {
        if (Has(Flags.kGetInputReactors))
            m_monitor.FireGetInput(new GetInputEventArgs(mode, status, value));
    }

    private void OnPromptingForDistance(object sender, PromptDistanceOptionsEventArgs e)
    {
        if (Has(Flags.kGetDistanceWillStartReactors))
            m_monitor.FireGetDistanceWillStart();
    }

    private void OnPromptedForDistance(object sender, PromptDoubleResultEventArgs e)
    {
        if (Has(Flags.kGetDistanceEndedReactors) && e.Result.Status == PromptStatus.OK)
            m_monitor.FireGetDistanceEnded(e.Result.Value);
        Input(InputModes.Distance, e.Result.Status, e.Result.Value);
    }

    private void OnPromptingForAngle(object sender, PromptAngleOptionsEventArgs e)
    {
        if (Has(Flags.kGetAngleWillStartReactors))
            m_monitor.FireGetAngleWillStart();
    }

    private void OnPromptedForAngle(object sender, PromptDoubleResultEventArgs e)
    {
        if (Has(Flags.kGetAngleEndedReactors) && e.Result.Status == PromptStatus.OK)
            m_monitor.FireGetAngleEnded(e.Result.Value);
        Input(InputModes.Angle, e.Result.Status, e.Result.Value);
    }

    private void OnPromptingForSelection(object sender, PromptSelectionOptionsEventArgs e)
    {
        if (Has(Flags.kSelectWillStartReactors))
            m_monitor.FireSelectWillStart();
    }

    private void OnPromptedForSelection(object sender, PromptSelectionResultEventArgs e)
    {
        int count = e.Result.Status == PromptStatus.OK && e.Result.Value != null ? e.Result.Value.Count : 0;
        if (Has(Flags.kSelectEndedReactors))
            m_monitor.FireSelectEnded(new GetInputEventArgs(InputModes.SSGet, e.Result.Status, count));
    }

    private void OnPromptedForPoint(object sender, PromptPointResultEventArgs e) => Input(InputModes.Point, e.Result.Status, e.Result.Value);
    private void OnPromptedForString(object sender, PromptStringResultEventArgs e) => Input(InputModes.String, e.Result.Status, e.Result.StringResult);
    private void OnPromptedForInteger(object sender, PromptIntegerResultEventArgs e) => Input(InputModes.Integer, e.Result.Status, e.Result.Value);
    private void OnPromptedForDouble(object sender, PromptDoubleResultEventArgs e) => Input(InputModes.Real, e.Result.Status, e.Result.Value);
}
