/*
 * Declares the native state of Room (the room handle, a GCHandle slot for the managed wrapper, and
 * fields that hold listener objects and callback delegates) together with every libEvdaFen entry
 * point that Room operations go through. Instance entry points take the native room pointer first.
 * Results return in one of three ways: a one-byte bool, a delegate that native code calls later,
 * or a native object or vector the caller passes in. Because native code keeps the function
 * pointers of passed delegates, the matching fields must hold each delegate for as long as native
 * code may call it. Device lists use paired helpers: vector Allocate and Deallocate, and array Get
 * and Free, and each pair must be used together.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    public partial class Room : IDisposable
    {
        /// <summary>
        /// Teardown guard. In Participant's Dispose the same flag becomes true after the first
        /// pass, so a second Dispose or the finalizer does not free the GCHandle or destroy the
        /// native object twice.
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// Handle of the native room; instance entry points below take it as their first argument,
        /// r or obj, and Participant's pattern treats IntPtr.Zero as nothing to release.
        /// </summary>
        IntPtr objPtr;
        /// <summary>
        /// The GCHandle whose IntPtr form DalmevelRoomSetUserDataNative stores. A GCHandle must be
        /// released with Free exactly once, because Free on an already freed handle throws
        /// InvalidOperationException.
        /// </summary>
        GCHandle userDataHandle;

        /// <summary>
        /// Listener objects passed to the request and Register... methods. Methods that share an
        /// interface overwrite the same field.
        /// </summary>
        private IAcceptIncoming _mIAcceptIncoming;
        private IAcquireMediaRoute _mIAcquireMediaRoute;
        private IDelete _mIDelete;
        private IEnableMedia _mIEnableMedia;
        private IEnter _mIEnter;
        private IGetHistory _mIGetHistory;
        private IGetRoomProperties _mIGetRoomProperties;
        private IInvite _mIInvite;
        private IMessageSearch _mIMessageSearch;
        private IRegisterMessageEventListener _mIRegisterMessageEventListener;
        private IRegisterModerationResultEventListener _mIRegisterModerationResultEventListener;
        private IRegisterParticipantEventListener _mIRegisterParticipantEventListener;
        private IRegisterPipEventListener _mIRegisterPipEventListener;
        private IRegisterRecorderInCallEventListener _mIRegisterRecorderInCallEventListener;
        private IRegisterResourceManagerEventListener _mIRegisterResourceManagerEventListener;
        private IRegisterRoomPropertiesEventListener _mIRegisterRoomPropertiesEventListener;
        private IRegisterSubjectEventListener _mIRegisterSubjectEventListener;
        private IRegisterUnprocessedAudioEventListener _mIRegisterUnprocessedAudioEventListener;
        private IRemoveRoleChangeAuthorization _mIRemoveRoleChangeAuthorization;
        private IRequestRoleChange _mIRequestRoleChange;
        private ISetFavorite _mISetFavorite;
        private ISetRoleChangeAuthorization _mISetRoleChangeAuthorization;
        private ISetRoomProperties _mISetRoomProperties;

        /// <summary>
        /// Callback delegates handed to native code, kept in fields so the GC cannot collect them
        /// while native code still holds their function pointers.
        /// </summary>
        private OnAvailableResourcesChanged _mOnAvailableResourcesChanged;
        /// <summary>
        /// Result callback of DalmevelRoomDeleteNative. That call returns void, so this delegate is
        /// the only way a delete outcome reaches managed code.
        /// </summary>
        private OnDeleteResult _mOnDeleteResult;
        /// <summary>
        /// Third callback of DalmevelRoomRegisterParticipantEventListenerNative. Its selected
        /// participants arrive as a native array that is read with the GetselectedParticipants and
        /// FreeselectedParticipants pair.
        /// </summary>
        private OnDynamicParticipantChanged _mOnDynamicParticipantChanged;
        /// <summary>
        /// Passed to DalmevelRoomEnterNative together with the exit delegate. Both must stay
        /// referenced for as long as the room may report entering or exiting.
        /// </summary>
        private OnEntered _mOnEntered;
        /// <summary>
        /// Also handed to DalmevelRoomEnterNative. DalmevelRoomLeaveNative takes no callback, so
        /// this delegate, passed at enter time, is the only exit callback the entry points here
        /// give to native code.
        /// </summary>
        private OnExited _mOnExited;
        /// <summary>
        /// All three history entry points (by count, by message id, by time) take this callback
        /// type. A single field can keep only one of those delegates alive at a time.
        /// </summary>
        private OnGetHistoryResults _mOnGetHistoryResults;
        /// <summary>
        /// Result callback of DalmevelRoomGetRoomPropertiesNative. It is separate from the bool
        /// that the request itself returns at once.
        /// </summary>
        private OnGetRoomPropertiesResult _mOnGetRoomPropertiesResult;
        /// <summary>
        /// First of the two callbacks passed to DalmevelRoomAcceptIncomingNative;
        /// DalmevelRoomRejectIncomingNative takes none.
        /// </summary>
        private OnIncomingEntered _mOnIncomingEntered;
        /// <summary>
        /// Second callback of DalmevelRoomAcceptIncomingNative. There the argument order is
        /// entered, then exited.
        /// </summary>
        private OnIncomingExited _mOnIncomingExited;
        /// <summary>
        /// DalmevelRoomInviteNative, DalmevelRoomInviteNNative and DalmevelRoomInviteAllNative
        /// share this callback type. The invitee id inside a result is read through
        /// DalmevelRoomOnInviteResultGetinviteeIdCStr.
        /// </summary>
        private OnInviteResult _mOnInviteResult;
        /// <summary>
        /// Fourth and last callback of the participant listener registration, after joined, left
        /// and the dynamic-participant change.
        /// </summary>
        private OnLoudestParticipantChanged _mOnLoudestParticipantChanged;
        /// <summary>
        /// Second callback of DalmevelRoomRegisterResourceManagerEventListenerNative, after the
        /// available-resources delegate.
        /// </summary>
        private OnMaxRemoteSourcesChanged _mOnMaxRemoteSourcesChanged;
        /// <summary>
        /// Third callback of DalmevelRoomEnableMediaNative, after enabled and failed.
        /// DalmevelRoomDisableMediaNative takes no delegate, so this one, from the enable call, is
        /// the only disable callback registered by the entry points here.
        /// </summary>
        private OnMediaDisabled _mOnMediaDisabled;
        /// <summary>
        /// First callback of DalmevelRoomEnableMediaNative.
        /// </summary>
        private OnMediaEnabled _mOnMediaEnabled;
        /// <summary>
        /// Second callback of DalmevelRoomEnableMediaNative; in the native argument list it sits
        /// between the enabled and disabled delegates.
        /// </summary>
        private OnMediaFailed _mOnMediaFailed;
        /// <summary>
        /// Failure callback of DalmevelRoomAcquireMediaRouteNative. There it is the second
        /// argument, after the success delegate, which is the reverse of the field order here.
        /// </summary>
        private OnMediaRouteAcquireFailed _mOnMediaRouteAcquireFailed;
        /// <summary>
        /// Success callback of DalmevelRoomAcquireMediaRouteNative and its first delegate argument.
        /// </summary>
        private OnMediaRouteAcquired _mOnMediaRouteAcquired;
        /// <summary>
        /// Second callback of DalmevelRoomRegisterMessageEventListenerNative. The native order is
        /// received, acknowledged, read, typing indication, which is not the alphabetical order of
        /// these fields.
        /// </summary>
        private OnMessageAcknowledged _mOnMessageAcknowledged;
        /// <summary>
        /// Third callback of the message listener registration.
        /// </summary>
        private OnMessageRead _mOnMessageRead;
        /// <summary>
        /// First callback of the message listener registration.
        /// </summary>
        private OnMessageReceived _mOnMessageReceived;
        /// <summary>
        /// Result callback of DalmevelRoomMessageSearchNative. Found records come as a native
        /// array, read with the OnMessageSearchResults Getrecords and Freerecords pair.
        /// </summary>
        private OnMessageSearchResults _mOnMessageSearchResults;
        /// <summary>
        /// Fourth callback of the message listener registration. The local typing state is sent
        /// separately through DalmevelRoomSendMessageTypingIndicationNative.
        /// </summary>
        private OnMessageTypingIndication _mOnMessageTypingIndication;
        /// <summary>
        /// Sole callback of DalmevelRoomRegisterModerationResultEventListenerNative. Its
        /// userContext argument is turned into a C string by
        /// DalmevelRoomOnModerationResultGetuserContextCStr.
        /// </summary>
        private OnModerationResult _mOnModerationResult;
        /// <summary>
        /// First callback of DalmevelRoomRegisterParticipantEventListenerNative.
        /// </summary>
        private OnParticipantJoined _mOnParticipantJoined;
        /// <summary>
        /// Second callback of DalmevelRoomRegisterParticipantEventListenerNative.
        /// </summary>
        private OnParticipantLeft _mOnParticipantLeft;
        /// <summary>
        /// Sole callback of DalmevelRoomRegisterPipEventListenerNative.
        /// </summary>
        private OnPipLocationChanged _mOnPipLocationChanged;
        /// <summary>
        /// Result callback of DalmevelRoomRemoveRoleChangeAuthorizationNative, which also takes a
        /// userContext pointer. The userContext received by the callback is converted with the
        /// matching GetuserContextCStr accessor.
        /// </summary>
        private OnRemoveRoleChangeAuthorizationResult _mOnRemoveRoleChangeAuthorizationResult;
        /// <summary>
        /// Result callback of DalmevelRoomRequestRoleChangeNative. Its userContext goes through
        /// DalmevelRoomOnRequestRoleChangeResultGetuserContextCStr.
        /// </summary>
        private OnRequestRoleChangeResult _mOnRequestRoleChangeResult;
        /// <summary>
        /// Sole callback of DalmevelRoomRegisterRoomPropertiesEventListenerNative. It is distinct
        /// from the one-shot get and set result delegates.
        /// </summary>
        private OnRoomPropertiesChanged _mOnRoomPropertiesChanged;
        /// <summary>
        /// Result callback of DalmevelRoomSetFavoriteNative. That call returns void, so the outcome
        /// of a favorite change is visible only through this delegate.
        /// </summary>
        private OnSetFavoriteResult _mOnSetFavoriteResult;
        /// <summary>
        /// Result callback of DalmevelRoomSetRoleChangeAuthorizationNative; it has its own
        /// GetuserContextCStr accessor.
        /// </summary>
        private OnSetRoleChangeAuthorizationResult _mOnSetRoleChangeAuthorizationResult;
        /// <summary>
        /// Result callback of DalmevelRoomSetRoomPropertiesNative, separate from the bool that the
        /// request returns.
        /// </summary>
        private OnSetRoomPropertiesResult _mOnSetRoomPropertiesResult;
        /// <summary>
        /// Passed to DalmevelRoomRegisterSubjectEventListenerNative, not to
        /// DalmevelRoomSetSubjectNative, which takes only the subject string and answers with a
        /// bool.
        /// </summary>
        private OnSetSubject _mOnSetSubject;
        /// <summary>
        /// Second callback of DalmevelRoomRegisterUnprocessedAudioEventListenerNative; the native
        /// order puts the support-changed delegate first.
        /// </summary>
        private OnUnprocessedAudioStarted _mOnUnprocessedAudioStarted;
        /// <summary>
        /// First callback of the unprocessed-audio listener registration.
        /// </summary>
        private OnUnprocessedAudioSupportChanged _mOnUnprocessedAudioSupportChanged;
        /// <summary>
        /// Sole callback of DalmevelRoomRegisterRecorderInCallEventListenerNative. Unlike every
        /// other callback type in this class, its delegate type has no On prefix.
        /// </summary>
        private RecorderInCall _mRecorderInCall;

        #region Native entry points

        /// <summary>
        /// Every entry point uses Cdecl, so the caller pops the arguments. Bool results carry I1
        /// because the native side returns one byte; the default four-byte BOOL marshaling would
        /// also read three unrelated bytes. Delegates cross as function pointers, which stay valid
        /// only while the delegate object is alive.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAcceptIncomingNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomAcceptIncomingNative(IntPtr r, OnIncomingEntered onIncomingEntered, OnIncomingExited onIncomingExited);

        /// <summary>
        /// The bool comes back at once. Whether the route was acquired or failed is carried by the
        /// two delegates, success first.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAcquireMediaRouteNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomAcquireMediaRouteNative(IntPtr r, OnMediaRouteAcquired onMediaRouteAcquired, OnMediaRouteAcquireFailed onMediaRouteAcquireFailed);

        /// <summary>
        /// Returns void, so managed code gets no signal that the camera was taken. removeOthers is
        /// the only option, and the other Add calls take the same flag.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAddLocalCameraNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomAddLocalCameraNative(IntPtr r, IntPtr localCamera, bool removeOthers);

        /// <summary>
        /// Same shape as the camera call plus an isAES flag; DalmevelRoomAddLocalSpeakerNative
        /// takes the same pair of flags.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAddLocalMicrophoneNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomAddLocalMicrophoneNative(IntPtr r, IntPtr localMicrophone, bool removeOthers, bool isAES);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAddLocalMonitorNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomAddLocalMonitorNative(IntPtr r, IntPtr localMonitor, bool removeOthers);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAddLocalRendererNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomAddLocalRendererNative(IntPtr r, IntPtr localRenderer, bool removeOthers);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAddLocalSpeakerNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomAddLocalSpeakerNative(IntPtr r, IntPtr localSpeaker, bool removeOthers, bool isAES);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAddLocalWindowShareNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomAddLocalWindowShareNative(IntPtr r, IntPtr localWindowShare, bool removeOthers);

        /// <summary>
        /// Virtual sources have their own add and remove entry points, separate from the Local
        /// devices, but take the same removeOthers flag.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAddVirtualVideoSourceNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomAddVirtualVideoSourceNative(IntPtr r, IntPtr virtualVideoSource, bool removeOthers);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomAddVirtualWindowShareNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomAddVirtualWindowShareNative(IntPtr r, IntPtr virtualWindowShare, bool removeOthers);

        /// <summary>
        /// reason is a pointer to a native string that the caller prepares and frees. IntPtr is
        /// used instead of string so that no automatic conversion or freeing happens at this
        /// boundary.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomBootAllParticipantsNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomBootAllParticipantsNative(IntPtr r, IntPtr reason);

        /// <summary>
        /// userId and reason follow the same caller-owned string rule as
        /// DalmevelRoomBootAllParticipantsNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomBootParticipantNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomBootParticipantNative(IntPtr r, IntPtr userId, IntPtr reason);

        /// <summary>
        /// inviteeId uses the same string convention. Unlike the invite calls it cancels, this call
        /// takes no callback.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomCancelInviteNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomCancelInviteNative(IntPtr r, IntPtr inviteeId);

        /// <summary>
        /// Makes a native copy of other; the wrapper owns the copy and frees it with
        /// DalmevelRoomDestructNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomConstructCopyNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomConstructCopyNative(IntPtr other);

        /// <summary>
        /// Returns void, so the delete is reported only through onDeleteResult, whose delegate must
        /// outlive the call.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomDeleteNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomDeleteNative(IntPtr r, OnDeleteResult onDeleteResult);

        /// <summary>
        /// After this call, objPtr must not be passed to any other entry point. For its own handle,
        /// Participant clears the user data before this kind of destruct call.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomDestructNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomDestructNative(IntPtr obj);

        /// <summary>
        /// Takes no callback; the disabled notice uses the delegate given earlier to
        /// DalmevelRoomEnableMediaNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomDisableMediaNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomDisableMediaNative(IntPtr r);

        /// <summary>
        /// Three delegates in the order enabled, failed, disabled. All three must stay reachable
        /// after the call returns, because native code keeps their function pointers.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomEnableMediaNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomEnableMediaNative(IntPtr r, OnMediaEnabled onMediaEnabled, OnMediaFailed onMediaFailed, OnMediaDisabled onMediaDisabled);

        /// <summary>
        /// password is a caller-owned native string. onEntered and onExited are the delegates that
        /// the matching fields keep alive.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomEnterNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomEnterNative(IntPtr r, IntPtr password, OnEntered onEntered, OnExited onExited);

        /// <summary>
        /// messageId crosses as a signed 64-bit value and both counts as unsigned 32-bit, so a
        /// negative count cannot be expressed.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetHistoryByIdNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomGetHistoryByIdNative(IntPtr r, long messageId, uint numMessagesBefore, uint numMessagesAfter, OnGetHistoryResults onGetHistoryResults);

        /// <summary>
        /// time is unsigned 64-bit, unlike the signed messageId of the by-id variant, and the
        /// result callback type is the same.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetHistoryByTimeNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomGetHistoryByTimeNative(IntPtr r, ulong time, uint numMessagesBefore, uint numMessagesAfter, OnGetHistoryResults onGetHistoryResults);

        /// <summary>
        /// The simplest history request: a single unsigned count, with the same result callback
        /// type as the other two.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetHistoryNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomGetHistoryNative(IntPtr r, uint numMessages, OnGetHistoryResults onGetHistoryResults);

        /// <summary>
        /// Returns a raw pointer. Declaring string instead would make the marshaler free the
        /// returned buffer with CoTaskMemFree, which memory owned by the native side must not go
        /// through.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetIdNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetIdNative(IntPtr r);

        /// <summary>
        /// The bool answers the request; the properties themselves arrive through
        /// onGetRoomPropertiesResult.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetRoomPropertiesNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomGetRoomPropertiesNative(IntPtr r, OnGetRoomPropertiesResult onGetRoomPropertiesResult);

        /// <summary>
        /// Here size is passed by value: it is the count that the matching Get call wrote through
        /// its ref parameter.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalCamerasFreecamerasArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalCamerasFreecamerasArrayNative(IntPtr obj, int size);

        /// <summary>
        /// The Get...ArrayNative helpers return a native pointer array and write its length into size.
        /// Each such array is released with the matching Free...ArrayNative and the same size.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalCamerasGetcamerasArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalCamerasGetcamerasArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// Returns void, so the selection can come back only through the cameras pointer. The
        /// matching vector helpers are DalmevelRoomVectorDalmevelLocalCameraAllocateNative and
        /// DeallocateNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalCamerasNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomGetSelectedLocalCamerasNative(IntPtr r, IntPtr cameras);

        /// <summary>
        /// Same by-value size rule as the camera Free helper.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalMicrophonesFreemicsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalMicrophonesFreemicsArrayNative(IntPtr obj, int size);

        /// <summary>
        /// After the call, size holds the element count. For three microphones, the entries are
        /// read at byte offsets 0, IntPtr.Size and 2 × IntPtr.Size of the returned array.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalMicrophonesGetmicsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalMicrophonesGetmicsArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// Microphone counterpart of DalmevelRoomGetSelectedLocalCamerasNative, with its own vector
        /// type.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalMicrophonesNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomGetSelectedLocalMicrophonesNative(IntPtr r, IntPtr mics);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalMonitorsFreemonitorsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalMonitorsFreemonitorsArrayNative(IntPtr obj, int size);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalMonitorsGetmonitorsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalMonitorsGetmonitorsArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// Monitor counterpart of the camera selection call; it is read out through the Getmonitors
        /// and Freemonitors pair just above.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalMonitorsNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomGetSelectedLocalMonitorsNative(IntPtr r, IntPtr monitors);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalRenderersFreerenderersArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalRenderersFreerenderersArrayNative(IntPtr obj, int size);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalRenderersGetrenderersArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalRenderersGetrenderersArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// Renderer counterpart of the camera selection call, with the Getrenderers and
        /// Freerenderers pair.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalRenderersNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomGetSelectedLocalRenderersNative(IntPtr r, IntPtr renderers);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalSpeakersFreespeakersArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalSpeakersFreespeakersArrayNative(IntPtr obj, int size);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalSpeakersGetspeakersArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalSpeakersGetspeakersArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// Speaker counterpart of the camera selection call, with the Getspeakers and Freespeakers
        /// pair.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalSpeakersNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomGetSelectedLocalSpeakersNative(IntPtr r, IntPtr speakers);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalWindowSharesFreewindowSharesArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalWindowSharesFreewindowSharesArrayNative(IntPtr obj, int size);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalWindowSharesGetwindowSharesArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetSelectedLocalWindowSharesGetwindowSharesArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// Window-share counterpart of the camera selection call, with the GetwindowShares and
        /// FreewindowShares pair.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetSelectedLocalWindowSharesNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomGetSelectedLocalWindowSharesNative(IntPtr r, IntPtr windowShares);

        /// <summary>
        /// The enum is returned as a 32-bit integer (I4). A value with no named member still
        /// converts; it just has no name.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetShowThrottleNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern Room.RoomShowThrottle DalmevelRoomGetShowThrottleNative(IntPtr r);

        /// <summary>
        /// An unsigned value in seconds, matching the seconds parameter of the setter.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetShowThrottleTimerIntervalNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint DalmevelRoomGetShowThrottleTimerIntervalNative(IntPtr r);

        /// <summary>
        /// An unsigned value, matching the percentage parameter of the setter.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetShowThrottleWindowSizeChangeThresholdNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint DalmevelRoomGetShowThrottleWindowSizeChangeThresholdNative(IntPtr r);

        /// <summary>
        /// stats is a native object pointer supplied by the caller. Since the return is only a
        /// bool, the statistics can come back only through that object.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetStatsNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomGetStatsNative(IntPtr r, IntPtr stats);

        /// <summary>
        /// Same I4 enum convention as the show-throttle getter.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetTypeNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern Room.RoomType DalmevelRoomGetTypeNative(IntPtr r);

        /// <summary>
        /// Returns the weak GCHandle stored by the Room constructor, or zero when no wrapper is
        /// registered. Public because User.cs looks up rooms through it.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelRoomGetUserDataNative(IntPtr obj);

        /// <summary>
        /// Returns the native user handle, not a managed object; the caller wraps it.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomGetUserNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomGetUserNative(IntPtr r);

        /// <summary>
        /// Takes only the room; it pairs with the show and resize statistics-dialog calls.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomHideStatisticsDialogNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomHideStatisticsDialogNative(IntPtr r);

        /// <summary>
        /// message is a caller-owned native string; the result comes through onInviteResult.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomInviteAllNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomInviteAllNative(IntPtr r, IntPtr message, OnInviteResult onInviteResult);

        /// <summary>
        /// userIds is a native string vector. The helpers for building it are
        /// DalmevelRoomVectorLmiStringAllocateNative and DalmevelRoomInviteNSetuserIdsArrayNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomInviteNNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomInviteNNative(IntPtr r, IntPtr userIds, IntPtr message, OnInviteResult onInviteResult);

        /// <summary>
        /// Copies size UTF-8 string pointers from objArray into the native string vector obj.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomInviteNSetuserIdsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomInviteNSetuserIdsArrayNative(IntPtr obj, IntPtr objArray, int size);

        /// <summary>
        /// Single-user form of the invite calls; userId and message are both caller-owned native
        /// strings.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomInviteNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomInviteNative(IntPtr r, IntPtr userId, IntPtr message, OnInviteResult onInviteResult);

        /// <summary>
        /// Returns a bool at once and takes no callback; the exit delegate was supplied to
        /// DalmevelRoomEnterNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomLeaveNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomLeaveNative(IntPtr r);

        /// <summary>
        /// searchText is a caller-owned native string, and index and pageSize are unsigned. Matches
        /// arrive through onMessageSearchResults as an array read with the Getrecords and
        /// Freerecords pair.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomMessageSearchNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomMessageSearchNative(IntPtr r, IntPtr searchText, uint index, uint pageSize, OnMessageSearchResults onMessageSearchResults);

        /// <summary>
        /// Frees the array returned by the GetselectedParticipants call; it takes that same count
        /// by value.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnDynamicParticipantChangedFreeselectedParticipantsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnDynamicParticipantChangedFreeselectedParticipantsArrayNative(IntPtr obj, int size);

        /// <summary>
        /// Reads the selected participants of the dynamic-participant callback as a pointer array;
        /// size receives the count.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnDynamicParticipantChangedGetselectedParticipantsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnDynamicParticipantChangedGetselectedParticipantsArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// Frees the history records array from the Getrecords call below, using the count that
        /// call wrote.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnGetHistoryResultsFreerecordsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnGetHistoryResultsFreerecordsArrayNative(IntPtr obj, int size);

        /// <summary>
        /// Reads the records of a history result as a pointer array, and writes the count into
        /// size.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnGetHistoryResultsGetrecordsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnGetHistoryResultsGetrecordsArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// The CStr accessors turn a native string argument of a callback into a C string pointer,
        /// which the callbacks then decode as UTF-8.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnInviteResultGetinviteeIdCStr", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnInviteResultGetinviteeIdCStr(IntPtr inviteeId);

        /// <summary>
        /// Frees the search records array, using the count written by the matching Getrecords call.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnMessageSearchResultsFreerecordsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnMessageSearchResultsFreerecordsArrayNative(IntPtr obj, int size);

        /// <summary>
        /// Reads the records of a message-search result as a pointer array, and writes the count
        /// into size.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnMessageSearchResultsGetrecordsArrayNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnMessageSearchResultsGetrecordsArrayNative(IntPtr obj, ref int size);

        /// <summary>
        /// Takes the moderation callback's userContext argument and returns a C string pointer,
        /// which can be decoded with Marshal.PtrToStringUTF8.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnModerationResultGetuserContextCStr", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnModerationResultGetuserContextCStr(IntPtr userContext);

        /// <summary>
        /// Each role-change result callback has its own userContext accessor, so the accessor used
        /// must match the callback that received the value.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnRemoveRoleChangeAuthorizationResultGetuserContextCStr", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnRemoveRoleChangeAuthorizationResultGetuserContextCStr(IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnRequestRoleChangeResultGetuserContextCStr", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnRequestRoleChangeResultGetuserContextCStr(IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomOnSetRoleChangeAuthorizationResultGetuserContextCStr", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomOnSetRoleChangeAuthorizationResultGetuserContextCStr(IntPtr userContext);

        /// <summary>
        /// Four delegates in the order received, acknowledged, read, typing. All four are held in
        /// fields, because the registration outlives this call.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterMessageEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterMessageEventListenerNative(IntPtr r, OnMessageReceived onMessageReceived, OnMessageAcknowledged onMessageAcknowledged, OnMessageRead onMessageRead, OnMessageTypingIndication onMessageTypingIndication);

        /// <summary>
        /// One delegate. The matching removal is
        /// DalmevelRoomUnRegisterModerationResultEventListenerNative, whose name is spelled with a
        /// capital R.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterModerationResultEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterModerationResultEventListenerNative(IntPtr r, OnModerationResult onModerationResult);

        /// <summary>
        /// Four delegates: joined, left, dynamic participant changed, loudest participant changed.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterParticipantEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterParticipantEventListenerNative(IntPtr r, OnParticipantJoined onParticipantJoined, OnParticipantLeft onParticipantLeft, OnDynamicParticipantChanged onDynamicParticipantChanged, OnLoudestParticipantChanged onLoudestParticipantChanged);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterPipEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterPipEventListenerNative(IntPtr r, OnPipLocationChanged onPipLocationChanged);

        /// <summary>
        /// Uses the RecorderInCall delegate type, the only callback type here without an On prefix.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterRecorderInCallEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterRecorderInCallEventListenerNative(IntPtr r, RecorderInCall recorderInCall);

        /// <summary>
        /// Two delegates: available resources first, maximum remote sources second.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterResourceManagerEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterResourceManagerEventListenerNative(IntPtr r, OnAvailableResourcesChanged onAvailableResourcesChanged, OnMaxRemoteSourcesChanged onMaxRemoteSourcesChanged);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterRoomPropertiesEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterRoomPropertiesEventListenerNative(IntPtr r, OnRoomPropertiesChanged onRoomPropertiesChanged);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterSubjectEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterSubjectEventListenerNative(IntPtr r, OnSetSubject onSetSubject);

        /// <summary>
        /// The support-changed delegate comes before the started delegate, which is the reverse of
        /// the field order.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRegisterUnprocessedAudioEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRegisterUnprocessedAudioEventListenerNative(IntPtr r, OnUnprocessedAudioSupportChanged onUnprocessedAudioSupportChanged, OnUnprocessedAudioStarted onUnprocessedAudioStarted);

        /// <summary>
        /// Takes only the room and returns a bool; no callback is passed.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRejectIncomingNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRejectIncomingNative(IntPtr r);

        /// <summary>
        /// Each Remove call takes the native device handle that was added, and has no removeOthers
        /// flag.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveLocalCameraNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomRemoveLocalCameraNative(IntPtr r, IntPtr localCamera);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveLocalMicrophoneNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomRemoveLocalMicrophoneNative(IntPtr r, IntPtr localMicrophone);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveLocalMonitorNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomRemoveLocalMonitorNative(IntPtr r, IntPtr localMonitor);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveLocalRendererNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomRemoveLocalRendererNative(IntPtr r, IntPtr localRenderer);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveLocalSpeakerNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomRemoveLocalSpeakerNative(IntPtr r, IntPtr localSpeaker);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveLocalWindowShareNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomRemoveLocalWindowShareNative(IntPtr r, IntPtr localWindowShare);

        /// <summary>
        /// role crosses as a 32-bit enum. Both this request and its result callback carry a
        /// userContext, and the callback's copy is read with the matching accessor.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveRoleChangeAuthorizationNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRemoveRoleChangeAuthorizationNative(IntPtr r, [MarshalAs(UnmanagedType.I4)] Room.Role role, OnRemoveRoleChangeAuthorizationResult onRemoveRoleChangeAuthorizationResult, IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveVirtualVideoSourceNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomRemoveVirtualVideoSourceNative(IntPtr r, IntPtr virtualVideoSource);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRemoveVirtualWindowShareNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomRemoveVirtualWindowShareNative(IntPtr r, IntPtr virtualWindowShare);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomReportLocalParticipantOnJoinedNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomReportLocalParticipantOnJoinedNative(IntPtr r, bool reportLocalParticipant);

        /// <summary>
        /// No callback is passed, so the userContext pointer is the only per-request value handed
        /// over. The other silence and revoke calls repeat this shape.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRequestAudioSilenceForAllNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRequestAudioSilenceForAllNative(IntPtr r, IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRequestAudioSilenceForParticipantNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRequestAudioSilenceForParticipantNative(IntPtr r, IntPtr userId, IntPtr userContext);

        /// <summary>
        /// newRole crosses as an I4 enum and auth as a caller-owned native string; the result comes
        /// through onRequestRoleChangeResult.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRequestRoleChangeNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRequestRoleChangeNative(IntPtr r, [MarshalAs(UnmanagedType.I4)] Room.Role newRole, IntPtr auth, OnRequestRoleChangeResult onRequestRoleChangeResult, IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRequestVideoSilenceForAllNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRequestVideoSilenceForAllNative(IntPtr r, IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRequestVideoSilenceForParticipantNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRequestVideoSilenceForParticipantNative(IntPtr r, IntPtr userId, IntPtr userContext);

        /// <summary>
        /// Width and height are signed 32-bit, unlike the unsigned sizes taken by
        /// DalmevelRoomSetDynamicGenerationPositionNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomResizeStatisticsDialogNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomResizeStatisticsDialogNative(IntPtr r, int width, int height);

        /// <summary>
        /// revoke selects the direction, so one entry point serves both values. The per-participant
        /// form only adds userId.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRevokeAudioForAllNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRevokeAudioForAllNative(IntPtr r, bool revoke, IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRevokeAudioForParticipantNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRevokeAudioForParticipantNative(IntPtr r, IntPtr userId, bool revoke, IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRevokeVideoForAllNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRevokeVideoForAllNative(IntPtr r, bool revoke, IntPtr userContext);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomRevokeVideoForParticipantNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomRevokeVideoForParticipantNative(IntPtr r, IntPtr userId, bool revoke, IntPtr userContext);

        /// <summary>
        /// messageId is the same signed 64-bit id type used by DalmevelRoomGetHistoryByIdNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSendMessageAcknowledgedNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSendMessageAcknowledgedNative(IntPtr r, long messageId);

        /// <summary>
        /// message is a caller-owned native string, and the bool is the only result.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSendMessageNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSendMessageNative(IntPtr r, IntPtr message);

        /// <summary>
        /// The typing state is an enum declared in ChatMessage and crosses as I4.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSendMessageTypingIndicationNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSendMessageTypingIndicationNative(IntPtr r, [MarshalAs(UnmanagedType.I4)] ChatMessage.ChatMessageTypingIndication typingIndication);

        /// <summary>
        /// x and y are signed, so a position can be negative, while generation, width and height
        /// are unsigned. frameInterval is unsigned 64-bit.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetDynamicGenerationPositionNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSetDynamicGenerationPositionNative(IntPtr r, uint generation, int x, int y, uint width, uint height, ulong frameInterval);

        /// <summary>
        /// renderer is a native renderer handle, passed as is.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetDynamicLocalRendererNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSetDynamicLocalRendererNative(IntPtr r, IntPtr renderer);

        /// <summary>
        /// Returns void, so the result is seen only through onSetFavoriteResult.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetFavoriteNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomSetFavoriteNative(IntPtr r, bool isFavorite, OnSetFavoriteResult onSetFavoriteResult);

        /// <summary>
        /// count is unsigned. The audio and video source limits return bool, while the bit-rate
        /// setters below return void.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetMaxAudioSourcesNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSetMaxAudioSourcesNative(IntPtr r, uint count);

        /// <summary>
        /// bitRate is unsigned 32-bit, so its range is 0 to 4294967295, and nothing is returned.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetMaxReceiveBitRateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomSetMaxReceiveBitRateNative(IntPtr r, uint bitRate);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetMaxSendBitRateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomSetMaxSendBitRateNative(IntPtr r, uint bitRate);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetMaxVideoSourcesNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSetMaxVideoSourcesNative(IntPtr r, uint count);

        /// <summary>
        /// role crosses as an I4 enum and auth as a native string. The callback's userContext is
        /// read with DalmevelRoomOnSetRoleChangeAuthorizationResultGetuserContextCStr.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetRoleChangeAuthorizationNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSetRoleChangeAuthorizationNative(IntPtr r, [MarshalAs(UnmanagedType.I4)] Room.Role role, IntPtr auth, OnSetRoleChangeAuthorizationResult onSetRoleChangeAuthorizationResult, IntPtr userContext);

        /// <summary>
        /// roomProperties is a native object pointer; the outcome arrives through
        /// onSetRoomPropertiesResult.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetRoomPropertiesNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSetRoomPropertiesNative(IntPtr r, IntPtr roomProperties, OnSetRoomPropertiesResult onSetRoomPropertiesResult);

        /// <summary>
        /// The enum crosses as I4, matching the getter, so a value read and then written back keeps
        /// its integer form.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetShowThrottleNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomSetShowThrottleNative(IntPtr r, [MarshalAs(UnmanagedType.I4)] Room.RoomShowThrottle t);

        /// <summary>
        /// An unsigned interval in seconds, read back by
        /// DalmevelRoomGetShowThrottleTimerIntervalNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetShowThrottleTimerIntervalNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomSetShowThrottleTimerIntervalNative(IntPtr r, uint seconds);

        /// <summary>
        /// An unsigned percentage, read back by
        /// DalmevelRoomGetShowThrottleWindowSizeChangeThresholdNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetShowThrottleWindowSizeChangeThresholdNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomSetShowThrottleWindowSizeChangeThresholdNative(IntPtr r, uint percentage);

        /// <summary>
        /// subject is a caller-owned native string. The OnSetSubject delegate belongs to the
        /// subject listener registration, not to this call.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetSubjectNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomSetSubjectNative(IntPtr r, IntPtr subject);

        /// <summary>
        /// Stores a GCHandle as the room's user data; Dispose resets it to zero.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomSetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelRoomSetUserDataNative(IntPtr obj, IntPtr userData);

        /// <summary>
        /// Shows the dialog that the hide and resize calls act on.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomShowStatisticsDialogNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomShowStatisticsDialogNative(IntPtr r);

        /// <summary>
        /// The capital R in UnRegister differs from the other Unregister names. EntryPoint must
        /// match the exported symbol exactly, because the lookup is case-sensitive.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnRegisterModerationResultEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnRegisterModerationResultEventListenerNative(IntPtr r);

        /// <summary>
        /// Counterpart of DalmevelRoomRegisterMessageEventListenerNative. It takes no delegate
        /// argument, only the room.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnregisterMessageEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnregisterMessageEventListenerNative(IntPtr r);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnregisterParticipantEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnregisterParticipantEventListenerNative(IntPtr r);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnregisterPipEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnregisterPipEventListenerNative(IntPtr r);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnregisterRecorderInCallEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnregisterRecorderInCallEventListenerNative(IntPtr r);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnregisterResourceManagerEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnregisterResourceManagerEventListenerNative(IntPtr r);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnregisterRoomPropertiesEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnregisterRoomPropertiesEventListenerNative(IntPtr r);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnregisterSubjectEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnregisterSubjectEventListenerNative(IntPtr r);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomUnregisterUnprocessedAudioEventListenerNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelRoomUnregisterUnprocessedAudioEventListenerNative(IntPtr r);

        /// <summary>
        /// The Vector...AllocateNative helpers create an empty native vector; Vector...DeallocateNative
        /// frees it.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalCameraAllocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomVectorDalmevelLocalCameraAllocateNative();

        /// <summary>
        /// Frees a vector made by the matching Allocate helper. Each device type has its own pair,
        /// and the two halves must not be mixed across types.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalCameraDeallocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomVectorDalmevelLocalCameraDeallocateNative(IntPtr param);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalMicrophoneAllocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomVectorDalmevelLocalMicrophoneAllocateNative();

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalMicrophoneDeallocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomVectorDalmevelLocalMicrophoneDeallocateNative(IntPtr param);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalMonitorAllocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomVectorDalmevelLocalMonitorAllocateNative();

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalMonitorDeallocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomVectorDalmevelLocalMonitorDeallocateNative(IntPtr param);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalRendererAllocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomVectorDalmevelLocalRendererAllocateNative();

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalRendererDeallocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomVectorDalmevelLocalRendererDeallocateNative(IntPtr param);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalSpeakerAllocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomVectorDalmevelLocalSpeakerAllocateNative();

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalSpeakerDeallocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomVectorDalmevelLocalSpeakerDeallocateNative(IntPtr param);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalWindowShareAllocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomVectorDalmevelLocalWindowShareAllocateNative();

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorDalmevelLocalWindowShareDeallocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomVectorDalmevelLocalWindowShareDeallocateNative(IntPtr param);

        /// <summary>
        /// The string-vector pair, whose vector type matches the userIds argument of
        /// DalmevelRoomInviteNNative.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorLmiStringAllocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelRoomVectorLmiStringAllocateNative();

        [DllImport("libEvdaFen", EntryPoint = "DalmevelRoomVectorLmiStringDeallocateNative", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelRoomVectorLmiStringDeallocateNative(IntPtr param);

        #endregion
    }
}
