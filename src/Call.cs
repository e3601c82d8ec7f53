using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native call handle that this instance owns and destroys in Dispose, after
    /// LocalCamera's convention.
    /// </summary>
    public class Call : IDisposable
    {
        const string importLib = "libEvdaFen";
        bool disposed = false;
        IntPtr objPtr;
        GCHandle userDataHandle;

        [DllImport(importLib, EntryPoint = "DalmevelCallConstructCopyNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelCallConstructCopyNative(IntPtr other);

        [DllImport(importLib, EntryPoint = "DalmevelCallDestructNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelCallDestructNative(IntPtr obj);

        /// <summary>
        /// Reads back the user data slot, which the constructor sets to a weak GCHandle for this
        /// wrapper and Dispose resets to zero.
        /// </summary>
        [DllImport(importLib, EntryPoint = "DalmevelCallGetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelCallGetUserDataNative(IntPtr obj);

        [DllImport(importLib, EntryPoint = "DalmevelCallSetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelCallSetUserDataNative(IntPtr obj, IntPtr userData);

        public IntPtr GetObjectPtr()
        {
            return objPtr;
        }

        /// <summary>
        /// Builds a native copy of the object that other points to; this instance owns only the
        /// copy.
        /// </summary>
        public Call(IntPtr other)
        {
            objPtr = DalmevelCallConstructCopyNative(other);
            // A weak GCHandle lets native code map back to this wrapper without keeping it alive.
            userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            DalmevelCallSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
        }

        ~Call()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (objPtr != IntPtr.Zero)
                {
                    // The user data is cleared while objPtr is still valid.
                    DalmevelCallSetUserDataNative(objPtr, IntPtr.Zero);
                    userDataHandle.Free();
                    DalmevelCallDestructNative(objPtr);
                }
                disposed = true;
            }
        }
    }
}
