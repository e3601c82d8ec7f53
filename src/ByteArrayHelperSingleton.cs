/*
 * Pins managed byte arrays so native code can use a fixed address, then later unpins them and
 * hands the array back. Each pointer from ByteArrayToRawPointer should be passed once to
 * RawPointerToByteArray, which frees the pin and removes both map entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EvdaFen
{
   public class ByteArrayHelperSingleton
    {
        /// <summary>
        /// Both maps are keyed by the pinned address and change together.
        /// </summary>
        static private Dictionary<IntPtr, GCHandle> GCHandleMap = new Dictionary<IntPtr, GCHandle>();
        static private Dictionary<IntPtr, byte[]> ByteArrayMap = new Dictionary<IntPtr, byte[]>();

        static public IntPtr ByteArrayToRawPointer(byte[] byteArray)
        {
            GCHandle pinnedByteArray = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
            IntPtr pointer = pinnedByteArray.AddrOfPinnedObject();

            GCHandleMap[pointer] = pinnedByteArray;
            ByteArrayMap[pointer] = byteArray;

            return pointer;
        }

        static public byte[] RawPointerToByteArray(IntPtr pointer)
        {
            byte[] byteArray = null;

            // An unknown or already released pointer throws KeyNotFoundException before anything
            // is freed.
            GCHandle pinnedByteArray = GCHandleMap[pointer];
            pinnedByteArray.Free();
            GCHandleMap.Remove(pointer);
            byteArray = ByteArrayMap[pointer];
            ByteArrayMap.Remove(pointer);

            return byteArray;
        }
    }
}
