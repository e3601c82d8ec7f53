using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native local speaker stream stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class LocalSpeakerStreamStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public LocalSpeakerStreamStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
