using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native local monitor handle that this instance owns and destroys in Dispose, after
    /// LocalCamera's convention.
    /// </summary>
    public class LocalMonitor : IDisposable
    {
        const string importLib = "libEvdaFen";
        bool disposed = false;
        IntPtr objPtr;
        GCHandle userDataHandle;

        [DllImport(importLib, EntryPoint = "DalmevelLocalMonitorConstructCopyNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalMonitorConstructCopyNative(IntPtr other);

        [DllImport(importLib, EntryPoint = "DalmevelLocalMonitorDestructNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalMonitorDestructNative(IntPtr obj);

        /// <summary>
        /// Reads back the user data slot, which the constructor sets to a weak GCHandle for this
        /// wrapper and Dispose resets to zero.
        /// </summary>
        [DllImport(importLib, EntryPoint = "DalmevelLocalMonitorGetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelLocalMonitorGetUserDataNative(IntPtr obj);

        [DllImport(importLib, EntryPoint = "DalmevelLocalMonitorSetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelLocalMonitorSetUserDataNative(IntPtr obj, IntPtr userData);

        public IntPtr GetObjectPtr()
        {
            return objPtr;
        }

        /// <summary>
        /// Builds a native copy of the object that other points to; this instance owns only the
        /// copy.
        /// </summary>
        public LocalMonitor(IntPtr other)
        {
            objPtr = DalmevelLocalMonitorConstructCopyNative(other);
            // A weak GCHandle lets native code map back to this wrapper without keeping it alive.
            userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            DalmevelLocalMonitorSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
        }

        ~LocalMonitor()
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
                    DalmevelLocalMonitorSetUserDataNative(objPtr, IntPtr.Zero);
                    userDataHandle.Free();
                    DalmevelLocalMonitorDestructNative(objPtr);
                }
                disposed = true;
            }
        }
    }
}
