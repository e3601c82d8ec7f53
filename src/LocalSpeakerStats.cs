using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native local speaker stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class LocalSpeakerStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public LocalSpeakerStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
