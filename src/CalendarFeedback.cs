/*
 * Wraps a native object pointer, handing it out through GetObjectPtr.
 */
using System;

namespace EvdaFen
{
    public class CalendarFeedback
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;
    }
}
