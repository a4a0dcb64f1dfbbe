// Stand-in for the native half of part 006 (ExportLayout.dll's mixed-mode code): the native
// functions and types that 006's wrappers reach through pointers (the plug-in's start and its
// command are in ExportLayoutCommand.cs). Functions without work for the stand-in do the
// plain thing.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using StandIn;

internal unsafe partial struct AcDbDatabase { }
internal unsafe partial struct AcDbImpHatch { }
internal unsafe partial struct AcDbHatch { public AcDbImpHatch* mpImp; }
internal unsafe partial struct AcDbClassInfo { public int objectVersion; public char* appName; public char* className; }

/// <summary>The ids of the block references being regenerated, innermost last.</summary>
internal unsafe partial struct RegenBlockRefIdStack
{
    public int count;
    private static readonly List<ObjectId> s_ids = new List<ObjectId>();

    public void push_back(ObjectId id)
    {
        if (s_ids.Count > count) s_ids.RemoveRange(count, s_ids.Count - count);
        s_ids.Add(id);
        count++;
    }
}

internal static unsafe partial class Module1
{
    private static RegenBlockRefIdStack* s_regenStack;

    /// <summary>Makes a viewport of the current layout the current one (CVPORT).</summary>
    internal static int acedSetCurrentVPort(int vpNumber)
    {
        HostCore.SetVariable("CVPORT", (short)vpNumber);
        return 0;
    }

    internal static RegenBlockRefIdStack* regenBlockRefIdStack()
    {
        if (s_regenStack == null)
        {
            s_regenStack = (RegenBlockRefIdStack*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(RegenBlockRefIdStack));
            s_regenStack->count = 0;
        }
        return s_regenStack;
    }

    // The database helper's settings (the stand-in's database has no native object: nothing to set).
    internal static int aan(AcDbDatabase* db) => 0;
    internal static int aam(AcDbDatabase* db, short value) => 0;
    internal static bool aal(AcDbDatabase* db) => false;
    internal static int aak(AcDbDatabase* db, bool value) => 0;
    internal static double aaj(AcDbDatabase* db) => 1.0;
    internal static int aai(AcDbDatabase* db, double value) => 0;
    internal static int aah(AcDbDatabase* db) => 0;
    internal static int aag(AcDbDatabase* db, short value) => 0;
    internal static int acdbSetPlotStyleMode(AcDbDatabase* db, bool value) => 0;
    internal static int clearCustomObjectsDbInstanceCount(AcDbDatabase* db) => 0;

    /// <summary>Resizes a hatch's pattern to a scale: the stand-in's hatches keep no native pattern, nothing changes.</summary>
    internal static bool aae(AcDbImpHatch* hatch, double scale) => false;

    /// <summary>Removes a hatch's reactors that are not its boundary's: the stand-in's objects have no persistent reactors.</summary>
    internal static int uprootHatchReactor(long hatchId) => 0;
}
