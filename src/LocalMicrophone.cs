using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native local microphone handle that this instance owns and destroys in Dispose, after
    /// LocalCamera's convention.
    /// </summary>
    public class LocalMicrophone : IDisposable
    {
        const string importLib = "libEvdaFen";
        bool disposed = false;
        IntPtr objPtr;
        GCHandle userDataHandle;

        [DllImport(importLib, EntryPoint = "DalmevelLocalMicrophoneConstructCopyNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalMicrophoneConstructCopyNative(IntPtr other);

        [DllImport(importLib, EntryPoint = "DalmevelLocalMicrophoneDestructNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalMicrophoneDestructNative(IntPtr obj);

        /// <summary>
        /// Reads back the user data slot, which the constructor sets to a weak GCHandle for this
        /// wrapper and Dispose resets to zero.
        /// </summary>
        [DllImport(importLib, EntryPoint = "DalmevelLocalMicrophoneGetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelLocalMicrophoneGetUserDataNative(IntPtr obj);

        [DllImport(importLib, EntryPoint = "DalmevelLocalMicrophoneSetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelLocalMicrophoneSetUserDataNative(IntPtr obj, IntPtr userData);

        public IntPtr GetObjectPtr()
        {
            return objPtr;
        }

        /// <summary>
        /// Builds a native copy of the object that other points to; this instance owns only the
        /// copy.
        /// </summary>
        public LocalMicrophone(IntPtr other)
        {
            objPtr = DalmevelLocalMicrophoneConstructCopyNative(other);
            // A weak GCHandle lets native code map back to this wrapper without keeping it alive.
            userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            DalmevelLocalMicrophoneSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
        }

        ~LocalMicrophone()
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
                    DalmevelLocalMicrophoneSetUserDataNative(objPtr, IntPtr.Zero);
                    userDataHandle.Free();
                    DalmevelLocalMicrophoneDestructNative(objPtr);
                }
                disposed = true;
            }
        }
    }
}
