using System;
using System.Runtime.InteropServices;

namespace EvdaFen {
  //These calling conventions need to match what was used in libEvdaFen (e.g. CallingConvention.Cdecl). If they don't then we will get a bug where the parameters may contain garbage values.
  //This is a REALLY sneaky bug as it won't manifest until a method is called with more than 2 parameters. (Bugsnag exceptions are thrown in this scenario.) See Story PD-2268 for more info. To resolve it, all the [UnmanagedFunctionPointer] have been set to CallingConvention.Cdecl.
  public partial class Room : IDisposable {

    /// <summary>
    /// Values are passed to and from the native library as raw ints, so each number has to stay
    /// exactly as it is; RoleModerator is 0 and RoleNone is 1, the reverse of what the names' order
    /// might suggest.
    /// </summary>
    public enum Role : int {
      RoleModerator = 0, //!< Moderator Role.
      RoleNone = 1 //!< Starting point or no role.
    }

    // -- Called when the LoudestParticipant is changed
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnLoudestParticipantChanged(System.IntPtr room, System.IntPtr participant, bool isAudioOnly, bool isStatic);

    // -- Called when the MaxRemoteSources is changed - not guaranteed to be called
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMaxRemoteSourcesChanged(System.IntPtr room, uint maxRemoteSources);

    // -- Called when media is disabled on a joined room (e.g. delivery of media stops)
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMediaDisabled(System.IntPtr room, Room.RoomMediaDisableReason reason);

    // -- Called when media is enabled on a joined room (e.g. delivery of media starts).
    //!    First sign of live video.
    //!    Do not set rendering properties like MaxDesiredRemoteVideoStreamWidth before media is actually enabled.
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMediaEnabled(System.IntPtr room);

    // -- Called with status when the room enter attempt fails
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMediaFailed(System.IntPtr room, Room.RoomMediaFailReason reason);

    // -- Called when there is trouble getting a media route for a joined room
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMediaRouteAcquireFailed(IntPtr room, Room.RoomMediaFailReason reason);

    // -- Called when a media route is acquired
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMediaRouteAcquired(System.IntPtr room);

    // -- Called when an IM is acknowledged
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMessageAcknowledged(IntPtr room, System.IntPtr chatMessage);

    // -- Called when an IM reception is acknowledged as read
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMessageRead(System.IntPtr room, System.IntPtr participant, long messageId);

    // -- Called when the local user receives an IM
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMessageReceived(System.IntPtr room, System.IntPtr participant, System.IntPtr chatMessage);

    // -- Called by a message search request
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMessageSearchResults(System.IntPtr room, System.IntPtr searchText, System.IntPtr records, Room.RoomSearchResult result);

    // -- Called when the first outgoing IM is sent
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnMessageTypingIndication(System.IntPtr room, System.IntPtr participant, ChatMessage.ChatMessageTypingIndication typingIndication);

    // -- Received when a moderation response is received from the server
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnModerationResult(System.IntPtr room, Room.RoomModerationResult result, System.IntPtr userContext);

    // -- Called when a new endpoint joins the conference
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnParticipantJoined(System.IntPtr room, System.IntPtr participant);

    // -- Called when a user leaves the conference
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnParticipantLeft(System.IntPtr room, System.IntPtr participant);

    // -- Called when service role requests the client to change its Picture-in-Picture mode
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnPipLocationChanged(System.IntPtr room,
                                               int x,
                                               int y,
                                               uint width,
                                               uint height,
                                               bool isExpanded);

    /// <summary>
    /// Delivers the outcome of removing a role change authorization. The userContext pointer is
    /// handed back unchanged by the native side, so it should be treated as an opaque token that
    /// links the result to the request that caused it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnRemoveRoleChangeAuthorizationResult(System.IntPtr room, Room.RoomRemoveRoleChangeAuthorizationResult result, System.IntPtr userContext);

    // -- Called when the result to a role change request has been received from the server
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnRequestRoleChangeResult(System.IntPtr room, Room.RoomRequestRoleChangeResult result, System.IntPtr userContext);

    // -- Called when room properties have changed.
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnRoomPropertiesChanged(System.IntPtr room, System.IntPtr roomProperties);

    // -- Called when the favorite request has been received from the server
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnSetFavoriteResult(System.IntPtr room, bool isFavorite, Room.RoomSetFavoriteResult result);

    // -- Set or remove a role change authorization from userUri
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnSetRoleChangeAuthorizationResult(System.IntPtr room, Room.RoomSetRoleChangeAuthorizationResult result, System.IntPtr userContext);

