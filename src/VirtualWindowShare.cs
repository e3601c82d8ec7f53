using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native virtual window share handle, which GetObjectPtr returns unchanged.
    /// </summary>
    public class VirtualWindowShare
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;
    }
}
