using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native log stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class LogStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public LogStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
