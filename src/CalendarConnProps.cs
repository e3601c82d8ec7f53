using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native calendar conn props record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class CalendarConnProps
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public CalendarConnProps(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
