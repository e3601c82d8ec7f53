/*
 * Exposes a native rate-shaper statistics record to managed code as five uint counters.
 * RateShaperStatsFactory.Create builds a default native object and wraps it, and the wrapper's
 * constructor copies every counter into public fields. Managed edits stay local until GetObjectPtr
 * writes all five counters back and returns the pointer. Destroy goes through GetObjectPtr too, so
 * the current field values are pushed just before the native object is destructed.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace EvdaFen
{
  /// <summary>
  /// Pairs native construction with destruction. The wrapper has no finalizer or Dispose, so the
  /// native object is released only by an explicit call to Destroy.
  /// </summary>
  public class RateShaperStatsFactory
  {
    private const string importLib = "libEvdaFen";

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsConstructDefaultNative", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr DalmevelRateShaperStatsConstructDefaultNative();

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsDestructNative", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DalmevelRateShaperStatsDestructNative(IntPtr obj);

    public static RateShaperStats Create()
    {
      return new RateShaperStats(DalmevelRateShaperStatsConstructDefaultNative());
    }

    /// <summary>
    /// Takes the pointer through GetObjectPtr rather than reading it directly, so all five counters
    /// are written to the native object immediately before it is destructed. Afterwards, obj still
    /// holds the same pointer.
    /// </summary>
    public static void Destroy(RateShaperStats obj)
    {
      DalmevelRateShaperStatsDestructNative(obj.GetObjectPtr());
    }
  }

  public class RateShaperStats
  {
    private const string importLib = "libEvdaFen";

    /// <summary>
    /// Set once in the constructor and never reassigned. Every getter and setter call below targets
    /// this handle.
    /// </summary>
    private IntPtr objPtr;

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsGetdelayNormalNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint DalmevelRateShaperStatsGetdelayNormalNative(IntPtr obj);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsSetdelayNormalNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelRateShaperStatsSetdelayNormalNative(IntPtr obj, uint delayNormal);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsGetdelayRetransmitNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint DalmevelRateShaperStatsGetdelayRetransmitNative(IntPtr obj);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsSetdelayRetransmitNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelRateShaperStatsSetdelayRetransmitNative(IntPtr obj, uint delayRetransmit);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsGetdropNormalNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint DalmevelRateShaperStatsGetdropNormalNative(IntPtr obj);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsSetdropNormalNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelRateShaperStatsSetdropNormalNative(IntPtr obj, uint dropNormal);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsGetpacketsNormalNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint DalmevelRateShaperStatsGetpacketsNormalNative(IntPtr obj);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsSetpacketsNormalNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelRateShaperStatsSetpacketsNormalNative(IntPtr obj, uint packetsNormal);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsGetpacketsRetransmitNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint DalmevelRateShaperStatsGetpacketsRetransmitNative(IntPtr obj);

    [DllImport(importLib, EntryPoint = "DalmevelRateShaperStatsSetpacketsRetransmitNative", CallingConvention = CallingConvention.Cdecl)]
    private static extern void DalmevelRateShaperStatsSetpacketsRetransmitNative(IntPtr obj, uint packetsRetransmit);

    /// <summary>
    /// The counters are a snapshot taken at construction. Changes made on the native side
    /// afterwards are not reflected in these fields.
    /// </summary>
    public uint delayNormal;

    public uint delayRetransmit;

    public uint dropNormal;

    public uint packetsNormal;

    public uint packetsRetransmit;

    /// <summary>
    /// Writes all five fields back in declaration order on every call, even when nothing changed.
    /// For example, setting dropNormal to 3 and then calling this sends 3 along with the other four
    /// unchanged values.
    /// </summary>
    public IntPtr GetObjectPtr()
    {
      DalmevelRateShaperStatsSetdelayNormalNative(objPtr, delayNormal);
      DalmevelRateShaperStatsSetdelayRetransmitNative(objPtr, delayRetransmit);
      DalmevelRateShaperStatsSetdropNormalNative(objPtr, dropNormal);
      DalmevelRateShaperStatsSetpacketsNormalNative(objPtr, packetsNormal);
      DalmevelRateShaperStatsSetpacketsRetransmitNative(objPtr, packetsRetransmit);
      return objPtr;
    }

    /// <summary>
    /// Calls five native getters on obj straight away, so it needs a live native object. Create
    /// supplies one from the native default constructor.
    /// </summary>
    public RateShaperStats(IntPtr obj)
    {
      objPtr = obj;
      delayNormal = DalmevelRateShaperStatsGetdelayNormalNative(objPtr);
      delayRetransmit = DalmevelRateShaperStatsGetdelayRetransmitNative(objPtr);
      dropNormal = DalmevelRateShaperStatsGetdropNormalNative(objPtr);
      packetsNormal = DalmevelRateShaperStatsGetpacketsNormalNative(objPtr);
      packetsRetransmit = DalmevelRateShaperStatsGetpacketsRetransmitNative(objPtr);
    }
  }
}
