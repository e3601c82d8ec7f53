/*
 * Allocates and frees native speaker stream-statistics objects. Create wraps a default-constructed
 * native pointer in a LocalSpeakerStreamStats, and Destroy sends the pointer returned by that
 * wrapper's GetObjectPtr to the native destructor.
 */
namespace EvdaFen {
  using System;
  using System.Runtime.InteropServices;

  public class LocalSpeakerStreamStatsFactory {
    private const string importLib = "libEvdaFen";

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr DalmevelLocalSpeakerStreamStatsConstructDefaultNative();

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void DalmevelLocalSpeakerStreamStatsDestructNative(IntPtr obj);

    public static LocalSpeakerStreamStats Create() {
      return new LocalSpeakerStreamStats(DalmevelLocalSpeakerStreamStatsConstructDefaultNative());
    }

    /// <summary>
    /// obj must be non-null, because GetObjectPtr is called on it before the native destruct call.
    /// </summary>
    public static void Destroy(LocalSpeakerStreamStats obj) {
      DalmevelLocalSpeakerStreamStatsDestructNative(obj.GetObjectPtr());
    }
  }
}
