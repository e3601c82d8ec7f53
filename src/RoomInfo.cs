using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native room info record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class RoomInfo
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public RoomInfo(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
