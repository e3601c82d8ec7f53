/*
 * Wraps a native video plane object from libEvdaFen in a managed class whose public fields mirror
 * the native buffer pointer and five unsigned 64-bit values. The factory builds a default native
 * object and wraps it, and the wrapper's constructor copies all six native fields into managed
 * fields once. Edits to the managed fields reach the native object only when GetObjectPtr runs,
 * because it writes all six back before returning the pointer.
 */
using System.Runtime.InteropServices;

namespace EvdaFen
{
  public class VideoPlaneFactory
  {
        private const string importLib = "libEvdaFen";

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr DalmevelVideoPlaneConstructDefaultNative();

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelVideoPlaneDestructNative(System.IntPtr obj);

    /// <summary>
    /// The returned wrapper starts with whatever values the native default constructor set, which
    /// the VideoPlane constructor reads back.
    /// </summary>
    public static VideoPlane Create()
        {
            return new VideoPlane(DalmevelVideoPlaneConstructDefaultNative());
        }

    /// <summary>
    /// GetObjectPtr supplies the pointer here, so the managed fields are written into the native
    /// object just before it is destructed.
    /// </summary>
    public static void Destroy(VideoPlane obj)
        {
            DalmevelVideoPlaneDestructNative(obj.GetObjectPtr());
        }
  }

  public class VideoPlane
  {
        private const string importLib = "libEvdaFen";

        /// <summary>
        /// The native handle is held for the wrapper's lifetime, and VideoPlane has no destructor
        /// call of its own; the destruct entry point is reached only through
        /// VideoPlaneFactory.Destroy.
        /// </summary>
        private System.IntPtr objPtr;

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr DalmevelVideoPlaneGetbufferNative(System.IntPtr obj);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelVideoPlaneSetbufferNative(System.IntPtr obj, System.IntPtr buffer);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong DalmevelVideoPlaneGetheightNative(System.IntPtr obj);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelVideoPlaneSetheightNative(System.IntPtr obj, ulong height);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong DalmevelVideoPlaneGetoffsetNative(System.IntPtr obj);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelVideoPlaneSetoffsetNative(System.IntPtr obj, ulong offset);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong DalmevelVideoPlaneGetpitchNative(System.IntPtr obj);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelVideoPlaneSetpitchNative(System.IntPtr obj, ulong pitch);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong DalmevelVideoPlaneGetsizeNative(System.IntPtr obj);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelVideoPlaneSetsizeNative(System.IntPtr obj, ulong size);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong DalmevelVideoPlaneGetwidthNative(System.IntPtr obj);

        [DllImport(importLib , CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelVideoPlaneSetwidthNative(System.IntPtr obj, ulong width);

    /// <summary>
    /// These are snapshots taken at construction, so they do not follow later changes made to the
    /// native object.
    /// </summary>
    public System.IntPtr buffer;
    public ulong height;
    public ulong offset;
    public ulong pitch;
    public ulong size;
    public ulong width;

    /// <summary>
    /// The setters run in order buffer, height, offset, pitch, size and width, and each one
    /// overwrites the native value even if the managed field is unchanged.
    /// </summary>
    public System.IntPtr GetObjectPtr()
        {
            DalmevelVideoPlaneSetbufferNative(objPtr, buffer);
            DalmevelVideoPlaneSetheightNative(objPtr, height);
            DalmevelVideoPlaneSetoffsetNative(objPtr, offset);
            DalmevelVideoPlaneSetpitchNative(objPtr, pitch);
            DalmevelVideoPlaneSetsizeNative(objPtr, size);
            DalmevelVideoPlaneSetwidthNative(objPtr, width);
            return this.objPtr;
        }

    /// <summary>
    /// The constructor reads all six getters right away, so the pointer must already refer to a
    /// live native object.
    /// </summary>
    public VideoPlane(System.IntPtr obj)
        {
            this.objPtr = obj;

            buffer = DalmevelVideoPlaneGetbufferNative(objPtr);
            height = DalmevelVideoPlaneGetheightNative(objPtr);
            offset = DalmevelVideoPlaneGetoffsetNative(objPtr);
            pitch = DalmevelVideoPlaneGetpitchNative(objPtr);
            size = DalmevelVideoPlaneGetsizeNative(objPtr);
            width = DalmevelVideoPlaneGetwidthNative(objPtr);
        }
  }
}
