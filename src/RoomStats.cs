using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native room stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class RoomStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public RoomStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
