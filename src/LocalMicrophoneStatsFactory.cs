/*
 * Builds and frees native microphone-stats objects through a C library, wrapping the returned
 * pointer in a LocalMicrophoneStats and later handing that pointer back for destruction.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    public class LocalMicrophoneStatsFactory
    {
        /// <summary>
        /// Both imports resolve against this one native library, with Cdecl calling convention.
        /// </summary>
        const string importLib = "libEvdaFen";

        [DllImport(importLib, EntryPoint = "DalmevelLocalMicrophoneStatsConstructDefaultNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelLocalMicrophoneStatsConstructDefaultNative();

        [DllImport(importLib, EntryPoint = "DalmevelLocalMicrophoneStatsDestructNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelLocalMicrophoneStatsDestructNative(IntPtr obj);

        public static LocalMicrophoneStats Create()
        {
            return new LocalMicrophoneStats(DalmevelLocalMicrophoneStatsConstructDefaultNative());
        }

        public static void Destroy(LocalMicrophoneStats obj)
        {
            // A null obj throws NullReferenceException here, before the native destructor runs.
            DalmevelLocalMicrophoneStatsDestructNative(obj.GetObjectPtr());
        }
    }
}
