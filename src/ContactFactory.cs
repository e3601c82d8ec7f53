/*
 * Creates and destroys Contact objects whose state lives in the native libEvdaFen library. Create
 * wraps the pointer returned by the native default constructor, and Destroy hands that wrapped
 * pointer back to the native destructor.
 */
namespace EvdaFen {
    using System;
    using System.Runtime.InteropServices;

    public class ContactFactory {
        private const string importLib = "libEvdaFen";
    /// <summary>
    /// The Cdecl calling convention and entry point names must match the native exports.
    /// </summary>
    [DllImport(importLib, EntryPoint = "DalmevelContactConstructDefaultNative", CallingConvention = CallingConvention.Cdecl)] public static extern System.IntPtr DalmevelContactConstructDefaultNative();
    [DllImport(importLib, EntryPoint = "DalmevelContactDestructNative", CallingConvention = CallingConvention.Cdecl)] public static extern void DalmevelContactDestructNative(System.IntPtr obj);
        public static Contact Create() {
             return new Contact(DalmevelContactConstructDefaultNative());
        }

        public static void Destroy(Contact obj) {
            DalmevelContactDestructNative(obj.GetObjectPtr());
        }
    }
}
