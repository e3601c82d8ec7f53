/*
 * Creates and destroys native latency test data stats objects: Create wraps a freshly
 * default-constructed native pointer in a LatencyTestDataStats, and Destroy passes the wrapper's
 * pointer back to the native destructor.
 */
namespace EvdaFen
{
    using System.Runtime.InteropServices;

    public class LatencyTestDataStatsFactory
    {
        /// <summary>
        /// Every import in this class resolves against this one native library name.
        /// </summary>
        const string importLib = "libEvdaFen";

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr DalmevelLatencyTestDataStatsConstructDefaultNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelLatencyTestDataStatsDestructNative(System.IntPtr obj);

        public static LatencyTestDataStats Create()
        {
            return new LatencyTestDataStats(DalmevelLatencyTestDataStatsConstructDefaultNative());
        }

        public static void Destroy(LatencyTestDataStats obj)
        {
            DalmevelLatencyTestDataStatsDestructNative(obj.GetObjectPtr());
        }
    }
}
