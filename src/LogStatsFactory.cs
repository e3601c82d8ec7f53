/*
 * Builds native log-stats objects through a C library, wrapping each returned pointer in a
 * LogStats instance, and hands that pointer back to the native destructor to release it.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{

  public class LogStatsFactory
  {
    const string importLib = "libEvdaFen";

    #region Methods

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public extern static IntPtr DalmevelLogStatsConstructDefaultNative();

    [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
    public extern static void DalmevelLogStatsDestructNative(IntPtr obj);

    public static LogStats Create()
    {
      return new LogStats(DalmevelLogStatsConstructDefaultNative());
    }

    /// <summary>
    /// Only the native object is released here; the LogStats wrapper keeps its pointer, so later
    /// calls through it would reach released memory.
    /// </summary>
    public static void Destroy(LogStats obj)
    {
      DalmevelLogStatsDestructNative(obj.GetObjectPtr());
    }

    #endregion
  }

}
