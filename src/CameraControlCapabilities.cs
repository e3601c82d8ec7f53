using System;

namespace EvdaFen
{
    /// <summary>
    /// Wraps one native camera control capabilities record. The pointer is borrowed, not owned, and GetObjectPtr
    /// returns it unchanged.
    /// </summary>
    public class CameraControlCapabilities
    {
        /// <summary>
        /// Crosses to native code as a 32-bit integer.
        /// </summary>
        public enum CameraControlDirection
        {
        }

        private IntPtr objPtr;

        public IntPtr GetObjectPtr() => objPtr;

        public CameraControlCapabilities(IntPtr obj)
        {
            objPtr = obj;
        }
    }
}
