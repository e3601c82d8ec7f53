using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native contact info record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class ContactInfo
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public ContactInfo(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
