/*
 * Exposes a native library's default constructor and destructor for meeting attendees: Create
 * wraps the constructor's returned pointer in a MeetingAttendee, and Destroy hands that wrapper's
 * pointer back to the native destructor.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// @addtogroup MeetingAttendees
    /// @{
    public class MeetingAttendeeFactory
    {
        private const string importLib = "libEvdaFen";

        /// <summary>
        /// Cdecl matches a plain C export, where the caller clears the stack after the call.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr DalmevelMeetingAttendeeConstructDefaultNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelMeetingAttendeeDestructNative(System.IntPtr obj);

        /// @brief Constructs a DalmevelMeetingAttendee object with default settings.
        public static MeetingAttendee Create()
        {
            return new MeetingAttendee(DalmevelMeetingAttendeeConstructDefaultNative());
        }


        /// @brief Destroys the DalmevelMeetingAttendee object.
        public static void Destroy(MeetingAttendee obj)
        {
            // Passes back the pointer that Create received from the native constructor.
            DalmevelMeetingAttendeeDestructNative(obj.GetObjectPtr());
        }
    };
    /// @}
}
