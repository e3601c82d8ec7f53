/*
 * Pairs native construction and destruction for EndpointStats through the libEvdaFen library:
 * Create wraps the pointer returned by the native default constructor, and Destroy hands that
 * object's pointer back to the native destructor.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
	public class EndpointStatsFactory
	{
		/** @cond ignore */
		const string importLib = "libEvdaFen";
		/** @endcond */
		/** @cond SWIG */
		[DllImport(importLib, CallingConvention = CallingConvention.Cdecl, EntryPoint = "DalmevelEndpointStatsConstructDefaultNative")]
		public static extern System.IntPtr DalmevelEndpointStatsConstructDefaultNative();
		[DllImport(importLib, CallingConvention = CallingConvention.Cdecl, EntryPoint = "DalmevelEndpointStatsDestructNative")]
		public static extern void DalmevelEndpointStatsDestructNative(System.IntPtr obj);
		/** @endcond */

		public static EndpointStats Create()
		{
			return new EndpointStats(DalmevelEndpointStatsConstructDefaultNative());
		}

		public static void Destroy(EndpointStats obj)
		{
			// A null obj throws NullReferenceException here, before the native destructor is
			// called.
			DalmevelEndpointStatsDestructNative(obj.GetObjectPtr());
		}
	}
}
