using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native local renderer handle that this instance owns and destroys in Dispose, after
    /// LocalCamera's convention.
    /// </summary>
    public class LocalRenderer : IDisposable
    {
        const string importLib = "libEvdaFen";
        bool disposed = false;
        IntPtr objPtr;
        GCHandle userDataHandle;

        [DllImport(importLib, EntryPoint = "DalmevelLocalRendererConstructCopyNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalRendererConstructCopyNative(IntPtr other);

        [DllImport(importLib, EntryPoint = "DalmevelLocalRendererDestructNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalRendererDestructNative(IntPtr obj);

        /// <summary>
        /// Reads back the user data slot, which the constructor sets to a weak GCHandle for this
        /// wrapper and Dispose resets to zero.
        /// </summary>
        [DllImport(importLib, EntryPoint = "DalmevelLocalRendererGetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelLocalRendererGetUserDataNative(IntPtr obj);

        [DllImport(importLib, EntryPoint = "DalmevelLocalRendererSetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelLocalRendererSetUserDataNative(IntPtr obj, IntPtr userData);

        public IntPtr GetObjectPtr()
        {
            return objPtr;
        }

        /// <summary>
        /// Builds a native copy of the object that other points to; this instance owns only the
        /// copy.
        /// </summary>
        public LocalRenderer(IntPtr other)
        {
            objPtr = DalmevelLocalRendererConstructCopyNative(other);
            // A weak GCHandle lets native code map back to this wrapper without keeping it alive.
            userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            DalmevelLocalRendererSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
        }

        ~LocalRenderer()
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
                    DalmevelLocalRendererSetUserDataNative(objPtr, IntPtr.Zero);
                    userDataHandle.Free();
                    DalmevelLocalRendererDestructNative(objPtr);
                }
                disposed = true;
            }
        }
    }
}
