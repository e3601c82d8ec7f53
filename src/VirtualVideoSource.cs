using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native virtual video source handle, which GetObjectPtr returns unchanged.
    /// </summary>
    public class VirtualVideoSource
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;
    }
}
