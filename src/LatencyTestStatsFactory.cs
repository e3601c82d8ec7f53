/*
 * Creates and destroys native latency test stats objects: Create wraps a default-constructed
 * native pointer, and the wrapper reads the native child list at once.
 */
namespace EvdaFen
{
    using System.Runtime.InteropServices;

    public class LatencyTestStatsFactory
    {
        const string importLib = "libEvdaFen";

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr DalmevelLatencyTestStatsConstructDefaultNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelLatencyTestStatsDestructNative(System.IntPtr obj);

        public static LatencyTestStats Create()
        {
            return new LatencyTestStats(DalmevelLatencyTestStatsConstructDefaultNative());
        }

        public static void Destroy(LatencyTestStats obj)
        {
            // GetObjectPtr first writes the managed list back into the native object, so that sync
            // runs just before the object is destructed.
            DalmevelLatencyTestStatsDestructNative(obj.GetObjectPtr());
        }
    }
}
