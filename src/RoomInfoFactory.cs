/*
 * Pairs a default-constructed native room-info object, wrapped in RoomInfo, with the native
 * destructor, so each object from Create is freed by passing it to Destroy.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen {
  public class RoomInfoFactory {
    const string importLib = "libEvdaFen";

    [DllImport(importLib, EntryPoint = "DalmevelRoomInfoConstructDefaultNative", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr DalmevelRoomInfoConstructDefaultNative();

    [DllImport(importLib, EntryPoint = "DalmevelRoomInfoDestructNative", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DalmevelRoomInfoDestructNative(IntPtr obj);

    public static RoomInfo Create() {
      return new RoomInfo(DalmevelRoomInfoConstructDefaultNative());
    }

    /// <summary>
    /// The RoomInfo keeps its now-freed pointer after this call, so it must not be used or
    /// destroyed again.
    /// </summary>
    public static void Destroy(RoomInfo obj) {
      DalmevelRoomInfoDestructNative(obj.GetObjectPtr());
    }
  }
}
