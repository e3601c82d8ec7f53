using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native endpoint stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class EndpointStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public EndpointStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
