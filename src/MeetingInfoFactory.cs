using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// @addtogroup MeetingInfos
    /// @{
    public class MeetingInfoFactory
    {
        private const string importLib = "libEvdaFen";


        /// <summary>
        /// libEvdaFen is resolved on the first call, so a missing library throws
        /// DllNotFoundException then, not at startup.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr DalmevelMeetingInfoConstructDefaultNative();


        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelMeetingInfoDestructNative(System.IntPtr obj);


        /// @brief Constructs a DalmevelMeetingInfo object with default settings.
        public static MeetingInfo Create()
        {
            return new MeetingInfo(DalmevelMeetingInfoConstructDefaultNative());
        }


        /// @brief Destroys the DalmevelMeetingInfo object.
        public static void Destroy(MeetingInfo obj)
        {
            // Frees only the native object; obj still holds the same pointer afterwards.
            DalmevelMeetingInfoDestructNative(obj.GetObjectPtr());
        }
    };
    /// @}
}
