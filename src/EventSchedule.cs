using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native event schedule record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class EventSchedule
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public EventSchedule(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
