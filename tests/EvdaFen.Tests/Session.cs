/*
 * Records callbacks from the EvdaFen binding as text lines, so tests can check the events and
 * their order with plain string equality. It also gives test classes helpers that create users,
 * rooms and listeners the way an application would. Each Listener callback appends "Name arg arg"
 * through Add, and some callbacks also store the object they were handed (room, call, contact,
 * properties, tokens) for a later step. Every Session helper passes what it creates through Keep,
 * so Dispose can release it all in reverse order of creation. The helpers assert right after each
 * call returns, so they expect its callbacks to have already fired by then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdaFen;
using Xunit;

// Hears every listener the tests register and writes each event down as one line: its name and
// its arguments. What an event hands over that a later step needs is kept as well.
public sealed class Listener : User.ILogin, User.IGetAuthTypes, User.IGetPasswordResetUrl, User.IAdvancedSearchRooms,
    User.IAdvancedSearchUsers, User.IGetFavoriteRooms, User.IGetRecentRooms, User.ICreateRoomFromId, User.ICreateCall,
    User.IGetContact, User.IRegisterCallEventListener, User.IRegisterContactEventListener, User.IRegisterRoomEventListener,
    User.IRegisterLicenseEventListener, Room.IEnter, Room.IAcceptIncoming, Room.IAcquireMediaRoute, Room.IEnableMedia,
    Room.IDelete, Room.IGetHistory, Room.IGetRoomProperties, Room.IInvite, Room.IMessageSearch,
    Room.IRegisterMessageEventListener, Room.IRegisterModerationResultEventListener, Room.IRegisterParticipantEventListener,
    Room.IRegisterPipEventListener, Room.IRegisterRecorderInCallEventListener, Room.IRegisterResourceManagerEventListener,
    Room.IRegisterRoomPropertiesEventListener, Room.IRegisterSubjectEventListener, Room.IRegisterUnprocessedAudioEventListener,
    Room.IRemoveRoleChangeAuthorization, Room.IRequestRoleChange, Room.ISetFavorite, Room.ISetRoleChangeAuthorization,
    Room.ISetRoomProperties
{
    /// <summary>
    /// One entry per event, in arrival order. Enum arguments print through ToString, so a
    /// successful login reads "LoginComplete UserloginresultOK" and the tests can compare against
    /// literal text.
    /// </summary>
    public readonly List<string> Log = new();
    /// <summary>
    /// Token strings in arrival order, kept apart from Log so that expected log lines never depend
    /// on the token values.
    /// </summary>
    public readonly List<string> Tokens = new();
    /// <summary>
    /// The Log line for this event only says whether the participant was non-null; this list keeps
    /// the participant objects themselves.
    /// </summary>
    public readonly List<Participant> Joined = new();
    /// <summary>
    /// Each selection is copied with ToArray, so later changes to the list passed to the callback
    /// cannot alter the record. This event adds no Log line.
    /// </summary>
    public readonly List<Participant[]> Selections = new();
    /// <summary>
    /// Loudest-speaker changes go only here, as tuples, with no Log line.
    /// </summary>
    public readonly List<(Participant, bool, bool)> Loudest = new();
    /// <summary>
    /// These fields hold only the latest value; each matching callback overwrites them, including
    /// with whatever a failed create passes in.
    /// </summary>
    public bool Secure;
    public User.TenantCapabilities Capabilities;
    public List<User.UserAuthenticationInfo> AuthTypes;
    public Room Room;
    public Room.RoomProperties Props;
    public Call Call;
    public Contact Contact;

    /// <summary>
    /// Null when nothing has been heard, because of LastOrDefault.
    /// </summary>
    public string Last => Log.LastOrDefault();
    /// <summary>
    /// Copies the log before clearing it, so a later assertion sees only events after this point.
    /// </summary>
    public List<string> Take() { var heard = Log.ToList(); Log.Clear(); return heard; }
    /// <summary>
    /// Joins each argument's ToString with single spaces; a null argument becomes an empty string,
    /// which leaves a double space in the line.
    /// </summary>
    void Add(params object[] args) => Log.Add(string.Join(" ", args));

    /// <summary>
    /// Capabilities and the secure flag are stored before the log line is written, so a test that
    /// has just read Last can also read them.
    /// </summary>
    public void OnLoginComplete(User.UserLoginResult result, bool secure, User.TenantCapabilities capabilities)
    { Secure = secure; Capabilities = capabilities; Add("LoginComplete", result); }
    public void OnLoggedOut(User.UserLogoutReason reason) => Add("LoggedOut", reason);
    public void OnConnectionStatusChanged(User.UserConnectionStatusChangedReason reason) => Add("ConnectionStatusChanged", reason);
    /// <summary>
    /// The log records only the token type, such as "TokenReceived UsertokentypeAccessToken"; the
    /// token text goes to Tokens.
    /// </summary>
    public void OnTokenReceived(string token, User.UserTokenType tokenType) { Tokens.Add(token); Add("TokenReceived", tokenType); }
    public void OnWebProxyCredentialsRequest(string webProxyAddress) => Add("WebProxyCredentialsRequest", webProxyAddress);
    /// <summary>
    /// Only the number of entries is logged; the list itself stays in AuthTypes so a test can
    /// inspect it.
    /// </summary>
    public void OnAuthTypes(User.UserGetAuthTypesResult result, List<User.UserAuthenticationInfo> authTypes)
    { AuthTypes = authTypes; Add("AuthTypes", result, authTypes.Count); }
    public void OnAuthTypesWebProxyCredentialsRequest(string webProxyAddress) => Add("AuthTypesWebProxyCredentialsRequest", webProxyAddress);
    public void OnPasswordResetUrl(string passwordResetUrl) => Add("PasswordResetUrl", passwordResetUrl);
    public void OnRoomSearchResults(string searchText, User.UserSearchResult result, List<RoomInfo> roomInfo, ulong numRecords)
        => Add("RoomSearchResults", searchText, result, roomInfo.Count, numRecords);
    public void OnUserSearchResults(string searchText, User.UserSearchResult result, List<ContactInfo> contacts, ulong numRecords)
        => Add("UserSearchResults", searchText, result, contacts.Count, numRecords);
    public void OnFavoriteRoomResults(User.UserSearchResult result, List<RoomInfo> roomInfo) => Add("FavoriteRoomResults", result, roomInfo.Count);
    public void OnRecentRoomResults(User.UserSearchResult result, List<RoomInfo> roomInfo) => Add("RecentRoomResults", result, roomInfo.Count);
    /// <summary>
    /// Room is assigned whatever the callback passes, so after a failed create it holds that value
    /// rather than the previous room.
    /// </summary>
    public void OnRoomCreated(Room room, User.UserRoomCreateResult result, string createToken) { Room = room; Add("RoomCreated", result, createToken); }
    public void OnCallCreated(Call call, User.UserCallCreateResult result, string createToken) { Call = call; Add("CallCreated", result, createToken); }
    public void OnGetContactResult(Contact contact, User.UserGetContactResult result) { Contact = contact; Add("GetContactResult", result); }
    public void OnCallCreatedByInvite(Call call, Contact inviter) { Call = call; Contact = inviter; Add("CallCreatedByInvite"); }
    public void OnUpdateSelf(Contact contact) => Add("UpdateSelf");
    public void OnUpdateRosterContact(Contact contact) => Add("UpdateRosterContact");
    public void OnRemoveRosterContact(string uri) => Add("RemoveRosterContact", uri);
    /// <summary>
    /// The room's id goes into the line, so a test can tell which room an invite created.
    /// </summary>
    public void OnRoomCreatedByInvite(Room room, Contact inviter, string message)
    { Room = room; Contact = inviter; Add("RoomCreatedByInvite", room.GetId(), message); }
    public void OnRoomInviteCancelled(RoomInfo roomInfo, string message) => Add("RoomInviteCancelled", message);
    /// <summary>
    /// Neither licence callback logs the key itself, only the event name.
    /// </summary>
    public void OnLicenseReceived(string licenseKey) => Add("LicenseReceived");
    public void OnGetLicenseKey(string licenseKey) => Add("GetLicenseKey");

    public void OnEntered(Room.RoomEnterResult result) => Add("Entered", result);
    public void OnExited(Room.RoomExitReason reason) => Add("Exited", reason);
    public void OnIncomingEntered(Room.RoomEnterResult result) => Add("IncomingEntered", result);
    public void OnIncomingExited(Room.RoomExitReason reason) => Add("IncomingExited", reason);
    public void OnMediaRouteAcquired() => Add("RouteAcquired");
    public void OnMediaRouteAcquireFailed(Room.RoomMediaFailReason reason) => Add("RouteFailed", reason);
    public void OnMediaEnabled() => Add("MediaEnabled");
    public void OnMediaFailed(Room.RoomMediaFailReason reason) => Add("MediaFailed", reason);
    public void OnMediaDisabled(Room.RoomMediaDisableReason reason) => Add("MediaDisabled", reason);
    public void OnDeleteResult(Room.RoomDeleteResult result) => Add("Deleted", result);
    public void OnGetHistoryResults(List<ChatMessage> records, long historySize, Room.RoomSearchResult result)
        => Add("History", records.Count, historySize, result);
    public void OnGetRoomPropertiesResult(Room.RoomGetPropertiesResult result, Room.RoomProperties roomProperties)
    { Props = roomProperties; Add("GotProperties", result); }
    public void OnInviteResult(string inviteeId, Room.RoomInviteResult result) => Add("Invite", inviteeId, result);
    public void OnMessageSearchResults(string searchText, List<ChatMessage> records, Room.RoomSearchResult result)
        => Add("Search", searchText, records.Count, result);
    /// <summary>
    /// Only whether a sender participant was supplied is recorded, not who it was.
    /// </summary>
    public void OnMessageReceived(Participant participant, ChatMessage chatMessage) => Add("Received", participant != null);
    /// <summary>
    /// Logs whether the acknowledged message still has a native object behind it.
    /// </summary>
    public void OnMessageAcknowledged(ChatMessage chatMessage) => Add("Acknowledged", chatMessage.GetObjectPtr() != IntPtr.Zero);
    public void OnMessageRead(Participant participant, long messageId) => Add("Read", messageId);
    public void OnMessageTypingIndication(Participant participant, ChatMessage.ChatMessageTypingIndication typingIndication)
        => Add("Typing", typingIndication);
    public void OnModerationResult(Room.RoomModerationResult result, string userContext) => Add("Moderation", result, userContext);
    public void OnParticipantJoined(Participant participant) { Joined.Add(participant); Add("Joined", participant != null); }
    public void OnParticipantLeft(Participant participant) => Add("Left", participant != null);
    public void OnDynamicParticipantChanged(List<Participant> selectedParticipants) => Selections.Add(selectedParticipants.ToArray());
    public void OnLoudestParticipantChanged(Participant participant, bool isAudioOnly, bool isStatic) => Loudest.Add((participant, isAudioOnly, isStatic));
    public void OnPipLocationChanged(int x, int y, uint width, uint height, bool isExpanded) => Add("Pip", x, y, width, height, isExpanded);
    public void RecorderInCall(bool recorderInCall) => Add("Recorder", recorderInCall);
    /// <summary>
    /// Only the two bandwidth figures are logged; the CPU encode and decode figures are dropped.
    /// </summary>
    public void OnAvailableResourcesChanged(uint cpuEncode, uint cpuDecode, uint bandwidthSend, uint bandwidthReceive)
        => Add("Resources", bandwidthSend, bandwidthReceive);
    public void OnMaxRemoteSourcesChanged(uint maxRemoteSources) => Add("MaxSources", maxRemoteSources);
    /// <summary>
    /// Only the description field of the new properties is logged.
    /// </summary>
    public void OnRoomPropertiesChanged(Room.RoomProperties roomProperties) => Add("PropertiesChanged", roomProperties.description);
    public void OnSetSubject(string subject) => Add("Subject", subject);
    public void OnUnprocessedAudioSupportChanged(bool supported) => Add("UnprocessedSupported", supported);
    public void OnUnprocessedAudioStarted(bool started) => Add("UnprocessedStarted", started);
    public void OnRemoveRoleChangeAuthorizationResult(Room.RoomRemoveRoleChangeAuthorizationResult result, string userContext)
        => Add("RemoveAuth", result, userContext);
    public void OnRequestRoleChangeResult(Room.RoomRequestRoleChangeResult result, string userContext) => Add("RoleChange", result, userContext);
    public void OnSetFavoriteResult(bool isFavorite, Room.RoomSetFavoriteResult result) => Add("Favorite", isFavorite, result);
    public void OnSetRoleChangeAuthorizationResult(Room.RoomSetRoleChangeAuthorizationResult result, string userContext)
        => Add("SetAuth", result, userContext);
    public void OnSetRoomPropertiesResult(Room.RoomSetPropertiesResult result) => Add("SetProperties", result);
}

// The users, rooms, devices and listeners of one test, made the way an application makes them.
// The binding expects its caller to keep them alive while native code may call back into them, so
// each test keeps what it makes and disposes it when it ends (xunit disposes the test class). The
// libEvdaFen stand-in's service lasts the whole run, so every test uses names of its own.
public abstract class Session : IDisposable
{
    /// <summary>
    /// The host every helper logs in to.
    /// </summary>
    protected const string Host = "evdafen.test";
    /// <summary>
    /// Everything this test has created, in creation order.
    /// </summary>
    readonly List<object> kept = new();

    /// <summary>
    /// Returns its argument, so a construction or a callback result can be wrapped inline.
    /// </summary>
    protected T Keep<T>(T made)
    {
        kept.Add(made);
        return made;
    }

    public void Dispose()
    {
        // Disposes in reverse, so rooms and listeners made after their user are released before
        // that user. Items that are not IDisposable are skipped by the as cast.
        for (int i = kept.Count - 1; i >= 0; i--)
            (kept[i] as IDisposable)?.Dispose();
    }

    protected Listener Listen() => Keep(new Listener());

    /// <summary>
    /// The cast on null selects the constructor overload that takes an Endpoint.
    /// </summary>
    protected User NewUser() => Keep(new User((Endpoint)null));

    /// <summary>
    /// Logs in with a fixed password and port 443, and requires the success line to be the last
    /// thing heard.
    /// </summary>
    protected User LogIn(string name)
    {
        User user = NewUser();
        Listener heard = Listen();
        Assert.True(user.Login(name, "secret", Host, 443, "", heard));
        Assert.Equal("LoginComplete UserloginresultOK", heard.Last);
        return user;
    }

    // The room with this id: made by its first user (the owner), found by the others.
    protected Room RoomOf(User user, string id, bool create = true)
    {
        Listener heard = Listen();
        // create picks CreateRoomWithId; false looks up an existing room with CreateRoomFromId.
        // Either way the token "token-" + id must come back in the callback.
        Assert.True(create ? user.CreateRoomWithId(id, "token-" + id, heard) : user.CreateRoomFromId(id, "token-" + id, heard));
        Assert.Equal("RoomCreated UserroomcreateresultOK token-" + id, heard.Last);
        // Kept so the room is disposed before the user that made it.
        return Keep(heard.Room);
    }

    protected Room Topic(User user, string name, string description)
    {
        Listener heard = Listen();
        // Every topic room uses the create token "topic", which is what the assertion below
        // expects.
        Assert.True(user.CreateTopicRoom(name, description, "topic", heard));
        Assert.Equal("RoomCreated UserroomcreateresultOK topic", heard.Last);
        return Keep(heard.Room);
    }

    protected Listener Enter(Room room, string password = "")
    {
        Listener heard = Listen();
        Assert.True(room.Enter(password, heard));
        // Take checks that entering produced exactly one event and clears the log, so the returned
        // listener starts empty for the caller's own checks.
        Assert.Equal(new[] { "Entered RoomenterresultOK" }, heard.Take());
        return heard;
    }

    // The room's properties with one change made, set back through SetRoomProperties.
    protected void SetProperties(Room room, Action<Room.RoomProperties> change, string expected = "SetProperties RoomsetpropertiesresultOK")
    {
        Listener heard = Listen();
        Assert.True(room.GetRoomProperties(heard));
        // The properties heard from GetRoomProperties are passed to change and then handed
        // straight back to SetRoomProperties.
        change(heard.Props);
        Assert.True(room.SetRoomProperties(heard.Props, heard));
        // Exactly two events, get then set. A different set result can be expected through the
        // expected parameter.
        Assert.Equal(new[] { "GotProperties RoomgetpropertiesresultOK", expected }, heard.Log);
    }
}
