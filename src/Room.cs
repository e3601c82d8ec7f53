/*
 * Room wraps one native room object held in objPtr, and each public method forwards to a matching
 * native call on that pointer. The constructor copies a native room and stores a weak GCHandle to
 * this wrapper in the object's native user data. GetUser and the GetSelected* methods use the same
 * kind of user-data lookup on other wrapper types to turn a native pointer back into an existing
 * managed object. Methods that take a listener interface first store it and fresh callback
 * delegates in fields, so the Room keeps those delegates referenced after the native call returns.
 * Managed strings are copied into UTF-8 unmanaged buffers that are freed as soon as the native
 * call returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace EvdaFen
{
  public partial class Room : IDisposable
  {
    /// <summary>
    /// Returns objPtr as stored. Dispose destroys the native object but does not reset this field,
    /// so the value only refers to a live object while the Room is undisposed.
    /// </summary>
    public IntPtr GetObjectPtr() { return objPtr; }
    /// <summary>
    /// Builds a separate native room by copying the one at other. The new Room owns that copy and
    /// releases it in Dispose, while other keeps its own owner.
    /// </summary>
    public Room(IntPtr other)
    {
      objPtr = DalmevelRoomConstructCopyNative(other);
      // A weak handle does not keep this Room alive by itself. It only lets code that holds the
      // native pointer find this wrapper while the wrapper still exists.
      userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
      // Storing the handle in the native user data is what lets a later lookup on the same native
      // pointer return this instance instead of a new wrapper.
      DalmevelRoomSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
    }

    /// <summary>
    /// The finalizer runs the same release path as Dispose. The only resources here are the native
    /// object and the GCHandle, so nothing depends on the disposing flag.
    /// </summary>
    ~Room()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      // Once the native object is destroyed the finalizer has nothing left to do, so it is
      // skipped.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposing argument is not read, so explicit and finalizer calls do identical work. The
    /// disposed flag makes any second call do nothing.
    /// </summary>
    public void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (objPtr != IntPtr.Zero)
        {
          // The native user data is cleared before the handle is freed. That way a lookup through
          // the native pointer can no longer reach a handle value that is about to become invalid.
          DalmevelRoomSetUserDataNative(objPtr, IntPtr.Zero);
          userDataHandle.Free();
          // The native object is destroyed last, after the managed link to it has been removed.
          DalmevelRoomDestructNative(objPtr);
        }
        // This is set even when objPtr was zero, so a Room that never got a native object is still
        // marked as disposed.
        disposed = true;
      }
    }


      /// <summary>
      /// Stores the listener and creates both callback delegates in fields before registering them
      /// with native code. Calling this again replaces the stored listener and delegates. The
      /// return value is whatever the native registration reports.
      /// </summary>
      public bool AcceptIncoming(IAcceptIncoming _iIAcceptIncoming)
       {
         _mIAcceptIncoming = _iIAcceptIncoming;
         _mOnIncomingEntered = new OnIncomingEntered(OnIncomingEnteredDelegate);
         _mOnIncomingExited = new OnIncomingExited(OnIncomingExitedDelegate);
         return DalmevelRoomAcceptIncomingNative(objPtr, _mOnIncomingEntered, _mOnIncomingExited);
       }

      /// <summary>
      /// Uses the same store-then-register pattern as AcceptIncoming, with one delegate for success
      /// and one for failure.
      /// </summary>
      public bool AcquireMediaRoute(IAcquireMediaRoute _iIAcquireMediaRoute)
       {
         _mIAcquireMediaRoute = _iIAcquireMediaRoute;
         _mOnMediaRouteAcquired = new OnMediaRouteAcquired(OnMediaRouteAcquiredDelegate);
         _mOnMediaRouteAcquireFailed = new OnMediaRouteAcquireFailed(OnMediaRouteAcquireFailedDelegate);
         return DalmevelRoomAcquireMediaRouteNative(objPtr, _mOnMediaRouteAcquired, _mOnMediaRouteAcquireFailed);
       }

      /// <summary>
      /// A null camera is passed to native code as IntPtr.Zero. removeOthers is forwarded
      /// unchanged, and native code decides what that means for cameras already added.
      /// </summary>
      public void AddLocalCamera(LocalCamera localCamera, bool removeOthers)
       {
         DalmevelRoomAddLocalCameraNative(objPtr, localCamera != null ? localCamera.GetObjectPtr() : IntPtr.Zero, removeOthers);
       }

      /// <summary>
      /// Like AddLocalCamera, except that isAES is also forwarded unchanged. The speaker variant
      /// takes the same pair of flags.
      /// </summary>
      public void AddLocalMicrophone(LocalMicrophone localMicrophone, bool removeOthers, bool isAES)
       {
         DalmevelRoomAddLocalMicrophoneNative(objPtr, localMicrophone != null ? localMicrophone.GetObjectPtr() : IntPtr.Zero, removeOthers, isAES);
       }

      /// <summary>
      /// The Add* methods for monitors, renderers, speakers, window shares and virtual sources all
      /// use the same null-to-zero mapping. None of them returns a status.
      /// </summary>
      public void AddLocalMonitor(LocalMonitor localMonitor, bool removeOthers)
       {
         DalmevelRoomAddLocalMonitorNative(objPtr, localMonitor != null ? localMonitor.GetObjectPtr() : IntPtr.Zero, removeOthers);
       }

      public void AddLocalRenderer(LocalRenderer localRenderer, bool removeOthers)
       {
         DalmevelRoomAddLocalRendererNative(objPtr, localRenderer != null ? localRenderer.GetObjectPtr() : IntPtr.Zero, removeOthers);
       }

      public void AddLocalSpeaker(LocalSpeaker localSpeaker, bool removeOthers, bool isAES)
       {
         DalmevelRoomAddLocalSpeakerNative(objPtr, localSpeaker != null ? localSpeaker.GetObjectPtr() : IntPtr.Zero, removeOthers, isAES);
       }

      public void AddLocalWindowShare(LocalWindowShare localWindowShare, bool removeOthers)
       {
         DalmevelRoomAddLocalWindowShareNative(objPtr, localWindowShare != null ? localWindowShare.GetObjectPtr() : IntPtr.Zero, removeOthers);
       }

      public void AddVirtualVideoSource(VirtualVideoSource virtualVideoSource, bool removeOthers)
       {
         DalmevelRoomAddVirtualVideoSourceNative(objPtr, virtualVideoSource != null ? virtualVideoSource.GetObjectPtr() : IntPtr.Zero, removeOthers);
       }

      public void AddVirtualWindowShare(VirtualWindowShare virtualWindowShare, bool removeOthers)
       {
         DalmevelRoomAddVirtualWindowShareNative(objPtr, virtualWindowShare != null ? virtualWindowShare.GetObjectPtr() : IntPtr.Zero, removeOthers);
       }

      /// <summary>
      /// A null reason is sent as an empty string. The UTF-8 buffer is freed right after the native
      /// call, so native code has to finish with it before returning.
      /// </summary>
      public bool BootAllParticipants(string reason)
       {
         IntPtr _reasonStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(reason ?? string.Empty);
         var rtnVal = DalmevelRoomBootAllParticipantsNative(objPtr, _reasonStr);
         Marshal.FreeHGlobal(_reasonStr);
         return rtnVal;
       }

      /// <summary>
      /// Both strings are marshalled before the call and freed afterwards. The frees run in reverse
      /// order of allocation, and each buffer is independent, so the order has no effect.
      /// </summary>
      public bool BootParticipant(string userId, string reason)
       {
         IntPtr _userIdStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
         IntPtr _reasonStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(reason ?? string.Empty);
         var rtnVal = DalmevelRoomBootParticipantNative(objPtr, _userIdStr, _reasonStr);
         Marshal.FreeHGlobal(_reasonStr);
         Marshal.FreeHGlobal(_userIdStr);
         return rtnVal;
       }

      /// <summary>
      /// A null inviteeId becomes an empty string rather than a null pointer, so native code always
      /// receives a valid buffer.
      /// </summary>
      public bool CancelInvite(string inviteeId)
       {
         IntPtr _inviteeIdStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(inviteeId ?? string.Empty);
         var rtnVal = DalmevelRoomCancelInviteNative(objPtr, _inviteeIdStr);
         Marshal.FreeHGlobal(_inviteeIdStr);
         return rtnVal;
       }

      /// <summary>
      /// This method returns void, so the outcome of the delete reaches the caller only through the
      /// result callback stored here.
      /// </summary>
      public void Delete(IDelete _iIDelete)
       {
         _mIDelete = _iIDelete;
         _mOnDeleteResult = new OnDeleteResult(OnDeleteResultDelegate);
         DalmevelRoomDeleteNative(objPtr, _mOnDeleteResult);
       }

      /// <summary>
      /// Takes no listener. Only the native boolean tells the caller whether the request was
      /// accepted.
      /// </summary>
      public bool DisableMedia()
       {
         return DalmevelRoomDisableMediaNative(objPtr);
       }

      /// <summary>
      /// Registers three delegates at once: enabled, failed and disabled. All three stay referenced
      /// through fields for as long as this Room is alive.
      /// </summary>
      public bool EnableMedia(IEnableMedia _iIEnableMedia)
       {
         _mIEnableMedia = _iIEnableMedia;
         _mOnMediaEnabled = new OnMediaEnabled(OnMediaEnabledDelegate);
         _mOnMediaFailed = new OnMediaFailed(OnMediaFailedDelegate);
         _mOnMediaDisabled = new OnMediaDisabled(OnMediaDisabledDelegate);
         return DalmevelRoomEnableMediaNative(objPtr, _mOnMediaEnabled, _mOnMediaFailed, _mOnMediaDisabled);
       }

      /// <summary>
      /// The entered and exited delegates are stored before the password is marshalled, so they are
      /// in place when the native call receives them.
      /// </summary>
      public bool Enter(string password, IEnter _iIEnter)
       {
         _mIEnter = _iIEnter;
         _mOnEntered = new OnEntered(OnEnteredDelegate);
         _mOnExited = new OnExited(OnExitedDelegate);
         // The password buffer exists only for the duration of DalmevelRoomEnterNative and is freed
         // right after.
         IntPtr _passwordStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(password ?? string.Empty);
         var rtnVal = DalmevelRoomEnterNative(objPtr, _passwordStr, _mOnEntered, _mOnExited);
         Marshal.FreeHGlobal(_passwordStr);
         return rtnVal;
       }

      /// <summary>
      /// GetHistory, GetHistoryById and GetHistoryByTime share the _mIGetHistory and
      /// _mOnGetHistoryResults fields. Starting any of them overwrites the listener and delegate
      /// stored by an earlier one.
      /// </summary>
      public bool GetHistory(uint numMessages, IGetHistory _iIGetHistory)
       {
         _mIGetHistory = _iIGetHistory;
         _mOnGetHistoryResults = new OnGetHistoryResults(OnGetHistoryResultsDelegate);
         return DalmevelRoomGetHistoryNative(objPtr, numMessages, _mOnGetHistoryResults);
       }

      /// <summary>
      /// messageId is the anchor for the request. numMessagesBefore and numMessagesAfter are passed
      /// unchanged, so a call with 5 and 0 asks for up to five messages before that id and none
      /// after it.
      /// </summary>
      public bool GetHistoryById(Int64 messageId, uint numMessagesBefore, uint numMessagesAfter, IGetHistory _iIGetHistory)
       {
         _mIGetHistory = _iIGetHistory;
         _mOnGetHistoryResults = new OnGetHistoryResults(OnGetHistoryResultsDelegate);
         return DalmevelRoomGetHistoryByIdNative(objPtr, messageId, numMessagesBefore, numMessagesAfter, _mOnGetHistoryResults);
       }

      /// <summary>
      /// Same as GetHistoryById, except that the anchor is a 64-bit time value passed unchanged to
      /// native code.
      /// </summary>
      public bool GetHistoryByTime(UInt64 time, uint numMessagesBefore, uint numMessagesAfter, IGetHistory _iIGetHistory)
       {
         _mIGetHistory = _iIGetHistory;
         _mOnGetHistoryResults = new OnGetHistoryResults(OnGetHistoryResultsDelegate);
         return DalmevelRoomGetHistoryByTimeNative(objPtr, time, numMessagesBefore, numMessagesAfter, _mOnGetHistoryResults);
       }

      /// <summary>
      /// The native call returns a pointer to UTF-8 text, and the shared marshaler converts it into
      /// a managed string.
      /// </summary>
      public string GetId()
       {
         return (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomGetIdNative(objPtr));
       }

      public bool GetRoomProperties(IGetRoomProperties _iIGetRoomProperties)
       {
         _mIGetRoomProperties = _iIGetRoomProperties;
         _mOnGetRoomPropertiesResult = new OnGetRoomPropertiesResult(OnGetRoomPropertiesResultDelegate);
         return DalmevelRoomGetRoomPropertiesNative(objPtr, _mOnGetRoomPropertiesResult);
       }

      /// <summary>
      /// Fills the caller's list in four steps. It allocates a native vector, has the room fill it,
      /// reads a pointer array and count from it, and builds one managed entry per slot. Each slot
      /// is converted in one of two ways. A native camera with no user data gets a new LocalCamera
      /// wrapper, while one that already carries a handle yields the existing managed wrapper. The
      /// native array and vector are released after the list has been built.
      /// </summary>
      public void GetSelectedLocalCameras(ref List<LocalCamera> cameras)
       {
         IntPtr _camerasPtr = DalmevelRoomVectorDalmevelLocalCameraAllocateNative();
         DalmevelRoomGetSelectedLocalCamerasNative(objPtr, _camerasPtr);
         List<LocalCamera> _camerasList = new List<LocalCamera>();
         int _camerasSize = 0;
         // The element count comes back through _camerasSize. The returned pointer addresses a
         // table of that many native pointers.
         IntPtr _camerasPtrPtr = DalmevelRoomGetSelectedLocalCamerasGetcamerasArrayNative(_camerasPtr, ref _camerasSize);
         for (int i = 0; i < _camerasSize; i++)
         {
           LocalCamera item = null;
           // Entry i is read at offset i times the pointer size. On a 64-bit process with three
           // cameras, the reads happen at offsets 0, 8 and 16. A zero entry leaves item null, and
           // that null is still added, so the list length always equals the native count.
           if (Marshal.ReadIntPtr(_camerasPtrPtr + i * Marshal.SizeOf(_camerasPtrPtr)) != IntPtr.Zero)
           {
             // A zero user-data value means no managed wrapper has registered itself on this
             // native camera, so a new one is constructed from the pointer.
             if (LocalCamera.DalmevelLocalCameraGetUserDataNative(Marshal.ReadIntPtr(_camerasPtrPtr + i * Marshal.SizeOf(_camerasPtrPtr))) == IntPtr.Zero)
             {
               item = new LocalCamera(Marshal.ReadIntPtr(_camerasPtrPtr + i * Marshal.SizeOf(_camerasPtrPtr)));
             }
             else
             {
               // Non-zero user data is a GCHandle value, and its Target is the managed wrapper
               // that is already attached to this native camera. Reusing it keeps one native
               // object mapped to one managed instance.
               item = (LocalCamera)GCHandle.FromIntPtr(LocalCamera.DalmevelLocalCameraGetUserDataNative(Marshal.ReadIntPtr(_camerasPtrPtr + i * Marshal.SizeOf(_camerasPtrPtr)))).Target;
             }
           }
           _camerasList.Add(item);
         }
         // The ref parameter is replaced with a new list. It is not appended to, so whatever list
         // the caller passed in is discarded.
         cameras = _camerasList;
         // The pointer array is freed before the vector it was taken from, and both are released
         // only after every entry has been converted.
         DalmevelRoomGetSelectedLocalCamerasFreecamerasArrayNative(_camerasPtrPtr, _camerasSize);
         DalmevelRoomVectorDalmevelLocalCameraDeallocateNative(_camerasPtr);
       }

      /// <summary>
      /// Follows the same allocate, fill, convert and free sequence as GetSelectedLocalCameras,
      /// with LocalMicrophone lookups. Null slots are kept as null entries here too.
      /// </summary>
      public void GetSelectedLocalMicrophones(ref List<LocalMicrophone> mics)
       {
         IntPtr _micsPtr = DalmevelRoomVectorDalmevelLocalMicrophoneAllocateNative();
         DalmevelRoomGetSelectedLocalMicrophonesNative(objPtr, _micsPtr);
         List<LocalMicrophone> _micsList = new List<LocalMicrophone>();
         int _micsSize = 0;
         IntPtr _micsPtrPtr = DalmevelRoomGetSelectedLocalMicrophonesGetmicsArrayNative(_micsPtr, ref _micsSize);
         for (int i = 0; i < _micsSize; i++)
         {
           LocalMicrophone item = null;
           if (Marshal.ReadIntPtr(_micsPtrPtr + i * Marshal.SizeOf(_micsPtrPtr)) != IntPtr.Zero)
           {
             if (LocalMicrophone.DalmevelLocalMicrophoneGetUserDataNative(Marshal.ReadIntPtr(_micsPtrPtr + i * Marshal.SizeOf(_micsPtrPtr))) == IntPtr.Zero)
             {
               item = new LocalMicrophone(Marshal.ReadIntPtr(_micsPtrPtr + i * Marshal.SizeOf(_micsPtrPtr)));
             }
             else
             {
               item = (LocalMicrophone)GCHandle.FromIntPtr(LocalMicrophone.DalmevelLocalMicrophoneGetUserDataNative(Marshal.ReadIntPtr(_micsPtrPtr + i * Marshal.SizeOf(_micsPtrPtr)))).Target;
             }
           }
           _micsList.Add(item);
         }
         mics = _micsList;
         DalmevelRoomGetSelectedLocalMicrophonesFreemicsArrayNative(_micsPtrPtr, _micsSize);
         DalmevelRoomVectorDalmevelLocalMicrophoneDeallocateNative(_micsPtr);
       }

      /// <summary>
      /// Same steps as GetSelectedLocalCameras for monitors. The size out-parameter sets both the
      /// loop bound and the count passed to the array free.
      /// </summary>
      public void GetSelectedLocalMonitors(ref List<LocalMonitor> monitors)
       {
         IntPtr _monitorsPtr = DalmevelRoomVectorDalmevelLocalMonitorAllocateNative();
         DalmevelRoomGetSelectedLocalMonitorsNative(objPtr, _monitorsPtr);
         List<LocalMonitor> _monitorsList = new List<LocalMonitor>();
         int _monitorsSize = 0;
         IntPtr _monitorsPtrPtr = DalmevelRoomGetSelectedLocalMonitorsGetmonitorsArrayNative(_monitorsPtr, ref _monitorsSize);
         for (int i = 0; i < _monitorsSize; i++)
         {
           LocalMonitor item = null;
           if (Marshal.ReadIntPtr(_monitorsPtrPtr + i * Marshal.SizeOf(_monitorsPtrPtr)) != IntPtr.Zero)
           {
             if (LocalMonitor.DalmevelLocalMonitorGetUserDataNative(Marshal.ReadIntPtr(_monitorsPtrPtr + i * Marshal.SizeOf(_monitorsPtrPtr))) == IntPtr.Zero)
             {
               item = new LocalMonitor(Marshal.ReadIntPtr(_monitorsPtrPtr + i * Marshal.SizeOf(_monitorsPtrPtr)));
             }
             else
             {
               item = (LocalMonitor)GCHandle.FromIntPtr(LocalMonitor.DalmevelLocalMonitorGetUserDataNative(Marshal.ReadIntPtr(_monitorsPtrPtr + i * Marshal.SizeOf(_monitorsPtrPtr)))).Target;
             }
           }
           _monitorsList.Add(item);
         }
         monitors = _monitorsList;
         DalmevelRoomGetSelectedLocalMonitorsFreemonitorsArrayNative(_monitorsPtrPtr, _monitorsSize);
         DalmevelRoomVectorDalmevelLocalMonitorDeallocateNative(_monitorsPtr);
       }

      /// <summary>
      /// Same conversion for renderers. An existing wrapper is reused whenever the native renderer
      /// already carries user data.
      /// </summary>
      public void GetSelectedLocalRenderers(ref List<LocalRenderer> renderers)
       {
         IntPtr _renderersPtr = DalmevelRoomVectorDalmevelLocalRendererAllocateNative();
         DalmevelRoomGetSelectedLocalRenderersNative(objPtr, _renderersPtr);
         List<LocalRenderer> _renderersList = new List<LocalRenderer>();
         int _renderersSize = 0;
         IntPtr _renderersPtrPtr = DalmevelRoomGetSelectedLocalRenderersGetrenderersArrayNative(_renderersPtr, ref _renderersSize);
         for (int i = 0; i < _renderersSize; i++)
         {
           LocalRenderer item = null;
           if (Marshal.ReadIntPtr(_renderersPtrPtr + i * Marshal.SizeOf(_renderersPtrPtr)) != IntPtr.Zero)
           {
             if (LocalRenderer.DalmevelLocalRendererGetUserDataNative(Marshal.ReadIntPtr(_renderersPtrPtr + i * Marshal.SizeOf(_renderersPtrPtr))) == IntPtr.Zero)
             {
               item = new LocalRenderer(Marshal.ReadIntPtr(_renderersPtrPtr + i * Marshal.SizeOf(_renderersPtrPtr)));
             }
             else
             {
               item = (LocalRenderer)GCHandle.FromIntPtr(LocalRenderer.DalmevelLocalRendererGetUserDataNative(Marshal.ReadIntPtr(_renderersPtrPtr + i * Marshal.SizeOf(_renderersPtrPtr)))).Target;
             }
           }
           _renderersList.Add(item);
         }
         renderers = _renderersList;
         DalmevelRoomGetSelectedLocalRenderersFreerenderersArrayNative(_renderersPtrPtr, _renderersSize);
         DalmevelRoomVectorDalmevelLocalRendererDeallocateNative(_renderersPtr);
       }

      /// <summary>
      /// Same conversion for speakers. The list is assigned to the ref parameter before the native
      /// array and vector are freed.
      /// </summary>
      public void GetSelectedLocalSpeakers(ref List<LocalSpeaker> speakers)
       {
         IntPtr _speakersPtr = DalmevelRoomVectorDalmevelLocalSpeakerAllocateNative();
         DalmevelRoomGetSelectedLocalSpeakersNative(objPtr, _speakersPtr);
         List<LocalSpeaker> _speakersList = new List<LocalSpeaker>();
         int _speakersSize = 0;
         IntPtr _speakersPtrPtr = DalmevelRoomGetSelectedLocalSpeakersGetspeakersArrayNative(_speakersPtr, ref _speakersSize);
         for (int i = 0; i < _speakersSize; i++)
         {
           LocalSpeaker item = null;
           if (Marshal.ReadIntPtr(_speakersPtrPtr + i * Marshal.SizeOf(_speakersPtrPtr)) != IntPtr.Zero)
           {
             if (LocalSpeaker.DalmevelLocalSpeakerGetUserDataNative(Marshal.ReadIntPtr(_speakersPtrPtr + i * Marshal.SizeOf(_speakersPtrPtr))) == IntPtr.Zero)
             {
               item = new LocalSpeaker(Marshal.ReadIntPtr(_speakersPtrPtr + i * Marshal.SizeOf(_speakersPtrPtr)));
             }
             else
             {
               item = (LocalSpeaker)GCHandle.FromIntPtr(LocalSpeaker.DalmevelLocalSpeakerGetUserDataNative(Marshal.ReadIntPtr(_speakersPtrPtr + i * Marshal.SizeOf(_speakersPtrPtr)))).Target;
             }
           }
           _speakersList.Add(item);
         }
         speakers = _speakersList;
         DalmevelRoomGetSelectedLocalSpeakersFreespeakersArrayNative(_speakersPtrPtr, _speakersSize);
         DalmevelRoomVectorDalmevelLocalSpeakerDeallocateNative(_speakersPtr);
       }

      /// <summary>
      /// Same conversion for window shares. The entry offsets use the platform pointer size,
      /// exactly as in the camera version.
      /// </summary>
      public void GetSelectedLocalWindowShares(ref List<LocalWindowShare> windowShares)
       {
         IntPtr _windowSharesPtr = DalmevelRoomVectorDalmevelLocalWindowShareAllocateNative();
         DalmevelRoomGetSelectedLocalWindowSharesNative(objPtr, _windowSharesPtr);
         List<LocalWindowShare> _windowSharesList = new List<LocalWindowShare>();
         int _windowSharesSize = 0;
         IntPtr _windowSharesPtrPtr = DalmevelRoomGetSelectedLocalWindowSharesGetwindowSharesArrayNative(_windowSharesPtr, ref _windowSharesSize);
         for (int i = 0; i < _windowSharesSize; i++)
         {
           LocalWindowShare item = null;
           if (Marshal.ReadIntPtr(_windowSharesPtrPtr + i * Marshal.SizeOf(_windowSharesPtrPtr)) != IntPtr.Zero)
           {
             if (LocalWindowShare.DalmevelLocalWindowShareGetUserDataNative(Marshal.ReadIntPtr(_windowSharesPtrPtr + i * Marshal.SizeOf(_windowSharesPtrPtr))) == IntPtr.Zero)
             {
               item = new LocalWindowShare(Marshal.ReadIntPtr(_windowSharesPtrPtr + i * Marshal.SizeOf(_windowSharesPtrPtr)));
             }
             else
             {
               item = (LocalWindowShare)GCHandle.FromIntPtr(LocalWindowShare.DalmevelLocalWindowShareGetUserDataNative(Marshal.ReadIntPtr(_windowSharesPtrPtr + i * Marshal.SizeOf(_windowSharesPtrPtr)))).Target;
             }
           }
           _windowSharesList.Add(item);
         }
         windowShares = _windowSharesList;
         DalmevelRoomGetSelectedLocalWindowSharesFreewindowSharesArrayNative(_windowSharesPtrPtr, _windowSharesSize);
         DalmevelRoomVectorDalmevelLocalWindowShareDeallocateNative(_windowSharesPtr);
       }

      /// <summary>
      /// The enum value comes straight back from native code without conversion. The two getters
      /// below do the same for unsigned values.
      /// </summary>
      public RoomShowThrottle GetShowThrottle()
       {
         return DalmevelRoomGetShowThrottleNative(objPtr);
       }

      public uint GetShowThrottleTimerInterval()
       {
         return DalmevelRoomGetShowThrottleTimerIntervalNative(objPtr);
       }

      public uint GetShowThrottleWindowSizeChangeThreshold()
       {
         return DalmevelRoomGetShowThrottleWindowSizeChangeThresholdNative(objPtr);
       }

      /// <summary>
      /// The native call fills the object already behind stats. The ref parameter is then pointed
      /// at a new RoomStats built from that same native pointer; a null stats stays null.
      /// </summary>
      public bool GetStats(ref RoomStats stats)
       {
         var rtnVal = DalmevelRoomGetStatsNative(objPtr, stats != null ? stats.GetObjectPtr() : IntPtr.Zero);
         stats = stats != null ? new RoomStats(stats.GetObjectPtr()) : null;
         return rtnVal;
       }

      /// <summary>
      /// Declaring GetType here hides Object.GetType for calls made through a Room-typed reference,
      /// and those calls return the RoomType. Code that needs the runtime type must call GetType
      /// through an object reference.
      /// </summary>
      public RoomType GetType()
       {
         return DalmevelRoomGetTypeNative(objPtr);
       }

      /// <summary>
      /// Applies the user-data lookup to a single pointer. Zero gives null, a pointer without user
      /// data gets a new User wrapper, and otherwise the existing wrapper is returned.
      /// </summary>
      public User GetUser()
       {
         IntPtr user = DalmevelRoomGetUserNative(objPtr);
         User item = null;
         if (user != IntPtr.Zero)
         {
           if (User.DalmevelUserGetUserDataNative(user) == IntPtr.Zero)
           {
             item = new User(user);
           }
           else
           {
             item = (User)GCHandle.FromIntPtr(User.DalmevelUserGetUserDataNative(user)).Target;
           }
         }
         return item;
       }

      public void HideStatisticsDialog()
       {
         DalmevelRoomHideStatisticsDialogNative(objPtr);
       }

      /// <summary>
      /// Invite, InviteAll and InviteN all share _mIInvite and _mOnInviteResult, so each new invite
      /// call replaces the listener stored by the previous one.
      /// </summary>
      public bool Invite(string userId, string message, IInvite _iIInvite)
       {
         _mIInvite = _iIInvite;
         _mOnInviteResult = new OnInviteResult(OnInviteResultDelegate);
         IntPtr _userIdStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
         IntPtr _messageStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(message ?? string.Empty);
         var rtnVal = DalmevelRoomInviteNative(objPtr, _userIdStr, _messageStr, _mOnInviteResult);
         Marshal.FreeHGlobal(_messageStr);
         Marshal.FreeHGlobal(_userIdStr);
         return rtnVal;
       }

      /// <summary>
      /// Sends one message to everyone and reports through the same invite result delegate as
      /// Invite.
      /// </summary>
      public bool InviteAll(string message, IInvite _iIInvite)
       {
         _mIInvite = _iIInvite;
         _mOnInviteResult = new OnInviteResult(OnInviteResultDelegate);
         IntPtr _messageStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(message ?? string.Empty);
         var rtnVal = DalmevelRoomInviteAllNative(objPtr, _messageStr, _mOnInviteResult);
         Marshal.FreeHGlobal(_messageStr);
         return rtnVal;
       }

      /// <summary>
      /// userIds must not be null, because userIds.Count is read without a check. Each id is copied
      /// into its own UTF-8 buffer, and the pointers go into a temporary table that loads a native
      /// string vector. Only that vector, the message and the callback reach the invite call.
      /// </summary>
      public bool InviteN(List<string> userIds, string message, IInvite _iIInvite)
       {
         _mIInvite = _iIInvite;
         _mOnInviteResult = new OnInviteResult(OnInviteResultDelegate);
         IntPtr _userIdsTemp = DalmevelRoomVectorLmiStringAllocateNative();
         IntPtr _messageStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(message ?? string.Empty);
         
         // The table holds one pointer per id. Three ids on a 64-bit process need 24 bytes, with
         // entries at offsets 0, 8 and 16. An empty list requests zero bytes and the loop below
         // writes nothing.
         IntPtr _userIdsPtrPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)) * userIds.Count);
         int _userIds_i = 0;
         foreach(string _userId in userIds)
         {
           // A null id in the list is sent as an empty string, not as a zero pointer.
           Marshal.WriteIntPtr(_userIdsPtrPtr + _userIds_i * Marshal.SizeOf(_userIdsPtrPtr), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(_userId ?? string.Empty));
           _userIds_i++;
         }
         // The number of pointers actually written is passed as the count, so it matches the
         // entries in the table.
         DalmevelRoomInviteNSetuserIdsArrayNative(_userIdsTemp, _userIdsPtrPtr, _userIds_i);
         // The id strings and then the pointer table are released right after they are handed to
         // the vector and before the invite call runs. Only the vector is passed on to native code.
         for(int i = 0; i < _userIds_i; i++)
           Marshal.FreeHGlobal(Marshal.ReadIntPtr(_userIdsPtrPtr + i * Marshal.SizeOf(_userIdsPtrPtr)));
         Marshal.FreeHGlobal(_userIdsPtrPtr);
         
         // The message buffer stays allocated until this call returns and is freed on the next
         // line, while the vector is released after that.
         var rtnVal = DalmevelRoomInviteNNative(objPtr, _userIdsTemp, _messageStr, _mOnInviteResult);
         Marshal.FreeHGlobal(_messageStr);
         // The vector is released only after DalmevelRoomInviteNNative has returned.
         DalmevelRoomVectorLmiStringDeallocateNative(_userIdsTemp);
         return rtnVal;
       }

      /// <summary>
      /// Returns the native status directly. No listener is involved.
      /// </summary>
      public bool Leave()
       {
         return DalmevelRoomLeaveNative(objPtr);
       }

      /// <summary>
      /// index and pageSize are forwarded unchanged. Paging over the results is therefore defined
      /// entirely by native code.
      /// </summary>
      public bool MessageSearch(string searchText, uint index, uint pageSize, IMessageSearch _iIMessageSearch)
       {
         _mIMessageSearch = _iIMessageSearch;
         _mOnMessageSearchResults = new OnMessageSearchResults(OnMessageSearchResultsDelegate);
         IntPtr _searchTextStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchText ?? string.Empty);
         var rtnVal = DalmevelRoomMessageSearchNative(objPtr, _searchTextStr, index, pageSize, _mOnMessageSearchResults);
         Marshal.FreeHGlobal(_searchTextStr);
         return rtnVal;
       }

      /// <summary>
      /// Registers four delegates together (received, acknowledged, read and typing). Each stays
      /// referenced through its field, so a later registration replaces all four at once.
      /// </summary>
      public bool RegisterMessageEventListener(IRegisterMessageEventListener _iIRegisterMessageEventListener)
       {
         _mIRegisterMessageEventListener = _iIRegisterMessageEventListener;
         _mOnMessageReceived = new OnMessageReceived(OnMessageReceivedDelegate);
         _mOnMessageAcknowledged = new OnMessageAcknowledged(OnMessageAcknowledgedDelegate);
         _mOnMessageRead = new OnMessageRead(OnMessageReadDelegate);
         _mOnMessageTypingIndication = new OnMessageTypingIndication(OnMessageTypingIndicationDelegate);
         return DalmevelRoomRegisterMessageEventListenerNative(objPtr, _mOnMessageReceived, _mOnMessageAcknowledged, _mOnMessageRead, _mOnMessageTypingIndication);
       }

      /// <summary>
      /// Uses the single-delegate form of the registration pattern. The listener is stored before
      /// the native call, so it is already set if a callback fires straight away.
      /// </summary>
      public bool RegisterModerationResultEventListener(IRegisterModerationResultEventListener _iIRegisterModerationResultEventListener)
       {
         _mIRegisterModerationResultEventListener = _iIRegisterModerationResultEventListener;
         _mOnModerationResult = new OnModerationResult(OnModerationResultDelegate);
         return DalmevelRoomRegisterModerationResultEventListenerNative(objPtr, _mOnModerationResult);
       }

      /// <summary>
      /// Registers joined, left, dynamic-change and loudest-change delegates in one native call,
      /// and all four are tied to the one stored listener.
      /// </summary>
      public bool RegisterParticipantEventListener(IRegisterParticipantEventListener _iIRegisterParticipantEventListener)
       {
         _mIRegisterParticipantEventListener = _iIRegisterParticipantEventListener;
         _mOnParticipantJoined = new OnParticipantJoined(OnParticipantJoinedDelegate);
         _mOnParticipantLeft = new OnParticipantLeft(OnParticipantLeftDelegate);
         _mOnDynamicParticipantChanged = new OnDynamicParticipantChanged(OnDynamicParticipantChangedDelegate);
         _mOnLoudestParticipantChanged = new OnLoudestParticipantChanged(OnLoudestParticipantChangedDelegate);
         return DalmevelRoomRegisterParticipantEventListenerNative(objPtr, _mOnParticipantJoined, _mOnParticipantLeft, _mOnDynamicParticipantChanged, _mOnLoudestParticipantChanged);
       }

      /// <summary>
      /// Same single-delegate registration, for location changes.
      /// </summary>
      public bool RegisterPipEventListener(IRegisterPipEventListener _iIRegisterPipEventListener)
       {
         _mIRegisterPipEventListener = _iIRegisterPipEventListener;
         _mOnPipLocationChanged = new OnPipLocationChanged(OnPipLocationChangedDelegate);
         return DalmevelRoomRegisterPipEventListenerNative(objPtr, _mOnPipLocationChanged);
       }

      /// <summary>
      /// Same pattern, except that the delegate type and handler names carry no On prefix.
      /// </summary>
      public bool RegisterRecorderInCallEventListener(IRegisterRecorderInCallEventListener _iIRegisterRecorderInCallEventListener)
       {
         _mIRegisterRecorderInCallEventListener = _iIRegisterRecorderInCallEventListener;
         _mRecorderInCall = new RecorderInCall(RecorderInCallDelegate);
         return DalmevelRoomRegisterRecorderInCallEventListenerNative(objPtr, _mRecorderInCall);
       }

      /// <summary>
      /// Registers two delegates, one for available resources and one for the maximum number of
      /// remote sources.
      /// </summary>
      public bool RegisterResourceManagerEventListener(IRegisterResourceManagerEventListener _iIRegisterResourceManagerEventListener)
       {
         _mIRegisterResourceManagerEventListener = _iIRegisterResourceManagerEventListener;
         _mOnAvailableResourcesChanged = new OnAvailableResourcesChanged(OnAvailableResourcesChangedDelegate);
         _mOnMaxRemoteSourcesChanged = new OnMaxRemoteSourcesChanged(OnMaxRemoteSourcesChangedDelegate);
         return DalmevelRoomRegisterResourceManagerEventListenerNative(objPtr, _mOnAvailableResourcesChanged, _mOnMaxRemoteSourcesChanged);
       }

      /// <summary>
      /// Single-delegate registration for room property changes. It uses different fields from the
      /// one-shot GetRoomProperties request, so the two do not overwrite each other.
      /// </summary>
      public bool RegisterRoomPropertiesEventListener(IRegisterRoomPropertiesEventListener _iIRegisterRoomPropertiesEventListener)
       {
         _mIRegisterRoomPropertiesEventListener = _iIRegisterRoomPropertiesEventListener;
         _mOnRoomPropertiesChanged = new OnRoomPropertiesChanged(OnRoomPropertiesChangedDelegate);
         return DalmevelRoomRegisterRoomPropertiesEventListenerNative(objPtr, _mOnRoomPropertiesChanged);
       }

      /// <summary>
      /// Single-delegate registration for subject changes.
      /// </summary>
      public bool RegisterSubjectEventListener(IRegisterSubjectEventListener _iIRegisterSubjectEventListener)
       {
         _mIRegisterSubjectEventListener = _iIRegisterSubjectEventListener;
         _mOnSetSubject = new OnSetSubject(OnSetSubjectDelegate);
         return DalmevelRoomRegisterSubjectEventListenerNative(objPtr, _mOnSetSubject);
       }

      /// <summary>
      /// Registers two delegates, one for support changes and one for the start notification, both
      /// tied to the same stored listener.
      /// </summary>
      public bool RegisterUnprocessedAudioEventListener(IRegisterUnprocessedAudioEventListener _iIRegisterUnprocessedAudioEventListener)
       {
         _mIRegisterUnprocessedAudioEventListener = _iIRegisterUnprocessedAudioEventListener;
         _mOnUnprocessedAudioSupportChanged = new OnUnprocessedAudioSupportChanged(OnUnprocessedAudioSupportChangedDelegate);
         _mOnUnprocessedAudioStarted = new OnUnprocessedAudioStarted(OnUnprocessedAudioStartedDelegate);
         return DalmevelRoomRegisterUnprocessedAudioEventListenerNative(objPtr, _mOnUnprocessedAudioSupportChanged, _mOnUnprocessedAudioStarted);
       }

      /// <summary>
      /// Takes no listener. It returns only the native status.
      /// </summary>
      public bool RejectIncoming()
       {
         return DalmevelRoomRejectIncomingNative(objPtr);
       }

      /// <summary>
      /// A null camera is passed as IntPtr.Zero. The other Remove* methods below use the same
      /// mapping for their device types.
      /// </summary>
      public void RemoveLocalCamera(LocalCamera localCamera)
       {
         DalmevelRoomRemoveLocalCameraNative(objPtr, localCamera != null ? localCamera.GetObjectPtr() : IntPtr.Zero);
       }

      public void RemoveLocalMicrophone(LocalMicrophone localMicrophone)
       {
         DalmevelRoomRemoveLocalMicrophoneNative(objPtr, localMicrophone != null ? localMicrophone.GetObjectPtr() : IntPtr.Zero);
       }

      public void RemoveLocalMonitor(LocalMonitor localMonitor)
       {
         DalmevelRoomRemoveLocalMonitorNative(objPtr, localMonitor != null ? localMonitor.GetObjectPtr() : IntPtr.Zero);
       }

      public void RemoveLocalRenderer(LocalRenderer localRenderer)
       {
         DalmevelRoomRemoveLocalRendererNative(objPtr, localRenderer != null ? localRenderer.GetObjectPtr() : IntPtr.Zero);
       }

      public void RemoveLocalSpeaker(LocalSpeaker localSpeaker)
       {
         DalmevelRoomRemoveLocalSpeakerNative(objPtr, localSpeaker != null ? localSpeaker.GetObjectPtr() : IntPtr.Zero);
       }

      public void RemoveLocalWindowShare(LocalWindowShare localWindowShare)
       {
         DalmevelRoomRemoveLocalWindowShareNative(objPtr, localWindowShare != null ? localWindowShare.GetObjectPtr() : IntPtr.Zero);
       }

      /// <summary>
      /// role is passed by value. userContext is marshalled after the delegate is stored and freed
      /// once the native call returns, so native code cannot keep that buffer.
      /// </summary>
      public bool RemoveRoleChangeAuthorization(Role role, IRemoveRoleChangeAuthorization _iIRemoveRoleChangeAuthorization, string userContext)
       {
         _mIRemoveRoleChangeAuthorization = _iIRemoveRoleChangeAuthorization;
         _mOnRemoveRoleChangeAuthorizationResult = new OnRemoveRoleChangeAuthorizationResult(OnRemoveRoleChangeAuthorizationResultDelegate);
         IntPtr _userContextStr = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
         var rtnVal = DalmevelRoomRemoveRoleChangeAuthorizationNative(objPtr, role, _mOnRemoveRoleChangeAuthorizationResult, _userContextStr);
         Marshal.FreeHGlobal(_userContextStr);
         return rtnVal;
       }

  }
}
