using System;

namespace EvdaFen
{
    /// @addtogroup FeedbackGroup
    public class MeetingFeedback
    {
        /// <summary>
        /// Raw native handle, returned as-is by GetObjectPtr for native calls.
        /// </summary>
        private IntPtr objPtr;

        /// @brief Get the native MeetingFeedback object pointer.
        public IntPtr GetObjectPtr() { return (this.objPtr); }
    };
}
