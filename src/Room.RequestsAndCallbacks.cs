namespace EvdaFen
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections.Generic;

	/// <summary>
	/// Room is a collaboration space, where multiple endpoints can publish and subscribe to audio and
	/// video streams. Use {@link #Enter} to enter the Room with or without a media-window. When the
	/// media-window is not present viewing and sending remote media streams is possible through the
	/// Dynamic API's To enter the Room with a media-window, {@link Room} creates the {@link Application}'s
	/// main window by using the provided {@link Windows.Window} view, and attaches the media surface
	/// to it. This allows Room to manage the layout of the remote media.
	/// </summary>
	public partial class Room : System.IDisposable
	{
		/// <summary>
		/// Remove virtual video source
		/// </summary>
		/// <param name="virtualVideoSource"> a new virtual video source to be removed</param>
		public void RemoveVirtualVideoSource(VirtualVideoSource virtualVideoSource)
		{
			DalmevelRoomRemoveVirtualVideoSourceNative(objPtr, (virtualVideoSource != null) ? virtualVideoSource.GetObjectPtr() : IntPtr.Zero);
		}

		/// <summary>
		/// Remove virtual window share for given room
		/// </summary>
		/// <param name="virtualWindowShare"> a new virtual window share to be removed</param>
		public void RemoveVirtualWindowShare(VirtualWindowShare virtualWindowShare)
		{
			DalmevelRoomRemoveVirtualWindowShareNative(objPtr, (virtualWindowShare != null) ? virtualWindowShare.GetObjectPtr() : IntPtr.Zero);
		}

		/// <summary>
		/// Configure reportLocalParticipant setting from the Endpoint. Refer
		/// to VC_EP_084 if the application wants to configure the setting
		/// at the endpoint level.
		/// </summary>
		/// <param name="reportLocalParticipant">Report the local participant.</param>
		/// <returns>
		/// True if the request succeeded, and false otherwise.
		/// </returns>
		public bool ReportLocalParticipantOnJoined(bool reportLocalParticipant)
		{
			return DalmevelRoomReportLocalParticipantOnJoinedNative(objPtr, reportLocalParticipant);
		}

		/// <summary>
		/// Request all participants in this Room be muted.
		/// </summary>
		/// <remarks>
		/// Only Moderators are allowed to request that all participants be muted.
		/// 
		/// This API is non-blocking, and after the mute action is Moderated for all
		/// participants the Moderation Result Event {@link IRegisterModerationResultEventListener}
		/// is invoked.
		/// 
		/// The mute request is broadcast to all participants and the Local Participant's Peer is NOT muted.
		/// </remarks>
		/// <param name="userContext">Context to be associated with this request</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected.
		/// </returns>
		public bool RequestAudioSilenceForAll(string userContext)
		{
            // A null context is sent as an empty string, so the native side always receives a
            // valid UTF-8 buffer. The buffer is freed right after the call returns, so it lives
            // only for the duration of that call.
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			bool result = DalmevelRoomRequestAudioSilenceForAllNative(objPtr, NativeLib_userContext);
			// Freed with FreeHGlobal, which matches the allocator MarshalManagedToNative is paired
			// with throughout this class. It runs after the native call because the pointer must
			// stay valid while that call reads it.
			Marshal.FreeHGlobal(NativeLib_userContext);
			return result;
		}

		/// <summary>
		/// Request participant be muted.
		/// </summary>
		/// <remarks>
		/// Only Moderators have the ability to request that a participant be muted.
		/// 
		/// This API is non-blocking, and after the mute action is Moderated for the participant
		/// the Moderation Result Event {@link IRegisterModerationResultEventListener}
		/// is invoked.
		/// 
		/// The mute request is is sent to a single participant. If the participant is the Local
		/// Participant the Peer associated for that video is muted. Otherwise the remote endpoint is
		/// requested to mute their Peer.
		/// 
		/// The mute indication for a participant can be withdrawn for everyone after this API is called,
		/// by calling the {@link #UnRequestAudioSilenceForAll} or {@link #UnRequestAudioSilenceForParticipant} methods.
		/// </remarks>
		/// <param name="userId">Participant's User UUID</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected, or the user id is invalid.
		/// </returns>
		/// <param name="userContext">Context to be associated with this request</param>
		public bool RequestAudioSilenceForParticipant(string userId, string userContext)
		{
            // Both strings are marshalled before the call, and each null is replaced by an empty
            // string. A null userId therefore reaches the native side as "" rather than as a null
            // pointer.
            IntPtr NativeLib_userId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			bool result = DalmevelRoomRequestAudioSilenceForParticipantNative(objPtr, NativeLib_userId, NativeLib_userContext);
			// The buffers are released in the reverse order of allocation. Each buffer is
			// independent, so the order is not required, but both frees must follow the native
			// call.
			Marshal.FreeHGlobal(NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userId);
			return result;
		}

		/// <summary>
		/// Request Role Change
		/// </summary>
		/// <param name="newRole">Role requested to change to</param>
		/// <param name="auth">optional entity authorization to be included with the request, may be null</param>
		/// <param name="iIRequestRoleChange">Interface to associate with this call</param>
		/// <param name="userContext">Context to be associated with this request</param>
		public bool RequestRoleChange(Role newRole, RoleAuthorization auth, IRequestRoleChange _iIRequestRoleChange, string userContext)
		{
			// The listener is stored on the instance so the result callback can find it through
			// the room's user data. A second call before the first result arrives replaces it, and
			// both results then go to the newer listener.
			_mIRequestRoleChange = _iIRequestRoleChange;
			// The delegate is kept in a field rather than a local because the native layer keeps
			// its function pointer for a later callback. Without a managed reference the garbage
			// collector could collect the delegate before the result arrives.
			_mOnRequestRoleChangeResult = new OnRequestRoleChangeResult(OnRequestRoleChangeResultDelegate);
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			// A null authorization is passed as IntPtr.Zero, which is how "no authorization"
			// reaches the native side.
			bool result = DalmevelRoomRequestRoleChangeNative(objPtr, newRole, (auth != null) ? auth.GetObjectPtr() : IntPtr.Zero, _mOnRequestRoleChangeResult, NativeLib_userContext);
			// Only the context string is freed here. The callback delegate stays referenced by its
			// field, and the authorization object stays owned by the caller.
			Marshal.FreeHGlobal(NativeLib_userContext);
			return result;
		}

		/// <summary>
		/// Request all participants in this Room be hidden.
		/// </summary>
		/// <remarks>
		/// Only Moderators are allowed to request that all participants be hidden.
		/// 
		/// This API is non-blocking, and after the hide action is Moderated for all
		/// participants the Moderation Result Event {@link IRegisterModerationResultEventListener}
		/// is invoked.
		/// 
		/// The hide request is broadcast to all participants, and the Local Participant's Peer is NOT hidden.
		/// </remarks>
		/// <param name="userContext">Context to be associated with this request</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected.
		/// </returns>
		public bool RequestVideoSilenceForAll(string userContext)
		{
            // Same pattern as the audio variant: null becomes an empty context, and the buffer is
            // valid only during the call.
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			bool result = DalmevelRoomRequestVideoSilenceForAllNative(objPtr, NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userContext);
			return result;
		}

		/// <summary>
		/// Request participant be hidden.
		/// </summary>
		/// <remarks>
		/// Only Moderators have the ability to request that a participant be hidden.
		/// 
		/// This API is non-blocking, and after the hide action is Moderated for the participant
		/// the Moderation Result Event {@link IRegisterModerationResultEventListener}
		/// is invoked.
		/// 
		/// The hide request is is sent to a single participant. If the participant is the Local
		/// Participant the Peer associated for that video is hidden. Otherwise the remote endpoint is
		/// requested to hide their Peer.
		/// 
		/// The hide indication for a participant can be withdrawn for everyone after this API is called,
		/// by calling the {@link #UnRequestVideoSilenceForAll} or {@link #UnRequestVideoSilenceForParticipant} methods.
		/// </remarks>
		/// <param name="userContext">Context to be associated with this request</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected, or the user id is invalid.
		/// </returns>
		/// <param name="userId">Participant's User UUID</param>
		public bool RequestVideoSilenceForParticipant(string userId, string userContext)
		{
            // Participant id and context are marshalled separately. Each allocation is matched by
            // one FreeHGlobal below.
            IntPtr NativeLib_userId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			bool result = DalmevelRoomRequestVideoSilenceForParticipantNative(objPtr, NativeLib_userId, NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userId);
			return result;
		}

		/// <summary>
		/// Resize the statistics dialog
		/// </summary>
		/// <param name="width">new width</param>
		/// <param name="height">new height</param>
		public void ResizeStatisticsDialog(int width, int height)
		{
			DalmevelRoomResizeStatisticsDialogNative(objPtr, width, height);
		}

		/// <summary>
		/// Revoke audio silence for all participants
		/// </summary>
		/// <param name="revoke">Indicate request to silence all participants gets revoked or not</param>
		/// <param name="userContext">Context to be associated with this request</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected.
		/// </returns>
		public bool RevokeAudioForAll(bool revoke, string userContext)
		{
            // The revoke flag passes through unchanged. Only the context needs marshalling and
            // freeing.
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			bool result = DalmevelRoomRevokeAudioForAllNative(objPtr, revoke, NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userContext);
			return result;
		}

		/// <summary>
		/// Revoke audio silence for a participant
		/// </summary>
		/// <param name="userId">the UUID of the participant whose request need to be revoked</param>
		/// <param name="revoke">Indicate request to silence the participant gets revoked or or not</param>
		/// <param name="userContext">Context to be associated with this request</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected.
		/// </returns>
		public bool RevokeAudioForParticipant(string userId, bool revoke, string userContext)
		{
            // Both strings are marshalled, and a null id is sent as an empty string.
            IntPtr NativeLib_userId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			bool result = DalmevelRoomRevokeAudioForParticipantNative(objPtr, NativeLib_userId, revoke, NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userId);
			return result;
		}

		/// <summary>
		/// Revoke video silence for all participants
		/// </summary>
		/// <param name="revoke">Indicate request to silence all participants gets revoked or not</param>
		/// <param name="userContext">Context to be associated with this request</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected.
		/// </returns>
		public bool RevokeVideoForAll(bool revoke, string userContext)
		{
            // This mirrors RevokeAudioForAll for video. The context buffer is freed as soon as the
            // native call returns.
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			bool result = DalmevelRoomRevokeVideoForAllNative(objPtr, revoke, NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userContext);
			return result;
		}

		/// <summary>
		/// Revoke video silence for a participant
		/// </summary>
		/// <param name="userId">the UUID of the participant whose request need to be revoked</param>
		/// <param name="revoke">Indicate request to silence the participant gets revoked or or not</param>
		/// <param name="userContext">Context to be associated with this request</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected.
		/// </returns>
		public bool RevokeVideoForParticipant(string userId, bool revoke, string userContext)
		{
            // This mirrors RevokeAudioForParticipant for video, with the same allocation and free
            // order.
            IntPtr NativeLib_userId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			bool result = DalmevelRoomRevokeVideoForParticipantNative(objPtr, NativeLib_userId, revoke, NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userContext);
			Marshal.FreeHGlobal(NativeLib_userId);
			return result;
		}

		/// <summary>
		/// Send a Message to this room.
		/// </summary>
		/// <remarks>
		/// Message shall be broadcasted to the other Participants.
		/// 
		/// This API is non-blocking. If without error - it receives {@link IRegisterMessageEventListener}
		/// callback for each Participant in the Room.
		/// </remarks>
		/// <param name="message">Message body UTF-8 encoded.</param>
		/// <returns>
		/// Return true if the request was successfully sent, or false if the
		/// Endpoint or Connector has already disconnected, or the message is empty, null or bigger than 2000 chars.
		/// </returns>
		public bool SendMessage(string message)
		{
            // A null message is turned into an empty string here, so the documented rejection of
            // null messages comes from the native result, not from an exception.
            IntPtr NativeLib_message = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(message ?? string.Empty);
			bool result = DalmevelRoomSendMessageNative(objPtr, NativeLib_message);
			// The message buffer is released immediately after the send request returns.
			Marshal.FreeHGlobal(NativeLib_message);
			return result;
		}

		/// <summary>
		/// Acknowledge a Message in the room.
		/// </summary>
		/// <param name="messageId">Message ID received {@link IRegisterMessageEventListener#OnMessageReceived}</param>
		/// <returns>
		/// True if acknowledged, or False if the Endpoint or Connector has already disconnected.
		/// </returns>
		public bool SendMessageAcknowledged(long messageId)
		{
			return DalmevelRoomSendMessageAcknowledgedNative(objPtr, messageId);
		}

		/// <summary>
		/// Set whether the user is composing a message to the room.
		/// </summary>
		/// <param name="typingIndication">Whether the local user is typing {@link ChatMessage#ChatMessageTypingIndication}</param>
		/// <returns>
		/// True if the message was queued to be sent, or false if the Endpoint or Connector has already disconnected.
		/// </returns>
		public bool SendMessageTypingIndication(ChatMessage.ChatMessageTypingIndication typingIndication)
		{
			return DalmevelRoomSendMessageTypingIndicationNative(objPtr, typingIndication);
		}

		/// <summary>
		/// Set the video dynamic generation position
		/// </summary>
		/// <param name="generation">Dynamic Generation</param>
		/// <param name="x">X Position</param>
		/// <param name="y">Y Position</param>
		/// <param name="width">Output width</param>
		/// <param name="height">Output height</param>
		/// <param name="frameInterval">Frame Interval - between frames, beginning of one frame to the beginning of another</param>
		public bool SetDynamicGenerationPosition(uint generation, int x, int y, uint width, uint height, ulong frameInterval)
		{
			return DalmevelRoomSetDynamicGenerationPositionNative(objPtr, generation, x, y, width, height, frameInterval);
		}

		/// <summary>
		/// Set the dynamic LocalRenderer
		/// </summary>
		/// <param name="renderer">Renderer</param>
		public bool SetDynamicLocalRenderer(LocalRenderer renderer)
		{
			return DalmevelRoomSetDynamicLocalRendererNative(objPtr, (renderer != null) ? renderer.GetObjectPtr() : IntPtr.Zero);
		}

		/// <summary>
		/// Set the room favorite
		/// </summary>
		/// <param name="isFavorite">boolean indicating whether or not the room is favorite or not</param>
		/// <param name="iISetFavorite">Interface to associate with this call</param>
		public void SetFavorite(bool isFavorite, ISetFavorite _iISetFavorite)
		{
			// Stored before the native call so the listener is already in place if the result
			// arrives quickly.
			_mISetFavorite = _iISetFavorite;
			// Kept in a field for the same reason as the other result delegates. The native side
			// calls it after SetFavorite returns.
			_mOnSetFavoriteResult = new OnSetFavoriteResult(OnSetFavoriteResultDelegate);
			DalmevelRoomSetFavoriteNative(objPtr, isFavorite, _mOnSetFavoriteResult);
		}

		/// <summary>
		/// Set max audio sources
		/// </summary>
		/// <param name="count">Number of audio sources</param>
		public bool SetMaxAudioSources(uint count)
		{
			return DalmevelRoomSetMaxAudioSourcesNative(objPtr, count);
		}

		/// <summary>
		/// Set Max Receive Bitrate
		/// </summary>
		/// <param name="bitRate">in kilobits per second of the maximum bandwidth the room should use to receive video and data</param>
		public void SetMaxReceiveBitRate(uint bitRate)
		{
			DalmevelRoomSetMaxReceiveBitRateNative(objPtr, bitRate);
		}

		/// <summary>
		/// Set Max Send Bitrate
		/// </summary>
		/// <param name="bitRate">in kilobits per second of the maximum bandwidth the room should use to transmit video and data</param>
		public void SetMaxSendBitRate(uint bitRate)
		{
			DalmevelRoomSetMaxSendBitRateNative(objPtr, bitRate);
		}

		/// <summary>
		/// Set max video sources
		/// </summary>
		/// <param name="count">Number of video sources</param>
		public bool SetMaxVideoSources(uint count)
		{
			return DalmevelRoomSetMaxVideoSourcesNative(objPtr, count);
		}

		/// <summary>
		/// Set Role Change Authorization
		/// </summary>
		/// <param name="role">Role to set authorization for</param>
		/// <param name="auth">authorization roomkey or null to clear any previously set</param>
		/// <param name="iISetRoleChangeAuthorization">Interface to associate with this call</param>
		/// <param name="userContext">Context to be associated with this request</param>
		/// <returns>Return True if successful, otherwise false</returns>
		public bool SetRoleChangeAuthorization(Role role, RoleAuthorization auth, ISetRoleChangeAuthorization _iISetRoleChangeAuthorization, string userContext)
		{
			// The listener and delegate are both kept on the instance before the request is sent.
			// The delegate must outlive this call because native code invokes it later.
			_mISetRoleChangeAuthorization = _iISetRoleChangeAuthorization;
			_mOnSetRoleChangeAuthorizationResult = new OnSetRoleChangeAuthorizationResult(OnSetRoleChangeAuthorizationResultDelegate);
            IntPtr NativeLib_userContext = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userContext ?? string.Empty);
			// Passing IntPtr.Zero for a null auth is how a previously set authorization is
			// cleared.
			bool result = DalmevelRoomSetRoleChangeAuthorizationNative(objPtr, role, (auth != null) ? auth.GetObjectPtr() : IntPtr.Zero, _mOnSetRoleChangeAuthorizationResult, NativeLib_userContext);
			// Only the context buffer is owned by this method, so it is the only thing freed.
			Marshal.FreeHGlobal(NativeLib_userContext);
			return result;
		}

		/// <summary>
		/// Set the Room properties with a set of options for the room.
		/// </summary>
		/// <remarks>
		/// This method is intended to set configuration options for the
		/// room and all the Participants of the room including the Local
		/// Participant. A few examples are the routing optimization
		/// rule, indicating a Dedicated Video Proxy to be used,
		/// indicating a list of codecs to be disabled, configuring
		/// the Hybrid Dynamics etc.
		/// 
		/// To get the current room properties, see
		/// {@link #GetRoomProperties GetRoomProperties} API.
		/// 
		/// </remarks>
		/// <param name="roomProperties">Room configuration options</param>
		/// <param name="iISetRoomProperties">Interface to associate with this call</param>
		/// <returns>True if the request was placed. A response will be
		/// issued to the completed in the callback</returns>
		public bool SetRoomProperties(RoomProperties roomProperties, ISetRoomProperties _iISetRoomProperties)
		{
			// The listener is set first so a result that arrives during the native call is not
			// lost.
			_mISetRoomProperties = _iISetRoomProperties;
			_mOnSetRoomPropertiesResult = new OnSetRoomPropertiesResult(OnSetRoomPropertiesResultDelegate);
			// A null RoomProperties becomes IntPtr.Zero, and the returned value is the native
			// call's result.
			return DalmevelRoomSetRoomPropertiesNative(objPtr, (roomProperties != null) ? roomProperties.GetObjectPtr() : IntPtr.Zero, _mOnSetRoomPropertiesResult);
		}

		/// <summary>
		/// Set the Room Show Throttle
		/// </summary>
		/// <param name="t">Throttle setting</param>
		public void SetShowThrottle(RoomShowThrottle t)
		{
			DalmevelRoomSetShowThrottleNative(objPtr, t);
		}

		/// <summary>
		/// Set the Room Show Throttle Timer Interval
		/// </summary>
		/// <param name="seconds">Time interval in seconds</param>
		public void SetShowThrottleTimerInterval(uint seconds)
		{
			DalmevelRoomSetShowThrottleTimerIntervalNative(objPtr, seconds);
		}

		/// <summary>
		/// Set the Room Show Throttle Window Size Change Threshold
		/// </summary>
		/// <param name="percentage">Window Size Change Threshold (%)</param>
		public void SetShowThrottleWindowSizeChangeThreshold(uint percentage)
		{
			DalmevelRoomSetShowThrottleWindowSizeChangeThresholdNative(objPtr, percentage);
		}

		/// <summary>
		/// Set the room subject
		/// </summary>
		/// <param name="subject">subject to set</param>
		public bool SetSubject(string subject)
		{
            // A null subject is sent as an empty string. The buffer is freed after the call.
            IntPtr NativeLib_subject = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(subject ?? string.Empty);
			bool result = DalmevelRoomSetSubjectNative(objPtr, NativeLib_subject);
			Marshal.FreeHGlobal(NativeLib_subject);
			return result;
		}

		/// <summary>
		/// Show the statistics dialog
		/// </summary>
		public void ShowStatisticsDialog()
		{
			DalmevelRoomShowStatisticsDialogNative(objPtr);
		}

		/// <summary>
		/// Unregister moderation result event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnRegisterModerationResultEventListener()
		{
			return DalmevelRoomUnRegisterModerationResultEventListenerNative(objPtr);
		}

		/// <summary>
		/// Unregister message event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnregisterMessageEventListener()
		{
			return DalmevelRoomUnregisterMessageEventListenerNative(objPtr);
		}

		/// <summary>
		/// Unregister participant event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnregisterParticipantEventListener()
		{
			return DalmevelRoomUnregisterParticipantEventListenerNative(objPtr);
		}

		/// <summary>
		/// Unregister Picture-and-Picture event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnregisterPipEventListener()
		{
			return DalmevelRoomUnregisterPipEventListenerNative(objPtr);
		}

		/// <summary>
		/// Unregister recorder in call event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnregisterRecorderInCallEventListener()
		{
			return DalmevelRoomUnregisterRecorderInCallEventListenerNative(objPtr);
		}

		/// <summary>
		/// Unregister resource manager event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnregisterResourceManagerEventListener()
		{
			return DalmevelRoomUnregisterResourceManagerEventListenerNative(objPtr);
		}

		/// <summary>
		/// Unregister room properties event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnregisterRoomPropertiesEventListener()
		{
			return DalmevelRoomUnregisterRoomPropertiesEventListenerNative(objPtr);
		}

		/// <summary>
		/// Unregister subject event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnregisterSubjectEventListener()
		{
			return DalmevelRoomUnregisterSubjectEventListenerNative(objPtr);
		}

		/// <summary>
		/// Unregister unprocessed audio event listener from this room.
		/// </summary>
		/// <returns>True if unregistration succeeded, false otherwise.</returns>
		public bool UnregisterUnprocessedAudioEventListener()
		{
			return DalmevelRoomUnregisterUnprocessedAudioEventListenerNative(objPtr);
		}

		/// <summary>
		/// Static callback invoked by native code. The managed Room is recovered from the native
		/// room's user data, which holds a GCHandle to the wrapper.
		/// </summary>
		private static void OnAvailableResourcesChangedDelegate(IntPtr room, uint cpuEncode, uint cpuDecode, uint bandwidthSend, uint bandwidthReceive)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				// Zero user data means no managed wrapper is attached to this native room. A fresh
				// wrapper is built so the call can still be routed. That wrapper has no listeners
				// of its own, so nothing is forwarded in that case.
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					// Non-zero user data is converted back to a GCHandle, and its Target is the
					// Room instance that registered the listeners.
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			// A listener is optional. When none is registered the event is dropped.
			if (roomCSObj._mIRegisterResourceManagerEventListener != null)
			{
				roomCSObj._mIRegisterResourceManagerEventListener.OnAvailableResourcesChanged(cpuEncode, cpuDecode, bandwidthSend, bandwidthReceive);
			}
		}

		/// <summary>
		/// Native callback for a delete request. The Room lookup follows the same user-data rule as
		/// the other callbacks.
		/// </summary>
		private static void OnDeleteResultDelegate(IntPtr room, RoomDeleteResult result)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIDelete != null)
			{
				roomCSObj._mIDelete.OnDeleteResult(result);
			}
		}

		/// <summary>
		/// Native callback that delivers an array of selected participants. The array is owned by
		/// native code and is returned to it at the end of this method.
		/// </summary>
		private static void OnDynamicParticipantChangedDelegate(IntPtr room, IntPtr selectedParticipants)
		{
			Room roomCSObj = null;
			if(room != IntPtr.Zero)
			{
				if(DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			// Built before the listener is called. It holds one entry per native slot, so
			// positions match the native order.
			List<Participant> selectedParticipantsList = new List<Participant>();
			int selectedParticipantsLength = 0;
			// The native helper writes the element count into selectedParticipantsLength and
			// returns the base address of a pointer array.
			IntPtr selectedParticipantsArray = DalmevelRoomOnDynamicParticipantChangedGetselectedParticipantsArrayNative(selectedParticipants, ref selectedParticipantsLength);
			// With a count of zero the loop does not run, and the listener receives an empty list.
			for(int i = 0; i < selectedParticipantsLength; ++i)
			{
				Participant participantCSObj = null;
				// Each element is pointer-sized. Marshal.SizeOf on an IntPtr gives 4 in a 32-bit
				// process and 8 in a 64-bit one, so element 3 is read at offset 24 on 64-bit.
				if(Marshal.ReadIntPtr(selectedParticipantsArray+(i * Marshal.SizeOf(selectedParticipantsArray))) != IntPtr.Zero)
				{
					// As with rooms, zero user data means no managed Participant is attached yet,
					// so a new wrapper is created around the native pointer.
					if(Participant.DalmevelParticipantGetUserDataNative(Marshal.ReadIntPtr(selectedParticipantsArray+(i * Marshal.SizeOf(selectedParticipantsArray)))) == IntPtr.Zero)
					{
						participantCSObj = new Participant(Marshal.ReadIntPtr(selectedParticipantsArray+(i * Marshal.SizeOf(selectedParticipantsArray))));
					}
					else
					{
						// Otherwise the existing Participant is taken from its GCHandle, so the
						// listener sees the same instance the application already holds.
						participantCSObj = (Participant)(((System.Runtime.InteropServices.GCHandle)Participant.DalmevelParticipantGetUserDataNative(Marshal.ReadIntPtr(selectedParticipantsArray+(i * Marshal.SizeOf(selectedParticipantsArray))))).Target);
					}
				}
				// A null native slot is added as a null entry rather than skipped, so the list
				// length always equals the native count.
				selectedParticipantsList.Add(participantCSObj);
			}
			if(roomCSObj._mIRegisterParticipantEventListener != null)
			{
				roomCSObj._mIRegisterParticipantEventListener.OnDynamicParticipantChanged(selectedParticipantsList);
			}
			// The array is freed only after the listener returns. The listener must not keep the
			// native array, and the list it was given still holds managed wrappers.
			DalmevelRoomOnDynamicParticipantChangedFreeselectedParticipantsArrayNative(selectedParticipantsArray, selectedParticipantsLength);
		}

		/// <summary>
		/// Entry result for an Enter request, routed to the listener stored by that request.
		/// </summary>
		private static void OnEnteredDelegate(IntPtr room, RoomEnterResult result)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIEnter != null)
			{
				roomCSObj._mIEnter.OnEntered(result);
			}
		}

		/// <summary>
		/// Exit notifications go to the same listener that received OnEntered.
		/// </summary>
		private static void OnExitedDelegate(IntPtr room, RoomExitReason reason)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIEnter != null)
			{
				roomCSObj._mIEnter.OnExited(reason);
			}
		}

		/// <summary>
		/// Native callback for chat history. The records come as a native pointer array that is
		/// released after the listener runs.
		/// </summary>
		private static void OnGetHistoryResultsDelegate(IntPtr room, IntPtr records, long historySize, RoomSearchResult result)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			List<ChatMessage> recordsList = new List<ChatMessage>();
			int recordsLength = 0;
			// Fills recordsLength and returns the array base. historySize is passed through
			// separately and is not derived from this count.
			IntPtr recordsArray = DalmevelRoomOnGetHistoryResultsGetrecordsArrayNative(records, ref recordsLength);
			for(int i = 0; i < recordsLength; ++i)
			{
				// Every record becomes a new ChatMessage wrapper. Unlike participants, no existing
				// managed instance is looked up.
				ChatMessage chatMessageCSObj = new ChatMessage(Marshal.ReadIntPtr(recordsArray+(i * Marshal.SizeOf(recordsArray))));
				recordsList.Add(chatMessageCSObj);
			}
			if(roomCSObj._mIGetHistory != null)
			{
				roomCSObj._mIGetHistory.OnGetHistoryResults(recordsList, historySize, result);
			}
			// Released after the listener returns, in the same order as the participant array
			// above.
			DalmevelRoomOnGetHistoryResultsFreerecordsArrayNative(recordsArray, recordsLength);
		}

		private static void OnGetRoomPropertiesResultDelegate(IntPtr room, RoomGetPropertiesResult result, IntPtr roomProperties)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			// A new wrapper is created whatever the result, even when the request did not succeed.
			RoomProperties roomPropertiesCSObj = new RoomProperties(roomProperties);
			if (roomCSObj._mIGetRoomProperties != null)
			{
				roomCSObj._mIGetRoomProperties.OnGetRoomPropertiesResult(result, roomPropertiesCSObj);
			}
		}

		/// <summary>
		/// Incoming-call entry result, routed to the listener set when the incoming call was
		/// accepted.
		/// </summary>
		private static void OnIncomingEnteredDelegate(IntPtr room, RoomEnterResult result)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIAcceptIncoming != null)
			{
				roomCSObj._mIAcceptIncoming.OnIncomingEntered(result);
			}
		}

		/// <summary>
		/// Incoming-call exit, delivered to the same listener as OnIncomingEntered.
		/// </summary>
		private static void OnIncomingExitedDelegate(IntPtr room, RoomExitReason reason)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIAcceptIncoming != null)
			{
				roomCSObj._mIAcceptIncoming.OnIncomingExited(reason);
			}
		}

		private static void OnInviteResultDelegate(IntPtr room, IntPtr inviteeId, RoomInviteResult result)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			// The invitee id is first converted by the native helper into a C-string pointer, then
			// decoded as UTF-8 when the listener is called.
			IntPtr inviteeIdCStr = DalmevelRoomOnInviteResultGetinviteeIdCStr(inviteeId);
			if (roomCSObj._mIInvite != null)
			{
				roomCSObj._mIInvite.OnInviteResult((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(inviteeIdCStr), result);
			}
		}

		/// <summary>
		/// The participant pointer may be zero, in which case the listener receives null together
		/// with the two flags.
		/// </summary>
		private static void OnLoudestParticipantChangedDelegate(IntPtr room, IntPtr participant, bool isAudioOnly, bool isStatic)
		{
			Room roomCSObj = null;
			if(room != IntPtr.Zero)
			{
				if(DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			// Participant lookup follows the same user-data rule as rooms. A wrapper is created
			// only when none is attached.
			Participant participantCSObj = null;
			if(participant != IntPtr.Zero)
			{
				if(Participant.DalmevelParticipantGetUserDataNative(participant) == IntPtr.Zero)
				{
					participantCSObj = new Participant(participant);
				}
				else
				{
					participantCSObj = (Participant)(((System.Runtime.InteropServices.GCHandle)Participant.DalmevelParticipantGetUserDataNative(participant)).Target);
				}
			}
			if(roomCSObj._mIRegisterParticipantEventListener != null)
			{
				roomCSObj._mIRegisterParticipantEventListener.OnLoudestParticipantChanged(participantCSObj, isAudioOnly, isStatic);
			}
		}

		/// <summary>
		/// Resource-manager event, forwarded to the same listener as OnAvailableResourcesChanged.
		/// </summary>
		private static void OnMaxRemoteSourcesChangedDelegate(IntPtr room, uint maxRemoteSources)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIRegisterResourceManagerEventListener != null)
			{
				roomCSObj._mIRegisterResourceManagerEventListener.OnMaxRemoteSourcesChanged(maxRemoteSources);
			}
		}

		/// <summary>
		/// OnMediaDisabled, OnMediaEnabled and OnMediaFailed all go to the listener registered for
		/// media enabling.
		/// </summary>
		private static void OnMediaDisabledDelegate(IntPtr room, RoomMediaDisableReason reason)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIEnableMedia != null)
			{
				roomCSObj._mIEnableMedia.OnMediaDisabled(reason);
			}
		}

		private static void OnMediaEnabledDelegate(IntPtr room)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIEnableMedia != null)
			{
				roomCSObj._mIEnableMedia.OnMediaEnabled();
			}
		}

		private static void OnMediaFailedDelegate(IntPtr room, RoomMediaFailReason reason)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIEnableMedia != null)
			{
				roomCSObj._mIEnableMedia.OnMediaFailed(reason);
			}
		}

		/// <summary>
		/// OnMediaRouteAcquireFailed and OnMediaRouteAcquired share one listener.
		/// </summary>
		private static void OnMediaRouteAcquireFailedDelegate(IntPtr room, RoomMediaFailReason reason)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIAcquireMediaRoute != null)
			{
				roomCSObj._mIAcquireMediaRoute.OnMediaRouteAcquireFailed(reason);
			}
		}

		private static void OnMediaRouteAcquiredDelegate(IntPtr room)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIAcquireMediaRoute != null)
			{
				roomCSObj._mIAcquireMediaRoute.OnMediaRouteAcquired();
			}
		}

		private static void OnMessageAcknowledgedDelegate(IntPtr room, IntPtr chatMessage)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			// The acknowledged message is wrapped fresh on every callback, so equal messages
			// produce separate instances.
			ChatMessage chatMessageCSObj = new ChatMessage(chatMessage);
			if(roomCSObj._mIRegisterMessageEventListener != null)
			{
				roomCSObj._mIRegisterMessageEventListener.OnMessageAcknowledged(chatMessageCSObj);
			}
		}

		/// <summary>
		/// Read receipt: the reader, which may be null, and the id of the message that was read.
		/// </summary>
		private static void OnMessageReadDelegate(IntPtr room, IntPtr participant, long messageId)
		{
			Room roomCSObj = null;
			if(room != IntPtr.Zero)
			{
				if(DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			Participant participantCSObj = null;
			if(participant != IntPtr.Zero)
			{
				if(Participant.DalmevelParticipantGetUserDataNative(participant) == IntPtr.Zero)
				{
					participantCSObj = new Participant(participant);
				}
				else
				{
					participantCSObj = (Participant)(((System.Runtime.InteropServices.GCHandle)Participant.DalmevelParticipantGetUserDataNative(participant)).Target);
				}
			}
			if(roomCSObj._mIRegisterMessageEventListener != null)
			{
				roomCSObj._mIRegisterMessageEventListener.OnMessageRead(participantCSObj, messageId);
			}
		}

		private static void OnMessageReceivedDelegate(IntPtr room, IntPtr participant, IntPtr chatMessage)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			Participant participantCSObj = null;
			if (participant != IntPtr.Zero)
			{
				if (Participant.DalmevelParticipantGetUserDataNative(participant) == IntPtr.Zero)
				{
					participantCSObj = new Participant(participant);
				}
				else
				{
					participantCSObj = (Participant)(((System.Runtime.InteropServices.GCHandle)Participant.DalmevelParticipantGetUserDataNative(participant)).Target);
				}
			}
			// The message wrapper is created even when no listener is registered.
			ChatMessage chatMessageCSObj = new ChatMessage(chatMessage);
			if(roomCSObj._mIRegisterMessageEventListener != null)
			{
				roomCSObj._mIRegisterMessageEventListener.OnMessageReceived(participantCSObj, chatMessageCSObj);
			}
		}

		/// <summary>
		/// The search text is decoded from UTF-8 only when a listener exists. The records array is
		/// freed in every case.
		/// </summary>
		private static void OnMessageSearchResultsDelegate(IntPtr room, IntPtr searchText, IntPtr records, RoomSearchResult result)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			List<ChatMessage> recordsList = new List<ChatMessage>();
			int recordsLength = 0;
			// The count is written through the ref argument, and a zero count yields an empty
			// list.
			IntPtr recordsArray = DalmevelRoomOnMessageSearchResultsGetrecordsArrayNative(records, ref recordsLength);
			for(int i = 0; i < recordsLength; ++i)
			{
				ChatMessage chatMessageCSObj = new ChatMessage(Marshal.ReadIntPtr(recordsArray+(i * Marshal.SizeOf(recordsArray))));
				recordsList.Add(chatMessageCSObj);
			}
			if(roomCSObj._mIMessageSearch != null)
			{
				roomCSObj._mIMessageSearch.OnMessageSearchResults((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(searchText), recordsList, result);
			}
			// Freed after the listener returns, never before it.
			DalmevelRoomOnMessageSearchResultsFreerecordsArrayNative(recordsArray, recordsLength);
		}

		private static void OnMessageTypingIndicationDelegate(IntPtr room, IntPtr participant, ChatMessage.ChatMessageTypingIndication typingIndication)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			Participant participantCSObj = null;
			if (participant != IntPtr.Zero)
			{
				if (Participant.DalmevelParticipantGetUserDataNative(participant) == IntPtr.Zero)
				{
					participantCSObj = new Participant(participant);
				}
				else
				{
					participantCSObj = (Participant)(((System.Runtime.InteropServices.GCHandle)Participant.DalmevelParticipantGetUserDataNative(participant)).Target);
				}
			}
			if(roomCSObj._mIRegisterMessageEventListener != null)
			{
				roomCSObj._mIRegisterMessageEventListener.OnMessageTypingIndication(participantCSObj, typingIndication);
			}
		}

		/// <summary>
		/// The context string supplied with the moderation request comes back here, so the
		/// application can match each result to its request.
		/// </summary>
		private static void OnModerationResultDelegate(IntPtr room, RoomModerationResult result, IntPtr userContext)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			// The native context is first turned into a C-string pointer and then decoded as UTF-8
			// for the listener. A null context sent earlier was sent as "", so it returns as an
			// empty string.
			IntPtr userContextCStr = DalmevelRoomOnModerationResultGetuserContextCStr(userContext);
			if (roomCSObj._mIRegisterModerationResultEventListener != null)
			{
				roomCSObj._mIRegisterModerationResultEventListener.OnModerationResult(result, (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(userContextCStr));
			}
		}

		/// <summary>
		/// Join event. The participant wrapper is reused when one is already attached to the native
		/// participant.
		/// </summary>
		private static void OnParticipantJoinedDelegate(IntPtr room, IntPtr participant)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			Participant participantCSObj = null;
			if (participant != IntPtr.Zero)
			{
				if (Participant.DalmevelParticipantGetUserDataNative(participant) == IntPtr.Zero)
				{
					participantCSObj = new Participant(participant);
				}
				else
				{
					participantCSObj = (Participant)(((System.Runtime.InteropServices.GCHandle)Participant.DalmevelParticipantGetUserDataNative(participant)).Target);
				}
			}
			if(roomCSObj._mIRegisterParticipantEventListener != null)
			{
				roomCSObj._mIRegisterParticipantEventListener.OnParticipantJoined(participantCSObj);
			}
		}

		/// <summary>
		/// Leave event. The lookup is the same as for joins, so the listener can compare instances
		/// with those it received on join.
		/// </summary>
		private static void OnParticipantLeftDelegate(IntPtr room, IntPtr participant)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			Participant participantCSObj = null;
			if (participant != IntPtr.Zero)
			{
				if (Participant.DalmevelParticipantGetUserDataNative(participant) == IntPtr.Zero)
				{
					participantCSObj = new Participant(participant);
				}
				else
				{
					participantCSObj = (Participant)(((System.Runtime.InteropServices.GCHandle)Participant.DalmevelParticipantGetUserDataNative(participant)).Target);
				}
			}
			if(roomCSObj._mIRegisterParticipantEventListener != null)
			{
				roomCSObj._mIRegisterParticipantEventListener.OnParticipantLeft(participantCSObj);
			}
		}

		/// <summary>
		/// Picture-in-picture geometry. x and y are signed, while width and height are unsigned and
		/// passed through unchanged.
		/// </summary>
		private static void OnPipLocationChangedDelegate(IntPtr room, int x, int y, uint width, uint height, bool isExpanded)
		{
			Room roomCSObj = null;
			if (room != IntPtr.Zero)
			{
				if (DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
				{
					roomCSObj = new Room(room);
				}
				else
				{
					roomCSObj = (Room)(((System.Runtime.InteropServices.GCHandle)DalmevelRoomGetUserDataNative(room)).Target);
				}
			}
			if (roomCSObj._mIRegisterPipEventListener != null)
			{
				roomCSObj._mIRegisterPipEventListener.OnPipLocationChanged(x, y, width, height, isExpanded);
			}
		}
	};
}
