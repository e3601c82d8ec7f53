using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native local renderer stream stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class LocalRendererStreamStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public LocalRendererStreamStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
