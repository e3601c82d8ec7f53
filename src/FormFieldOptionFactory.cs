/*
 * Follows the same pattern for form field options: Create wraps the native default constructor's
 * pointer in a FormFieldOption, and Destroy passes that pointer to the native destructor.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    public class FormFieldOptionFactory
    {
        private const string importLib = "libEvdaFen";

        [DllImport(importLib, EntryPoint = "DalmevelFormFieldOptionConstructDefaultNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelFormFieldOptionConstructDefaultNative();

        [DllImport(importLib, EntryPoint = "DalmevelFormFieldOptionDestructNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelFormFieldOptionDestructNative(IntPtr obj);
  
        public static FormFieldOption Create()
        {
            return new FormFieldOption(DalmevelFormFieldOptionConstructDefaultNative());
        }

        /// <summary>
        /// Only the native object is passed on here, and the managed wrapper is left unchanged; a
        /// null argument throws NullReferenceException first.
        /// </summary>
        public static void Destroy(FormFieldOption obj)
        {
            DalmevelFormFieldOptionDestructNative(obj.GetObjectPtr());
        }
    }
}
