using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native local speaker handle that this instance owns and destroys in Dispose, after
    /// LocalCamera's convention.
    /// </summary>
    public class LocalSpeaker : IDisposable
    {
        const string importLib = "libEvdaFen";
        bool disposed = false;
        IntPtr objPtr;
        GCHandle userDataHandle;

        [DllImport(importLib, EntryPoint = "DalmevelLocalSpeakerConstructCopyNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalSpeakerConstructCopyNative(IntPtr other);

        [DllImport(importLib, EntryPoint = "DalmevelLocalSpeakerDestructNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalSpeakerDestructNative(IntPtr obj);

        /// <summary>
        /// Reads back the user data slot, which the constructor sets to a weak GCHandle for this
        /// wrapper and Dispose resets to zero.
        /// </summary>
        [DllImport(importLib, EntryPoint = "DalmevelLocalSpeakerGetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelLocalSpeakerGetUserDataNative(IntPtr obj);

        [DllImport(importLib, EntryPoint = "DalmevelLocalSpeakerSetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelLocalSpeakerSetUserDataNative(IntPtr obj, IntPtr userData);

        public IntPtr GetObjectPtr()
        {
            return objPtr;
        }

        /// <summary>
        /// Builds a native copy of the object that other points to; this instance owns only the
        /// copy.
        /// </summary>
        public LocalSpeaker(IntPtr other)
        {
            objPtr = DalmevelLocalSpeakerConstructCopyNative(other);
            // A weak GCHandle lets native code map back to this wrapper without keeping it alive.
            userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            DalmevelLocalSpeakerSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
        }

        ~LocalSpeaker()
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
                    DalmevelLocalSpeakerSetUserDataNative(objPtr, IntPtr.Zero);
                    userDataHandle.Free();
                    DalmevelLocalSpeakerDestructNative(objPtr);
                }
                disposed = true;
            }
        }
    }
}
