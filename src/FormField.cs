using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native form field record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class FormField
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public FormField(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
