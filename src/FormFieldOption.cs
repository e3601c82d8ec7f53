using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native form field option record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class FormFieldOption
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public FormFieldOption(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
