/*
 * Creates and destroys native renderer stream-statistics objects. Create asks libEvdaFen for a
 * default-constructed object and wraps the returned pointer in a LocalRendererStreamStats. Destroy
 * passes the pointer obtained from the wrapper's GetObjectPtr to the native destruct entry point.
 */
namespace EvdaFen {
  using System;
  using System.Runtime.InteropServices;

  public class LocalRendererStreamStatsFactory {
    private const string importLib = "libEvdaFen";

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr DalmevelLocalRendererStreamStatsConstructDefaultNative();

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void DalmevelLocalRendererStreamStatsDestructNative(IntPtr obj);

    public static LocalRendererStreamStats Create() {
      return new LocalRendererStreamStats(DalmevelLocalRendererStreamStatsConstructDefaultNative());
    }

    /// <summary>
    /// The pointer comes from GetObjectPtr rather than a stored field, and a null obj throws before
    /// the native call.
    /// </summary>
    public static void Destroy(LocalRendererStreamStats obj) {
      DalmevelLocalRendererStreamStatsDestructNative(obj.GetObjectPtr());
    }
  }
}
