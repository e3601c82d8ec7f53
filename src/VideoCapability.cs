using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native video capability record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class VideoCapability
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public VideoCapability(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
