using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native user stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class UserStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public UserStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
