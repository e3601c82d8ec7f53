using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native chat message record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class ChatMessage
    {
        /// <summary>
        /// Crosses to native code as a 32-bit integer; a chat UI shows typing only on Start.
        /// </summary>
        public enum ChatMessageTypingIndication
        {
            ChatmessagetypingindicationStart,
            ChatmessagetypingindicationStop,
        }

        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public ChatMessage(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
