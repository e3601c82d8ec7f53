/*
 * Wraps a native window-share object from libEvdaFen. The constructor copies the native object
 * behind the given pointer and stores a weak GCHandle to this wrapper as that copy's user data, so
 * native code can map back to the managed object. Instance methods pass objPtr, plus a renderer's
 * pointer or zero for a null renderer, straight to the matching native export. Dispose or the
 * finalizer clears the user data, frees the handle and destroys the native copy, once.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen {
public class RemoteWindowShare : IDisposable {

    private bool disposed = false;
    const string importLib = "libEvdaFen";
    private IntPtr objPtr;
    /// <summary>
    /// Weak handle whose IntPtr form is stored natively as user data; it does not keep this wrapper
    /// alive.
    /// </summary>
    private GCHandle userDataHandle;

    public IntPtr GetObjectPtr() {
        return objPtr;
    }

    #region Native Functions

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt64 DalmevelRemoteWindowShareAddToLocalRendererNative(IntPtr w, IntPtr renderer);
    
    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr DalmevelRemoteWindowShareConstructCopyNative(IntPtr other);
    
    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelRemoteWindowShareDestructNative(IntPtr obj);
    
    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr DalmevelRemoteWindowShareGetIdNative(IntPtr w);
    
    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr DalmevelRemoteWindowShareGetNameNative(IntPtr w);
    
    /// <summary>
    /// I1 marshaling reads the native result as a one-byte bool rather than the default four-byte
    /// form.
    /// </summary>
    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool DalmevelRemoteWindowShareRemoveFromLocalRendererNative(IntPtr w, IntPtr renderer);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool DalmevelRemoteWindowShareSetPositionInLocalRendererNative(IntPtr w, IntPtr localRenderer, int x, int y, uint width, uint height, UInt64 frameInterval);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr DalmevelRemoteWindowShareGetUserDataNative(IntPtr obj);
    
    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void DalmevelRemoteWindowShareSetUserDataNative(IntPtr obj, IntPtr userData);
    #endregion
    public RemoteWindowShare(IntPtr other) {
        objPtr = DalmevelRemoteWindowShareConstructCopyNative(other);
        // A weak handle keeps the native user data from rooting this object, so the finalizer can
        // still run if Dispose is never called.
        userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
        DalmevelRemoteWindowShareSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
    }

    ~RemoteWindowShare() {
        Dispose(false);
    }

    public void Dispose() {
        Dispose(true);
        // After explicit disposal the finalizer is skipped, since the native copy is already
        // destroyed.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Both the Dispose and finalizer paths run the same native cleanup; the disposed flag turns
    /// later calls into no-ops.
    /// </summary>
    public void Dispose(bool disposing) {
        if (!this.disposed) {
            if (objPtr != IntPtr.Zero) {
                // User data is cleared before the handle is freed, so native code never holds a
                // pointer to a freed handle.
                DalmevelRemoteWindowShareSetUserDataNative(objPtr, IntPtr.Zero);
                userDataHandle.Free();
                DalmevelRemoteWindowShareDestructNative(objPtr);
            }
            this.disposed = true;
        }
    }

    public UInt64 AddToLocalRenderer( LocalRenderer renderer) {
        return DalmevelRemoteWindowShareAddToLocalRendererNative(objPtr, renderer == null ? IntPtr.Zero : renderer.GetObjectPtr());
    }

    public string GetId() {
        // The native call returns a pointer to UTF-8 text, which the shared MarshalPtrToUtf8
        // instance converts to a managed string.
        return (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRemoteWindowShareGetIdNative(objPtr));
    }

    public string GetName() {
        return (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRemoteWindowShareGetNameNative(objPtr));
    }

    public bool RemoveFromLocalRenderer( LocalRenderer renderer) {
        return DalmevelRemoteWindowShareRemoveFromLocalRendererNative(objPtr, renderer == null ? IntPtr.Zero : renderer.GetObjectPtr());
    }

    public bool SetPositionInLocalRenderer( LocalRenderer localRenderer,  int x,  int y,  uint width,  uint height,  UInt64 frameInterval) {
        // Position, size and frame interval are forwarded unchanged; a null renderer is sent as
        // IntPtr.Zero.
        return DalmevelRemoteWindowShareSetPositionInLocalRendererNative(objPtr, localRenderer == null ? IntPtr.Zero : localRenderer.GetObjectPtr(), x, y, width, height, frameInterval);
    }
}

}
