using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native remote renderer handle, which GetObjectPtr returns unchanged.
    /// </summary>
    public class RemoteRenderer
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;
    }
}
