// Stand-in for native memory: the native core's objects that the parts reach through pointers
// (AcApDocument*, AcTransactionManager* …) are blocks of zeroed unmanaged memory, each mapped to
// the managed stand-in object that does its work.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace StandIn
{
    public static class Native
    {
        private sealed class Box { public IntPtr Pointer; }

        private const int BlockSize = 256;
        private static readonly Dictionary<IntPtr, object> s_objects = new Dictionary<IntPtr, object>();
        private static readonly ConditionalWeakTable<object, Box> s_pointers = new ConditionalWeakTable<object, Box>();

        /// <summary>The native pointer of a stand-in object: the same one each time it is asked.</summary>
        public static IntPtr PointerOf(object target)
        {
            if (target == null)
                return IntPtr.Zero;
            lock (s_objects)
            {
                Box box = s_pointers.GetOrCreateValue(target);
                if (box.Pointer == IntPtr.Zero)
                {
                    box.Pointer = Marshal.AllocHGlobal(BlockSize);
                    for (int i = 0; i < BlockSize; i += 8)
                        Marshal.WriteInt64(box.Pointer, i, 0);
                    s_objects[box.Pointer] = target;
                }
                return box.Pointer;
            }
        }

        public static unsafe void* ToPointer(object target) => PointerOf(target).ToPointer();

        /// <summary>The stand-in object behind a native pointer, or null for one it doesn't know.</summary>
        public static object Get(IntPtr pointer)
        {
            lock (s_objects)
                return pointer != IntPtr.Zero && s_objects.TryGetValue(pointer, out object target) ? target : null;
        }

        public static unsafe T Get<T>(void* pointer) where T : class => Get(new IntPtr(pointer)) as T;

        /// <summary>Forgets a pointer when its native object is deleted.</summary>
        public static void Release(IntPtr pointer) => Release(pointer, true);

        /// <summary>Forgets a pointer; its block is freed unless free is false (a destructor's caller frees it).</summary>
        public static void Release(IntPtr pointer, bool free)
        {
            lock (s_objects)
            {
                if (pointer == IntPtr.Zero || !s_objects.TryGetValue(pointer, out object target))
                    return;
                s_objects.Remove(pointer);
                s_pointers.Remove(target);
                if (free)
                    Marshal.FreeHGlobal(pointer);
            }
        }
    }
}