    // -- Called with the result of setting room properties.
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnSetRoomPropertiesResult(System.IntPtr room, Room.RoomSetPropertiesResult result);

    // -- Called when the SetSubject result is received.
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnSetSubject(System.IntPtr room, System.IntPtr subject);

    // -- Called when unprocessed audio starts or stops per Room::UnprocessedAudioStart or Stop
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnUnprocessedAudioStarted(System.IntPtr room, bool started);

    // -- Called when support for the UnprocessedAudio functionality changes
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void OnUnprocessedAudioSupportChanged(System.IntPtr room, bool supported);

    // -- Called when the recorder change the call status
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void RecorderInCall(System.IntPtr room, bool recorderInCall);

    /// <summary>
    /// The numeric values cross the native boundary as ints, so members must never be renumbered or
    /// reordered. A value the native side sends that is not listed here still casts to this type
    /// without failing, so switch statements over it need a default branch.
    /// </summary>
    public enum RoomType : int {
      RoomtypeUnknown = 0, //!< The room type is not known or be determined. Not expected to appear.
      RoomtypeConversation = 1, //!< Conversation room type hosted by a routing domain (AKA conversation server).
      RoomtypeTopic = 2, //!< Topic room type hosted by the Iris service.
      RoomtypeScheduled = 3, //!< Scheduled room type one provides placeholder capacity and/or on demand capacity for the scheduled conference.
      RoomtypePersonal = 4, //!< Personal room type is a resource of the portal user. One cannot create one or destroy it.
      RoomtypeTestCall = 5, //!< Admin tool permits called participant to connect to conference in order to test the configuration. Not expected to appear.
      RoomtypeLegacy = 6 //!< Pre-TS4.0 EvdaFen defines room type in UserRoom and not in Room object, hence this placeholder.
    }

    // -- Enum for RoomState 
    public enum RoomState : int {
      /// <summary>
      /// The states are numbered in the order a room moves through them, from creation through
      /// media enabling to exit. Code that compares states with &lt; or &gt; depends on that order,
      /// so new states must not be inserted in the middle.
      /// </summary>
      RoomstateCreating = 0, //!< Room is being created.
      RoomstateCreated = 1, //!< Room has been created.
      RoomstateEntering = 2, //!< Room is being entered.
      RoomstateEntered = 3, //!< Room has been entered, and is now in the Media Route acquiring phase.
      RoomstateMediaRouteAcquiring = 4, //!< Room has been entered and is now attempting to acquire a Media Route.
      RoomstateMediaRouteAcquired = 5, //!< Room has been entered an has a Media Route acquired.
      RoomstateMediaEnabling = 6, //!< Room has been entered and the Media Route has been acquired and the Media is being enabled.
      RoomstateMediaEnabled = 7, //!< Room has been entered the Media Route has been acquired and the Media has been enabled indicating media delivery has started.
      RoomstateMediaDisabling = 8, //!< Room has been entered the Media Route has been acquired and is Processing the updates to media subscriptions, however media is NOT actively delivered to the endpoint.
      RoomstateMediaDisabled = 9, //!< Room has been entered the Media Route has been acquired and media projections have been stopped, and media delivery is stopped."
      RoomstateExiting = 10, //!< Room is being exited
      RoomstateExited = 11 //!< Room has been exited
    }

    /// <summary>
    /// The numbers have to match the native result codes exactly. OK is 0, so a zero value coming
    /// from native memory means success, not "unset".
    /// </summary>
    public enum RoomEnterResult : int {
      RoomenterresultOK = 0, //!< Success.
      RoomenterresultCancelled = 1, //!< The user canceled entry before the request was sent.
      RoomenterresultNoResponse = 2, //!< No response was received within the timeout period.
      RoomenterresultInvalidPassword = 3, //!< The password provided to GuestIn method was incorrect.
      RoomenterresultUnknownRoom = 4, //!< The room name provided to GuestIn method doesn't correspond to any existing room.
      RoomenterresultRoomFull = 5, //!< The room supports a fixed maximum number of endpoints, and that maximum has been reached.
      RoomenterresultNotMember = 6, //!< You are not a valid member of the room.
      RoomenterresultBanned = 7, //!< Something in the media route is gone "wrong" with that endpoint.
      RoomenterresultMiscLocalError = 8, //!< A local error occurred while sending the entry request.
      RoomenterresultMiscRemoteError = 9 //!< A miscellaneous error in response from the server
    }

