using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native contact record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class Contact
    {
        /// <summary>
        /// Crosses to native code as a 32-bit integer.
        /// </summary>
        public enum ContactPresenceState
        {
        }

        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public Contact(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
