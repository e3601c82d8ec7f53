/*
 * Mirrors a native latency test stats object as a managed list of LatencyTestDataStats wrappers.
 * The constructor reads the native child pointers into the list once, and each GetObjectPtr call
 * writes the whole list back into the native object. Edits to the list therefore reach native code
 * only through GetObjectPtr. Both directions move the pointers through a flat unmanaged array of
 * IntPtr.
 */
namespace EvdaFen
{
    using System.Runtime.InteropServices;
    using System.Collections.Generic;

    public class LatencyTestStats
    {
        private const string importLib = "libEvdaFen";
        private System.IntPtr objPtr;

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr DalmevelLatencyTestStatsGetlatencyTestDataStatsNative(System.IntPtr obj);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelLatencyTestStatsSetlatencyTestDataStatsNative(System.IntPtr obj, System.IntPtr latencyTestDataStats, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr DalmevelLatencyTestStatsGetlatencyTestDataStatsArrayNative(System.IntPtr obj, ref int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelLatencyTestStatsFreelatencyTestDataStatsArrayNative(System.IntPtr obj, int size);

        /// <summary>
        /// Must not be null when GetObjectPtr runs, because its Count sizes the buffer.
        /// </summary>
        public List<LatencyTestDataStats> latencyTestDataStats;

        public System.IntPtr GetObjectPtr()
        {
            // The buffer holds one pointer slot per element, so three elements in a 64-bit process
            // give a 24-byte buffer with slots at offsets 0, 8 and 16.
            System.IntPtr latencyTestDataStatsArr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(System.IntPtr)) * latencyTestDataStats.Count);

            int count = 0;
            foreach (LatencyTestDataStats dataStats in latencyTestDataStats)
            {
                Marshal.WriteIntPtr(latencyTestDataStatsArr + count * Marshal.SizeOf(typeof(System.IntPtr)), dataStats.GetObjectPtr());
                count++;
            }

            DalmevelLatencyTestStatsSetlatencyTestDataStatsNative(objPtr, latencyTestDataStatsArr, count);
            Marshal.FreeHGlobal(latencyTestDataStatsArr);
            return objPtr;
        }

        public LatencyTestStats(System.IntPtr obj)
        {
            this.objPtr = obj;

            List<LatencyTestDataStats> tempList = new List<LatencyTestDataStats>();
            int size = 0;
            // The native call fills in size, which sets how many pointer slots are read below.
            System.IntPtr arr = DalmevelLatencyTestStatsGetlatencyTestDataStatsArrayNative(DalmevelLatencyTestStatsGetlatencyTestDataStatsNative(objPtr), ref size);
            for (var i = 0; i < size; i++)
            {
                tempList.Add(new LatencyTestDataStats(Marshal.ReadIntPtr(arr + i * Marshal.SizeOf(arr))));
            }
            this.latencyTestDataStats = tempList;
            // The array is released only after every pointer in it has been wrapped.
            DalmevelLatencyTestStatsFreelatencyTestDataStatsArrayNative(arr, size);
        }
    }
}