    /// <summary>
    /// Three different codes share the same "lost connection to router" text. Code that must tell a
    /// voluntary leave from a failure should test for RoomexitreasonLeft rather than rely on those
    /// descriptions.
    /// </summary>
    public enum RoomExitReason : int {
      RoomexitreasonLeft = 0, //!< A controlled exit requested by local user.
      RoomexitreasonConnectionLost = 1, //!< Lost connection to router.
      RoomexitreasonSessionConnectionLost = 2, //!< Lost connection to router.
      RoomexitreasonMembershipConnectionLost = 3, //!< Lost connection to router.
      RoomexitreasonNoResponse = 4, //!< No response received from router.
      RoomexitreasonProtocolViolation = 5, //!< Server protocol violation.
      RoomexitreasonBooted = 6, //!< Local user has been booted.
      RoomexitreasonShuttingDown = 7, //!< Lost connection to router because router shutdown.
      RoomexitreasonMiscLocalError = 8, //!< Miscellaneous local error.
      RoomexitreasonMiscRemoteError = 9 //!< Server response indicates a problem occurred.
    }

    /// <summary>
    /// The numbers have to match the native delete result codes; OK is 0.
    /// </summary>
    public enum RoomDeleteResult : int {
      RoomdeleteresultOK = 0, //!< Success.
      RoomdeleteresultNoResponse = 1, //!< No response received from router.
      RoomdeleteresultUnauthorized = 2, //!< Local user is not authorized to delete the room .
      RoomdeleteresultOutOfResources = 3, //!< The room couldn't be deleted due to insufficient server resources.
      RoomdeleteresultMiscError = 4 //!< A miscellaneous error in response from the router.
    }

    /// <summary>
    /// The numbers have to match the native invite result codes. UserIsOffline and ServerError come
    /// after MiscError, so a range check such as &gt;= MiscError would also catch them.
    /// </summary>
    public enum RoomInviteResult : int {
      RoominviteresultOK = 0, //!< Success.
      RoominviteresultNoResponse = 1, //!< No response received from router.
      RoominviteresultUnauthorized = 2, //!< Local user is not authorized to invite others to this room.
      RoominviteresultOutOfResources = 3, //!< The room couldn't be deleted due to insufficient server resources.
      RoominviteresultMiscError = 4, //!< A miscellaneous error in response from the router or outbound email host
      RoominviteresultUserIsOffline = 5, //!< The invitee is offline and cannot accept invitation at this time.
      RoominviteresultServerError = 6 //!< Server returned an error. This is equivalent of http status 500.
    }

    /// <summary>
    /// The numbers have to match the native codes. This is the result type that
    /// OnSetRoomPropertiesResult receives.
    /// </summary>
    public enum RoomSetPropertiesResult : int {
      RoomsetpropertiesresultOK = 0, //!< Success.
      RoomsetpropertiesresultNoResponse = 1, //!< No response received.
      RoomsetpropertiesresultConflict = 2, //!< Property modification conflicted with another modification. Exit room and refresh.
      RoomsetpropertiesresultUnauthorized = 3, //!< Unauthorized to modify the specified properties.
      RoomsetpropertiesresultNotAcceptable = 4, //!< The specified value for some property was not acceptable.
      RoomsetpropertiesresultNotAllowed = 5, //!< The client was not allowed to make the change.
      RoomsetpropertiesresultMiscLocalError = 6, //!< A local error occurred while sending the request.
      RoomsetpropertiesresultMiscRemoteError = 7 //!< A miscellaneous error in response from the server.
    }

    // -- The profile control mode indicates whether the Profile should be applied to the Room or not.
    public enum RoomProfileControlMode : int {
      /// <summary>
      /// The numbers have to match the native codes. Default, not AlwaysOn, is the last value, so a
      /// zero-initialized field holds AlwaysOn.
      /// </summary>
      RoomprofilecontrolmodeAlwaysOn = 0, //!< Always apply the profile to the Room when entering.
      RoomprofilecontrolmodeAlwaysOff = 1, //!< Never apply the profile to the Room when entering.
      RoomprofilecontrolmodeDefault = 2 //!< Use the default behavior specified by the profile service.
    }

