using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    public class RemoteVideoSourceStatsFactory
    {
        private const string importLib = "libEvdaFen";
    
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr DalmevelRemoteVideoSourceStatsConstructDefaultNative();
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelRemoteVideoSourceStatsDestructNative(IntPtr obj);

        /// <summary>
        /// Create pairs a default-constructed native object with a RemoteVideoSourceStats wrapper,
        /// so each wrapper made here owns native memory that stays allocated until Destroy is
        /// called with it.
        /// </summary>
        public static RemoteVideoSourceStats Create()
        {
            return new RemoteVideoSourceStats(RemoteVideoSourceStatsFactory.DalmevelRemoteVideoSourceStatsConstructDefaultNative());
        }

        /// <summary>
        /// Destroy hands the pointer from GetObjectPtr to the native destructor, so call it once
        /// per wrapper from Create.
        /// </summary>
        public static void Destroy(RemoteVideoSourceStats obj)
        {
            RemoteVideoSourceStatsFactory.DalmevelRemoteVideoSourceStatsDestructNative(obj.GetObjectPtr());
        }
    }
}
