using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native local microphone stats record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class LocalMicrophoneStats
    {
        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public LocalMicrophoneStats(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
