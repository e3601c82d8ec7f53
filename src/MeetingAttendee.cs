using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native meeting attendee record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class MeetingAttendee
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public MeetingAttendee(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
