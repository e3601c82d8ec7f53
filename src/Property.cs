/*
 * Mirrors a native property object, held by pointer, as two managed strings. The constructor reads
 * the name and value once through the UTF-8 marshaler. Callers then edit the public fields, and
 * GetObjectPtr pushes both fields back before returning the pointer. Native state changes only
 * when GetObjectPtr runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace EvdaFen
{
  public class Property
  {
    private const string importLib = "libEvdaFen";

    private IntPtr objPtr;

    public string name;

    public string value;

    [DllImport(importLib, EntryPoint = "DalmevelPropertyGetnameNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr DalmevelPropertyGetnameNative(IntPtr obj);

    [DllImport(importLib, EntryPoint = "DalmevelPropertySetnameNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelPropertySetnameNative(IntPtr obj, IntPtr name);

    [DllImport(importLib, EntryPoint = "DalmevelPropertyGetvalueNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr DalmevelPropertyGetvalueNative(IntPtr obj);

    [DllImport(importLib, EntryPoint = "DalmevelPropertySetvalueNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelPropertySetvalueNative(IntPtr obj, IntPtr value);

    public IntPtr GetObjectPtr()
    {
      // Null fields are sent as empty strings, so the marshaler always receives a non-null string.
      IntPtr nativeName = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(name ?? string.Empty);
      IntPtr nativeValue = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(value ?? string.Empty);
      DalmevelPropertySetnameNative(objPtr, nativeName);
      DalmevelPropertySetvalueNative(objPtr, nativeValue);
      // Both temporary buffers are released with Marshal.FreeHGlobal only after both setters have
      // returned. The pointer returned is the one stored at construction.
      Marshal.FreeHGlobal(nativeValue);
      Marshal.FreeHGlobal(nativeName);
      return objPtr;
    }

    public Property(IntPtr obj)
    {
      objPtr = obj;
      name = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelPropertyGetnameNative(objPtr));
      value = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelPropertyGetvalueNative(objPtr));
    }
  }
}