    /// <summary>
    /// The numbers have to match the native codes. This is the result type that OnModerationResult
    /// receives together with the caller's userContext.
    /// </summary>
    public enum RoomModerationResult : int {
      RoommoderationresultOK = 0, //!< Success.
      RoommoderationresultNoResponse = 1, //!< No response received from router.
      RoommoderationresultUnauthorized = 2, //!< Caller is not authorized to moderate this endpoint in this room.
      RoommoderationresultMiscLocalError = 3, //!< A miscellaneous error that can be recovered.
      RoommoderationresultMiscRemoteError = 4 //!< A miscellaneous error received in response from the server.
    }

    /// <summary>
    /// This is the reason passed to OnMediaDisabled. Only Disabled (0) comes from a local
    /// MediaDisable call; every other value means media stopped for a reason outside the client's
    /// request.
    /// </summary>
    public enum RoomMediaDisableReason : int {
      RoommediadisablereasonDisabled = 0, //!< Client has invoked Room::MediaDisable - normally as a result of pausing.
      RoommediadisablereasonSignalingConnectionLost = 1, //!< Lost connection to signaling server
      RoommediadisablereasonMediaConnectionLost = 2, //!< Lost connection to media router
      RoommediadisablereasonBooted = 3, //!< User has been booted.
      RoommediadisablereasonSessionTerminated = 4, //!< Session terminated per service request
      RoommediadisablereasonServerShuttingDown = 5, //!< Central server is shutting down
      RoommediadisablereasonConferenceDestroyed = 6, //!< Conference being destroyed by service
      RoommediadisablereasonMiscLocalError = 7, //!< Miscellaneous local error.
      RoommediadisablereasonMiscRemoteError = 8 //!< Server response indicates a problem occurred.
    }

    /// <summary>
    /// This is the reason passed to OnMediaFailed and OnMediaRouteAcquireFailed. Cancelled (0)
    /// comes from a local Exit, so treating it as an error would report the user's own action as a
    /// failure.
    /// </summary>
    public enum RoomMediaFailReason : int {
      RoommediafailreasonCancelled = 0, //!< Client has invoked Room Exit API on a room which had not successfully acquired a Media Route.
      RoommediafailreasonNoConference = 1, //!< The room does not exist because the conference does not exist.
      RoommediafailreasonSignalingConnectionLost = 2, //!< Lost connection to signaling server
      RoommediafailreasonMediaConnectionLost = 3, //!< Lost connection to media router
      RoommediafailreasonNoResponse = 4, //!< No response was received within the timeout period.
      RoommediafailreasonInvalidPassword = 5, //!< The password provided to GuestIn method was incorrect.
      RoommediafailreasonRoomIsFull = 6, //!< The room has reached the maximum number of endpoints that allowed to enter.
      RoommediafailreasonInvalidRoomKey = 7, //!< The room specified by the RoomKey is not found.
      RoommediafailreasonRoomDisabled = 8, //!< The room has been disabled and enabling media is not possible at this time.
      RoommediafailreasonAllLinesInUse = 9, //!< All lines of the specified type are currently in use.
      RoommediafailreasonConnectionError = 10, //!< Error with media connection
      RoommediafailreasonInvalidRoom = 11, //!< The room specified is not active or could not be established.
      RoommediafailreasonConferenceLocked = 12, //!< The requested service was locked preventing access due to Conference level policy.
      RoommediafailreasonSeatLicenseExpired = 13, //!< This user did not have a valid license.
      RoommediafailreasonNotLicensed = 14, //!< This user did not have a valid license.
      RoommediafailreasonRejected = 15, //!< Access to the conference was rejected.  User it not permitted to access this conference.
      RoommediafailreasonUnknownError = 16, //!< Client does not recognize the media failure response from the server
      RoommediafailreasonMiscLocalError = 17, //!< Miscellaneous local error.
      RoommediafailreasonMiscRemoteError = 18 //!< Server response indicates a problem occurred.
    }

    /// <summary>
    /// The numbers have to match the native throttle mode codes; NONE is 0.
    /// </summary>
    public enum RoomShowThrottle : int {
      // No throttling are made.
      RoomshowthrottleNONE = 0,
      // A simple timer is used.
      RoomshowthrottleTIMED = 1,
      // Based on setMaxDesiredRemoteVideStreamSize.
      RoomshowthrottleWINDOWSIZE = 2
    }

