/*
 * Mirrors a native renderer-statistics object from libEvdaFen in public managed fields. The
 * constructor takes an existing native pointer and copies each value out through the Cdecl getter
 * imports, decoding the id and name strings from UTF-8 with MarshalPtrToUtf8. GetObjectPtr runs
 * the reverse path: it pushes every field back through the matching setter, then returns the same
 * pointer. Edits to the fields therefore reach the native object only when GetObjectPtr is called.
 * The native pointer is the only state the two directions share, and this class neither allocates
 * nor releases it.
 */
namespace EvdaFen {
  using System;
  using System.Runtime.InteropServices;

  public class LocalRendererStats {
    /// <summary>
    /// Library name that every DllImport entry point in this class is resolved against when first
    /// called.
    /// </summary>
    private const string importLib = "libEvdaFen";

    /// <summary>
    /// Native object pointer set once in the constructor and never reassigned; every getter and
    /// setter call passes it as the first argument.
    /// </summary>
    private IntPtr objPtr;

    /// <summary>
    /// The public fields are snapshots taken in the constructor, so writing one changes nothing
    /// natively until GetObjectPtr copies it back.
    /// </summary>
    public MediaFormat format;

    public UInt64 frameIntervalMeasured;

    public UInt64 frameIntervalSet;

    public UInt64 height;

    public string id;

    public string name;

    public UInt32 totalFrames;

    public UInt32 totalPixels;

    public UInt64 width;

    /// <summary>
    /// The format crosses the boundary as a 4-byte integer and is converted to MediaFormat on
    /// return.
    /// </summary>
    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern MediaFormat DalmevelLocalRendererStatsGetformatNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    private static extern void DalmevelLocalRendererStatsSetformatNative(IntPtr obj, MediaFormat format);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt64 DalmevelLocalRendererStatsGetframeIntervalMeasuredNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelLocalRendererStatsSetframeIntervalMeasuredNative(IntPtr obj, UInt64 frameIntervalMeasured);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt64 DalmevelLocalRendererStatsGetframeIntervalSetNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelLocalRendererStatsSetframeIntervalSetNative(IntPtr obj, UInt64 frameIntervalSet);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt64 DalmevelLocalRendererStatsGetheightNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelLocalRendererStatsSetheightNative(IntPtr obj, UInt64 height);

    /// <summary>
    /// The string getters return a raw pointer to UTF-8 text rather than a string, so the
    /// constructor decodes it itself.
    /// </summary>
    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr DalmevelLocalRendererStatsGetidNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelLocalRendererStatsSetidNative(IntPtr obj, IntPtr id);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr DalmevelLocalRendererStatsGetnameNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelLocalRendererStatsSetnameNative(IntPtr obj, IntPtr name);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt32 DalmevelLocalRendererStatsGettotalFramesNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelLocalRendererStatsSettotalFramesNative(IntPtr obj, UInt32 totalFrames);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt32 DalmevelLocalRendererStatsGettotalPixelsNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelLocalRendererStatsSettotalPixelsNative(IntPtr obj, UInt32 totalPixels);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt64 DalmevelLocalRendererStatsGetwidthNative(IntPtr obj);

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelLocalRendererStatsSetwidthNative(IntPtr obj, UInt64 width);

    /// <summary>
    /// Writes all managed field values into the native object and returns its pointer. A null id or
    /// name is sent as an empty string; for example, name == null reaches the native setter as a
    /// pointer to empty UTF-8 text.
    /// </summary>
    public IntPtr GetObjectPtr() {
      // Both strings are converted into unmanaged buffers before any setter runs. The buffers are
      // released with Marshal.FreeHGlobal after the last setter, so the pointers handed to the id
      // and name setters are valid only during those calls.
      IntPtr pId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.id ?? String.Empty);
      IntPtr pName = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.name ?? String.Empty);
      DalmevelLocalRendererStatsSetformatNative(objPtr, this.format);
      DalmevelLocalRendererStatsSetframeIntervalMeasuredNative(objPtr, this.frameIntervalMeasured);
      DalmevelLocalRendererStatsSetframeIntervalSetNative(objPtr, this.frameIntervalSet);
      DalmevelLocalRendererStatsSetheightNative(objPtr, this.height);
      DalmevelLocalRendererStatsSetidNative(objPtr, pId);
      DalmevelLocalRendererStatsSetnameNative(objPtr, pName);
      DalmevelLocalRendererStatsSettotalFramesNative(objPtr, this.totalFrames);
      DalmevelLocalRendererStatsSettotalPixelsNative(objPtr, this.totalPixels);
      DalmevelLocalRendererStatsSetwidthNative(objPtr, this.width);
      // Frees memory used for marshaling.
      Marshal.FreeHGlobal(pName);
      Marshal.FreeHGlobal(pId);
      // This is the pointer the constructor received; the call only syncs values and does not
      // create a new native object.
      return objPtr;
    }

    /// <summary>
    /// Reads every native value once, in the same field order that GetObjectPtr writes them. obj is
    /// stored as given with no null check, and is then passed directly to each native getter.
    /// </summary>
    public LocalRendererStats(IntPtr obj) {
      objPtr = obj;
      this.format = DalmevelLocalRendererStatsGetformatNative(objPtr);
      this.frameIntervalMeasured = DalmevelLocalRendererStatsGetframeIntervalMeasuredNative(objPtr);
      this.frameIntervalSet = DalmevelLocalRendererStatsGetframeIntervalSetNative(objPtr);
      this.height = DalmevelLocalRendererStatsGetheightNative(objPtr);
      // Each returned native pointer is decoded by MarshalPtrToUtf8 into a managed string and cast
      // to string.
      this.id = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelLocalRendererStatsGetidNative(objPtr));
      this.name = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelLocalRendererStatsGetnameNative(objPtr));
      this.totalFrames = DalmevelLocalRendererStatsGettotalFramesNative(objPtr);
      this.totalPixels = DalmevelLocalRendererStatsGettotalPixelsNative(objPtr);
      this.width = DalmevelLocalRendererStatsGetwidthNative(objPtr);
    }
  }
}
