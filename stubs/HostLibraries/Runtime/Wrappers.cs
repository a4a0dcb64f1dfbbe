// Stand-in for the host's runtime base types (wrappers of native objects, error status, the
// extension-application contract, command flags). Written from how the parts call them.
using System;
using System.Reflection;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Names the native class that a managed class wraps.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum, Inherited = false)]
    public sealed class WrapperAttribute : Attribute
    {
        public WrapperAttribute(string nativeClassName) { NativeClassName = nativeClassName; }
        public string NativeClassName { get; }
    }

    /// <summary>A managed object that wraps a native pointer and may delete it when disposed.</summary>
    public abstract class DisposableWrapper : MarshalByRefObject, IDisposable
    {
        private IntPtr m_imp;
        private bool m_autoDelete;

        protected DisposableWrapper() { }

        protected DisposableWrapper(IntPtr unmanagedPointer, bool autoDelete)
        {
            m_imp = unmanagedPointer;
            m_autoDelete = autoDelete;
        }

        /// <summary>The native object; a stand-in object that wraps none is its own (see StandIn.Native).</summary>
        public IntPtr UnmanagedObject => m_imp != IntPtr.Zero ? m_imp : StandIn.Native.PointerOf(this);

        public bool AutoDelete
        {
            get => m_autoDelete;
            protected internal set => m_autoDelete = value;
        }

        public bool IsDisposed { get; private set; }

        protected internal void Attach(IntPtr unmanagedPointer, bool autoDelete)
        {
            m_imp = unmanagedPointer;
            m_autoDelete = autoDelete;
        }

        public IntPtr Detach()
        {
            IntPtr imp = m_imp;
            m_imp = IntPtr.Zero;
            m_autoDelete = false;
            return imp;
        }

        protected virtual void DeleteUnmanagedObject() { }

        protected virtual void Dispose(bool disposing)
        {
            if (m_autoDelete && m_imp != IntPtr.Zero)
                DeleteUnmanagedObject();
            m_imp = IntPtr.Zero;
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override bool Equals(object obj) =>
            obj is DisposableWrapper other ? (m_imp == IntPtr.Zero ? ReferenceEquals(this, other) : m_imp == other.m_imp) : false;

        public override int GetHashCode() => m_imp == IntPtr.Zero ? base.GetHashCode() : m_imp.GetHashCode();
    }

    /// <summary>Base of the runtime-typed objects.</summary>
    public abstract class RXObject : DisposableWrapper, ICloneable
    {
        protected RXObject() { }
        protected RXObject(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public static RXClass GetClass(Type type) => RXClass.For(type);

        private static readonly System.Collections.Generic.Dictionary<Type, Func<IntPtr, DisposableWrapper>> s_wrapperMakers = new System.Collections.Generic.Dictionary<Type, Func<IntPtr, DisposableWrapper>>();

        /// <summary>Names how a native object of a stand-in type gets its managed wrapper (a wrapper's assembly registers its classes when it starts).</summary>
        public static void RegisterWrapper(Type nativeType, Func<IntPtr, DisposableWrapper> create) => s_wrapperMakers[nativeType] = create;

        /// <summary>The managed object behind a native pointer: the stand-in object when it is managed already, else the wrapper registered for its type.</summary>
        public static DisposableWrapper Create(IntPtr unmanagedPointer, bool autoDelete)
        {
            object target = StandIn.Native.Get(unmanagedPointer);
            return target != null && s_wrapperMakers.TryGetValue(target.GetType(), out Func<IntPtr, DisposableWrapper> create) ? create(unmanagedPointer) : target as DisposableWrapper;
        }

        public RXClass GetRXClass() => RXClass.For(GetType());

        public virtual object Clone() => MemberwiseClone();
    }

    /// <summary>The runtime class of a managed type: its name and the DXF name it is stored under.</summary>
    public sealed class RXClass
    {
        private static readonly System.Collections.Generic.Dictionary<Type, RXClass> s_classes = new System.Collections.Generic.Dictionary<Type, RXClass>();
        private readonly Type m_type;

        private RXClass(Type type) { m_type = type; }

        public static RXClass GetClass(Type type) => For(type);

        internal static RXClass For(Type type)
        {
            lock (s_classes)
            {
                if (!s_classes.TryGetValue(type, out RXClass cls))
                    s_classes[type] = cls = new RXClass(type);
                return cls;
            }
        }

        public string Name => "AcDb" + m_type.Name;

        /// <summary>The application that defines the class: the core classes' own name for the database's, else the defining assembly.</summary>
        public string AppName => m_type.Assembly == typeof(RXClass).Assembly ? "ObjectDBX Classes" : m_type.Assembly.GetName().Name;

        public string DxfName
        {
            get
            {
                DxfNameAttribute attr = m_type.GetCustomAttribute<DxfNameAttribute>(false);
                return attr != null ? attr.Name : m_type.Name.ToUpperInvariant();
            }
        }

        public Type GetRuntimeType() => m_type;

        public RXClass MyParent => m_type.BaseType != null && typeof(RXObject).IsAssignableFrom(m_type.BaseType) ? For(m_type.BaseType) : null;

        public bool IsDerivedFrom(RXClass other) => other.m_type.IsAssignableFrom(m_type);
    }

    /// <summary>The DXF name of a stand-in database class where it is not its upper-cased class name.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DxfNameAttribute : Attribute
    {
        public DxfNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>An application that the host initializes when it loads its assembly.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [Flags]
    public enum CommandFlags
    {
        Modal = 0,
        Transparent = 1,
        UsePickSet = 2,
        Redraw = 4,
        NoPerspective = 8,
        NoMultiple = 16,
        NoTileMode = 32,
        NoPaperSpace = 64,
        NoOem = 256,
        Undefined = 512,
        InProgress = 1024,
        Defun = 2048,
        NoNewStack = 65536,
        NoInternalLock = 131072,
        DocReadLock = 524288,
        DocExclusiveLock = 1048576,
        Session = 2097152,
        Interruptible = 4194304,
        NoHistory = 8388608,
        NoUndoMarker = 16777216,
        NoBlockEditor = 33554432,
        NoActionRecording = 67108864,
        ActionMacro = 134217728,
        NoInferConstraint = 1073741824,
    }

    /// <summary>The host's Win32 helpers; the parts name the class but call none of its members.</summary>
    public static class Win32
    {
    }

    /// <summary>The host's loader of extension assemblies by file name.</summary>
    public static class ExtensionLoader
    {
        /// <summary>Loads an assembly found by its file name beside the program's assemblies.</summary>
        public static Assembly Load(string fileName)
        {
            string path = System.IO.Path.IsPathRooted(fileName)
                ? fileName
                : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            return Assembly.LoadFrom(path);
        }

        /// <summary>True when an assembly of that file name is loaded.</summary>
        public static bool IsLoaded(string fileName)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                if (string.Equals(assembly.GetName().Name, name, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }
    }
}
