using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native latency test data stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class LatencyTestDataStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public LatencyTestDataStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
