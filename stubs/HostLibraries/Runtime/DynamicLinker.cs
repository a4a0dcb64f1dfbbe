// Stand-in for the host's dynamic linker (the modules it has loaded, and its product settings)
// and its system-object registry, as the parts call them.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AutoCAD.Runtime
{
    public sealed class DynamicLinkerEventArgs : EventArgs
    {
        public DynamicLinkerEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public delegate void ModuleLoadedEventHandler(object sender, DynamicLinkerEventArgs e);

    public sealed class DynamicLinker
    {
        private readonly HashSet<string> m_modules = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal DynamicLinker() { }

        public string ProductKey => @"Software\StandIn\CAD\R1";
        public int ProductLcid => CultureInfo.CurrentUICulture.LCID;

        public event ModuleLoadedEventHandler ModuleLoaded;

        public bool IsModuleLoaded(string moduleName) => m_modules.Contains(moduleName);

        public bool UnloadModule(string fileName, bool asCmd) => m_modules.Remove(fileName);

        /// <summary>Native modules are not loaded here: the module is only recorded as loaded.</summary>
        public bool LoadModule(string fileName, bool printit, bool asCmd)
        {
            if (m_modules.Add(fileName))
                ModuleLoaded?.Invoke(this, new DynamicLinkerEventArgs(fileName));
            return true;
        }
    }

    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
        public static Variables Variables { get; } = new Variables();
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>A system variable, read and written through the stand-in core.</summary>
    public sealed class Variable
    {
        internal Variable(string name) { Name = name; }

        public string Name { get; }

        public object Value
        {
            get => StandIn.HostCore.GetVariable(Name);
            set => StandIn.HostCore.SetVariable(Name, value);
        }
    }

    public sealed class Variables
    {
        internal Variables() { }

        public Variable this[string name] =>
            StandIn.HostCore.HasVariable(name) ? new Variable(name) : throw new Exception(ErrorStatus.InvalidInput, name);
    }

    /// <summary>The reserved names of the drawing database, as the host gives them.</summary>
    public static class Utilities
    {
        public static string GetReservedString(Autodesk.AutoCAD.DatabaseServices.ReservedStringEnumType reservedType, bool bGetLocalized)
        {
            switch (reservedType)
            {
                case Autodesk.AutoCAD.DatabaseServices.ReservedStringEnumType.TabModel: return "Model";
                default: return reservedType.ToString();
            }
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum ReservedStringEnumType
    {
        TabModel = 17,
    }
}