    /// <summary>
    /// The numbers have to match the native codes. This is the result type that OnSetFavoriteResult
    /// receives together with the requested isFavorite value.
    /// </summary>
    public enum RoomSetFavoriteResult : int {
      RoomsetfavoriteresultOK = 0, //!< Success.
      RoomsetfavoriteresultNoResponse = 1, //!< No response received.
      RoomsetfavoriteresultConflict = 2, //!< Property modification conflicted with another modification, exit room and Queryagain.
      RoomsetfavoriteresultUnauthorized = 3, //!< Unauthorized to modify the specified property.
      RoomsetfavoriteresultNotAcceptable = 4, //!< A provided value for some property was not acceptable and caused this error.
      RoomsetfavoriteresultNotAllowed = 5, //!< The client was not allowed to make the change and some error has occured.
      RoomsetfavoriteresultMiscLocalError = 6, //!< A local error occurred while sending the request.
      RoomsetfavoriteresultMiscRemoteError = 7 //!< A miscellaneous error in response from the server.
    }

    /// <summary>
    /// The numbers have to match the native codes. NoRecords marks the end of the message list
    /// rather than an error, so a paging loop should stop on it instead of retrying.
    /// </summary>
    public enum RoomSearchResult : int {
      RoomsearchresultOK = 0, //!< Success.
      RoomsearchresultNoRecords = 1, //!< Message search done, but there are no records to fetch. i.e. reached end of messages list.
      RoomsearchresultNoResponse = 2, //!< No response received within timeout period.
      RoomsearchresultUnauthorized = 3, //!< You are not authorized to query the list of logged messages.
      RoomsearchresultMiscLocalError = 4, //!< A local error occurred while sending the request.
      RoomsearchresultMiscRemoteError = 5 //!< A miscellaneous error in response from the server.
    }

    /// <summary>
    /// The numbers have to match the native get-properties result codes.
    /// </summary>
    public enum RoomGetPropertiesResult : int {
      RoomgetpropertiesresultOK = 0, //!< Success.
      RoomgetpropertiesresultNoResponse = 1, //!< No response received.
      RoomgetpropertiesresultUnauthorized = 2, //!< Unauthorized to modify the specified properties.
      RoomgetpropertiesresultMiscLocalError = 3, //!< A local error occurred while sending the request.
      RoomgetpropertiesresultMiscRemoteError = 4 //!< A miscellaneous error in response from the server.
    }

    /// <summary>
    /// The numbers have to match the native codes. Unlike the Remove result, this type has an
    /// InvalidInput value at 3, so the two enums must not be cast into each other.
    /// </summary>
    public enum RoomSetRoleChangeAuthorizationResult : int {
      RoomsetrolechangeauthorizationresultOK = 0, //!< Success.
      RoomsetrolechangeauthorizationresultNoResponse = 1, //!< No response received.
      RoomsetrolechangeauthorizationresultUnauthorized = 2, //!< Unauthorized to modify the specified properties.
      RoomsetrolechangeauthorizationresultInvalidInput = 3, //!< The userId/Uri of the user is invalid.
      RoomsetrolechangeauthorizationresultMiscLocalError = 4, //!< A local error occurred while sending the request.
      RoomsetrolechangeauthorizationresultMiscRemoteError = 5 //!< A miscellaneous error in response from the server.
    }

    /// <summary>
    /// The numbers have to match the native codes. Here 3 means MiscLocalError, while in the Set
    /// result 3 means InvalidInput.
    /// </summary>
    public enum RoomRemoveRoleChangeAuthorizationResult : int {
      RoomremoverolechangeauthorizationresultOK = 0, //!< Success.
      RoomremoverolechangeauthorizationresultNoResponse = 1, //!< No response received.
      RoomremoverolechangeauthorizationresultUnauthorized = 2, //!< Unauthorized to modify the specified properties.
      RoomremoverolechangeauthorizationresultMiscLocalError = 3, //!< A local error occurred while sending the request.
      RoomremoverolechangeauthorizationresultMiscRemoteError = 4 //!< A miscellaneous error in response from the server.
    }

    /// <summary>
    /// The numbers have to match the native codes. This is the result type that
    /// OnRequestRoleChangeResult receives.
    /// </summary>
    public enum RoomRequestRoleChangeResult : int {
      RoomrequestrolechangeresultOK = 0, //!< Success.
      RoomrequestrolechangeresultNoResponse = 1, //!< No response received.
      RoomrequestrolechangeresultUnauthorized = 2, //!< Unauthorized to modify the specified properties.
      RoomrequestrolechangeresultMiscLocalError = 3, //!< A local error occurred while sending the request.
      RoomrequestrolechangeresultMiscRemoteError = 4 //!< A miscellaneous error in response from the server.
    }
  }
}
