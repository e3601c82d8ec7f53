/*
 * Creates native calendar connection property objects through an exported default constructor in
 * libEvdaFen and frees them through its destructor, both called with the Cdecl convention and
 * passing raw pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    public class CalendarConnPropsFactory
    {
        private const string importLib = "libEvdaFen";

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl, EntryPoint = "DalmevelCalendarConnPropsConstructDefaultNative")]
        public static extern IntPtr DalmevelCalendarConnPropsConstructDefaultNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl, EntryPoint = "DalmevelCalendarConnPropsDestructNative")]
        public static extern void DalmevelCalendarConnPropsDestructNative(IntPtr obj);

        /// <summary>
        /// Wraps the native pointer in a CalendarConnProps, which the caller must later pass to
        /// Destroy.
        /// </summary>
        public static CalendarConnProps Create()
        {
            return new CalendarConnProps(DalmevelCalendarConnPropsConstructDefaultNative());
        }

        /// <summary>
        /// Reads the wrapped pointer and hands it to the native destructor; a null obj throws.
        /// </summary>
        public static void Destroy(CalendarConnProps obj)
        {
            DalmevelCalendarConnPropsDestructNative(obj.GetObjectPtr());
        }
    }
}
