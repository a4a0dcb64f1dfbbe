// Stand-in for the host's error status, its exception and the Interop checks that turn a native
// status into an exception. Numbers that the parts cast or compare are kept as they use them.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    public enum ErrorStatus
    {
        OK = 0,
        NotImplementedYet = 1,
        NotApplicable = 2,
        InvalidInput = 3,
        OutOfMemory = 5,
        KeyNotFound = 6,
        DuplicateKey = 7,
        InvalidArg = 8,
        NullObjectId = 10,
        FileNotFound = 72,
        InvalidFileName = 76,
        UserBreak = 80,
        WrongObjectType = 87,
        NotOpenForWrite = 90,
        WasErased = 110,
        NotInDatabase = 180,
        InvalidLocaleId = 288,
        NoLayout = 301,
        NoSwitchToPSpace = 302,
        NullPtr = 310,
        Succeeded = 320,
        FileAccessErr = 335,
        FailedCantBindXrefs = 360,
        FailedXrefBindVetoed = 361,
        InvalidKey = 384,
        UnderlayFileSystemError = 393,
        NotInBlock = 600,
        ViewportViewW = 1001,
        Cancel = 2000,
        LockViolation = 3000,
    }

    /// <summary>The exception that a failed host call throws, carrying its status.</summary>
    [Serializable]
    public class Exception : System.Exception
    {
        public Exception() : this(ErrorStatus.InvalidInput) { }
        public Exception(ErrorStatus errorStatus) : base(errorStatus.ToString()) { ErrorStatus = errorStatus; }
        public Exception(ErrorStatus errorStatus, string message) : base(message) { ErrorStatus = errorStatus; }
        public ErrorStatus ErrorStatus { get; }
    }

    public static class Interop
    {
        // Result codes of the native input functions, as EditorInput.PromptStatus names them.
        public const int RTNONE = 5000;
        public const int RTNORM = 5100;
        public const int RTERROR = -5001;
        public const int RTCAN = -5002;
        public const int RTREJ = -5003;
        public const int RTKWORD = -5005;

        public static void ThrowExceptionForErrorStatus(int errorStatus)
        {
            if (errorStatus != 0)
                throw new Exception((ErrorStatus)errorStatus);
        }

        public static void Check(int errorStatus) => ThrowExceptionForErrorStatus(errorStatus);

        /// <summary>A native call that returned false failed.</summary>
        public static void CheckBoolean(bool succeeded)
        {
            if (!succeeded)
                throw new Exception(ErrorStatus.InvalidInput);
        }

        public static void SetAutoDelete(DisposableWrapper wrapper, bool autoDelete)
        {
            if (wrapper != null)
                wrapper.AutoDelete = autoDelete;
        }
    }
}
