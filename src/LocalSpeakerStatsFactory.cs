/*
 * Pairs the native default constructor and destructor for speaker statistics. Create wraps the new
 * native pointer in a LocalSpeakerStats, and Destroy hands the wrapper's GetObjectPtr result to
 * the native destruct call.
 */
namespace EvdaFen {
  using System;
  using System.Runtime.InteropServices;

  public class LocalSpeakerStatsFactory {
    private const string importLib = "libEvdaFen";

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr DalmevelLocalSpeakerStatsConstructDefaultNative();

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void DalmevelLocalSpeakerStatsDestructNative(IntPtr obj);

    public static LocalSpeakerStats Create() {
      return new LocalSpeakerStats(DalmevelLocalSpeakerStatsConstructDefaultNative());
    }

    /// <summary>
    /// A null obj throws NullReferenceException before the destruct import is reached.
    /// </summary>
    public static void Destroy(LocalSpeakerStats obj) {
      DalmevelLocalSpeakerStatsDestructNative(obj.GetObjectPtr());
    }
  }
}
