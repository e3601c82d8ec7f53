using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EvdaFen
{
    /// <summary>
    /// Converts strings to and from the NUL-terminated UTF-8 buffers that libEvdaFen takes and
    /// returns. One shared instance serves every caller.
    /// </summary>
    public class MarshalPtrToUtf8
    {
        static private MarshalPtrToUtf8 instance = new MarshalPtrToUtf8();

        static public MarshalPtrToUtf8 GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Returns a UTF-8 copy of the string in Marshal.AllocHGlobal memory, which the caller frees
        /// with Marshal.FreeHGlobal. A null string gives IntPtr.Zero.
        /// </summary>
        public IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
                return IntPtr.Zero;
            byte[] bytes = Encoding.UTF8.GetBytes((string)managedObj);
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length + 1);
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            // The terminating NUL follows the copied bytes.
            Marshal.WriteByte(buffer, bytes.Length, 0);
            return buffer;
        }

        /// <summary>
        /// Decodes a native UTF-8 string without freeing it; IntPtr.Zero gives null.
        /// </summary>
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return null;
            return Marshal.PtrToStringUTF8(pNativeData);
        }
    }
}
