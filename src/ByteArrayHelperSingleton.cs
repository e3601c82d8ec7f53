using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EvdaFen
{
   public class ByteArrayHelperSingleton
    {
        static private Dictionary<IntPtr, GCHandle> GCHandleMap = new Dictionary<IntPtr, GCHandle>();
        static private Dictionary<IntPtr, byte[]> ByteArrayMap = new Dictionary<IntPtr, byte[]>();

        static public IntPtr ByteArrayToRawPointer(byte[] byteArray)
        {
            // Pinning stops the garbage collector from moving the buffer, so the address stays
            // valid for native code until RawPointerToByteArray frees the handle.
            GCHandle pinnedByteArray = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
            IntPtr pointer = pinnedByteArray.AddrOfPinnedObject();

            GCHandleMap[pointer] = pinnedByteArray;
            ByteArrayMap[pointer] = byteArray;

            return pointer;
        }

        static public byte[] RawPointerToByteArray(IntPtr pointer)
        {
            byte[] pinnedByteArray = null;

            // An address not returned by ByteArrayToRawPointer, or already released, throws
            // KeyNotFoundException.
            GCHandle pinnedArray = GCHandleMap[pointer];
            pinnedArray.Free();
            GCHandleMap.Remove(pointer);
            pinnedByteArray = ByteArrayMap[pointer];
            ByteArrayMap.Remove(pointer);

            return pinnedByteArray;
        }
    }
}
