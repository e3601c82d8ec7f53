using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native endpoint handle that this instance owns and destroys in Dispose, after
    /// LocalCamera's convention.
    /// </summary>
    public class Endpoint : IDisposable
    {
        const string importLib = "libEvdaFen";
        bool disposed = false;
        IntPtr objPtr;
        GCHandle userDataHandle;

        [DllImport(importLib, EntryPoint = "DalmevelEndpointConstructCopyNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelEndpointConstructCopyNative(IntPtr other);

        [DllImport(importLib, EntryPoint = "DalmevelEndpointDestructNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelEndpointDestructNative(IntPtr obj);

        /// <summary>
        /// Reads back the user data slot, which the constructor sets to a weak GCHandle for this
        /// wrapper and Dispose resets to zero.
        /// </summary>
        [DllImport(importLib, EntryPoint = "DalmevelEndpointGetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelEndpointGetUserDataNative(IntPtr obj);

        [DllImport(importLib, EntryPoint = "DalmevelEndpointSetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelEndpointSetUserDataNative(IntPtr obj, IntPtr userData);

        public IntPtr GetObjectPtr()
        {
            return objPtr;
        }

        /// <summary>
        /// Builds a native copy of the object that other points to; this instance owns only the
        /// copy.
        /// </summary>
        public Endpoint(IntPtr other)
        {
            objPtr = DalmevelEndpointConstructCopyNative(other);
            // A weak GCHandle lets native code map back to this wrapper without keeping it alive.
            userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            DalmevelEndpointSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
        }

        ~Endpoint()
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
                    DalmevelEndpointSetUserDataNative(objPtr, IntPtr.Zero);
                    userDataHandle.Free();
                    DalmevelEndpointDestructNative(objPtr);
                }
                disposed = true;
            }
        }
    }
}
