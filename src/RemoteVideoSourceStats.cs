using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native remote video source stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class RemoteVideoSourceStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public RemoteVideoSourceStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
