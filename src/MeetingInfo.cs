using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native meeting info record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class MeetingInfo
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public MeetingInfo(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
