/*
 * Pairs the native default constructor and destructor for form fields: Create wraps the pointer
 * the library returns in a FormField, and Destroy hands that object's pointer back to the library.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    public class FormFieldFactory
    {
        private const string importLib = "libEvdaFen";

        [DllImport(importLib, EntryPoint = "DalmevelFormFieldConstructDefaultNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelFormFieldConstructDefaultNative();

        [DllImport(importLib, EntryPoint = "DalmevelFormFieldDestructNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelFormFieldDestructNative(IntPtr obj);
  
		public static FormField Create()
        {
            return new FormField(DalmevelFormFieldConstructDefaultNative());
        }

        /// <summary>
        /// A null obj throws NullReferenceException from GetObjectPtr before any native call is
        /// made.
        /// </summary>
        public static void Destroy(FormField obj)
        {
            DalmevelFormFieldDestructNative(obj.GetObjectPtr());
        }
    }
}
