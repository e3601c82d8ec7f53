using System;
using System.Collections.Generic;
using System.Linq;
using EvdaFen;
using Xunit;

// Room, used the way an application uses it: users log in, rooms come from the User create
// methods, and a second logged-in user in the same test is the other participant. Each test uses
// its own user and room names, as the stand-in's service lasts the whole run.
public class RoomTests
{
    // Writes down everything it hears, one line per event: the event's name and its arguments.
    sealed class Ear : Room.IEnter, Room.IAcceptIncoming, Room.IAcquireMediaRoute, Room.IEnableMedia, Room.IDelete,
        Room.IGetHistory, Room.IGetRoomProperties, Room.IInvite, Room.IMessageSearch, Room.IRegisterMessageEventListener,
        Room.IRegisterModerationResultEventListener, Room.IRegisterParticipantEventListener, Room.IRegisterPipEventListener,
        Room.IRegisterRecorderInCallEventListener, Room.IRegisterResourceManagerEventListener,
        Room.IRegisterRoomPropertiesEventListener, Room.IRegisterSubjectEventListener,
        Room.IRegisterUnprocessedAudioEventListener, Room.IRemoveRoleChangeAuthorization, Room.IRequestRoleChange,
        Room.ISetFavorite, Room.ISetRoleChangeAuthorization, Room.ISetRoomProperties,
        User.ILogin, User.ICreateRoomFromId, User.IRegisterRoomEventListener, User.IGetFavoriteRooms
    {
        public readonly List<string> Log = new();
        public Room Room;
        public Room.RoomProperties Props;
        public int Records = -1;
        public readonly List<Participant> Joined = new();
        public readonly List<List<Participant>> Selections = new();
        public readonly List<(Participant, bool, bool)> Loudest = new();

        void Add(params object[] args) => Log.Add(string.Join(" ", args));
        public List<string> Take() { var heard = Log.ToList(); Log.Clear(); return heard; }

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
        { Records = records.Count; Add("History", records.Count, historySize, result); }
        public void OnGetRoomPropertiesResult(Room.RoomGetPropertiesResult result, Room.RoomProperties roomProperties)
        { Props = roomProperties; Add("GotProperties", result); }
        public void OnInviteResult(string inviteeId, Room.RoomInviteResult result) => Add("Invite", inviteeId, result);
        public void OnMessageSearchResults(string searchText, List<ChatMessage> records, Room.RoomSearchResult result)
            => Add("Search", searchText, records.Count, result);
        public void OnMessageReceived(Participant participant, ChatMessage chatMessage) => Add("Received", participant != null);
        public void OnMessageAcknowledged(ChatMessage chatMessage) => Add("Acknowledged", chatMessage.GetObjectPtr() != IntPtr.Zero);
        public void OnMessageRead(Participant participant, long messageId) => Add("Read", messageId);
        public void OnMessageTypingIndication(Participant participant, ChatMessage.ChatMessageTypingIndication typingIndication)
            => Add("Typing", typingIndication);
        public void OnModerationResult(Room.RoomModerationResult result, string userContext) => Add("Moderation", result, userContext);
        public void OnParticipantJoined(Participant participant) { Joined.Add(participant); Add("Joined", participant != null); }
        public void OnParticipantLeft(Participant participant) => Add("Left", participant != null);
        public void OnDynamicParticipantChanged(List<Participant> selectedParticipants) => Selections.Add(selectedParticipants);
        public void OnLoudestParticipantChanged(Participant participant, bool isAudioOnly, bool isStatic) => Loudest.Add((participant, isAudioOnly, isStatic));
        public void OnPipLocationChanged(int x, int y, uint width, uint height, bool isExpanded) => Add("Pip", x, y, width, height, isExpanded);
        public void RecorderInCall(bool recorderInCall) => Add("Recorder", recorderInCall);
        public void OnAvailableResourcesChanged(uint cpuEncode, uint cpuDecode, uint bandwidthSend, uint bandwidthReceive)
            => Add("Resources", bandwidthSend, bandwidthReceive);
        public void OnMaxRemoteSourcesChanged(uint maxRemoteSources) => Add("MaxSources", maxRemoteSources);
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
        public void OnLoginComplete(User.UserLoginResult result, bool secure, User.TenantCapabilities capabilities) => Add("Login", result);
        public void OnLoggedOut(User.UserLogoutReason reason) => Add("LoggedOut", reason);
        public void OnConnectionStatusChanged(User.UserConnectionStatusChangedReason reason) { }
        public void OnTokenReceived(string token, User.UserTokenType tokenType) { }
        public void OnWebProxyCredentialsRequest(string webProxyAddress) { }
        public void OnRoomCreated(Room room, User.UserRoomCreateResult result, string createToken) { Room = room; Add("Created", result, createToken); }
        public void OnRoomCreatedByInvite(Room room, Contact inviter, string message) { Room = room; Add("InvitedTo", room.GetId(), message); }
        public void OnRoomInviteCancelled(RoomInfo roomInfo, string message) => Add("InviteCancelled");
        public void OnFavoriteRoomResults(User.UserSearchResult searchResult, List<RoomInfo> roomInfo) => Add("Favorites", roomInfo.Count);
    }

    // Users, rooms and listeners of the running test, kept alive until it ends: the wrappers hold
    // only weak handles of themselves, and native code calls back into them.
    readonly List<object> keep = new();

    User LogIn(string name)
    {
        var user = new User((Endpoint)null);
        var ear = new Ear();
        keep.Add(user);
        keep.Add(ear);
        Assert.True(user.Login(name, "password", "evdafen.test", 443, "", ear));
        Assert.Equal(new[] { "Login UserloginresultOK" }, ear.Log);
        return user;
    }

    // The room with this id: made by its first user (the owner), found by the others.
    Room RoomOf(User user, string id, bool create = true)
    {
        var ear = new Ear();
        keep.Add(ear);
        Assert.True(create ? user.CreateRoomWithId(id, "token-" + id, ear) : user.CreateRoomFromId(id, "token-" + id, ear));
        Assert.Equal(new[] { "Created UserroomcreateresultOK token-" + id }, ear.Log);
        keep.Add(ear.Room);
        return ear.Room;
    }

    Ear Enter(Room room, string password = "")
    {
        var ear = new Ear();
        keep.Add(ear);
        Assert.True(room.Enter(password, ear));
        Assert.Equal(new[] { "Entered RoomenterresultOK" }, ear.Take());
        return ear;
    }

    // The owner's properties with one change made, set back through SetRoomProperties.
    static void SetProperties(Room room, Action<Room.RoomProperties> change, string expected = "SetProperties RoomsetpropertiesresultOK")
    {
        var ear = new Ear();
        Assert.True(room.GetRoomProperties(ear));
        change(ear.Props);
        Assert.True(room.SetRoomProperties(ear.Props, ear));
        Assert.Equal(new[] { "GotProperties RoomgetpropertiesresultOK", expected }, ear.Log);
    }

    [Fact]
    public void EnterChecksThePasswordAndReachesTheOtherParticipant()
    {
        User owner = LogIn("r1-owner"), guest = LogIn("r1-guest");
        Room ownerRoom = RoomOf(owner, "r1-room"), guestRoom = RoomOf(guest, "r1-room", create: false);
        SetProperties(ownerRoom, p => p.password = "secret");
        Ear ownerEar = Enter(ownerRoom, "secret"), guestEar = new Ear();
        Assert.True(ownerRoom.RegisterParticipantEventListener(ownerEar));

        Assert.True(guestRoom.Enter("wrong", guestEar));
        Assert.Equal(new[] { "Entered RoomenterresultInvalidPassword" }, guestEar.Take());
        Assert.Empty(ownerEar.Log);
        Assert.True(guestRoom.Enter("secret", guestEar));
        Assert.Equal(new[] { "Entered RoomenterresultOK" }, guestEar.Take());
        Assert.Equal(new[] { "Joined True" }, ownerEar.Take());

        Assert.True(guestRoom.Leave());
        Assert.Equal(new[] { "Exited RoomexitreasonLeft" }, guestEar.Take());
        Assert.Equal(new[] { "Left True" }, ownerEar.Take());
        Assert.False(guestRoom.Leave());
    }

    [Fact]
    public void EnterOfAMembersOnlyRoomNeedsMembership()
    {
        User owner = LogIn("r1m-owner"), member = LogIn("r1m-member"), stranger = LogIn("r1m-stranger");
        Room ownerRoom = RoomOf(owner, "r1m-room");
        SetProperties(ownerRoom, p => { p.isMembersOnly = true; p.members.Add("r1m-member"); });
        var ear = new Ear();
        Assert.True(RoomOf(stranger, "r1m-room", create: false).Enter("", ear));
        Assert.True(RoomOf(member, "r1m-room", create: false).Enter("", ear));
        Assert.Equal(new[] { "Entered RoomenterresultNotMember", "Entered RoomenterresultOK" }, ear.Log);
    }

    [Fact]
    public void AcceptIncomingEntersTheRoomOfAnInviteAndRejectIncomingDropsIt()
    {
        User host = LogIn("r2-host"), accepting = LogIn("r2-accepting"), rejecting = LogIn("r2-rejecting");
        Room room = RoomOf(host, "r2-room");
        Ear hostEar = Enter(room), acceptingEar = new Ear(), rejectingEar = new Ear();
        Assert.True(room.RegisterParticipantEventListener(hostEar));
        Assert.True(accepting.RegisterRoomEventListener(acceptingEar));
        Assert.True(rejecting.RegisterRoomEventListener(rejectingEar));

        Assert.True(room.Invite("r2-accepting", "join us", hostEar));
        Assert.True(acceptingEar.Room.AcceptIncoming(acceptingEar));
        Assert.Equal(new[] { "InvitedTo r2-room join us", "IncomingEntered RoomenterresultOK" }, acceptingEar.Take());
        Assert.Equal(new[] { "Invite r2-accepting RoominviteresultOK", "Joined True" }, hostEar.Take());

        Assert.True(room.Invite("r2-rejecting", "join us too", hostEar));
        Room rejected = rejectingEar.Room;
        keep.Add(rejected);
        Assert.True(rejected.RejectIncoming());
        Assert.False(rejected.RejectIncoming());
        Assert.True(rejected.AcceptIncoming(rejectingEar));
        Assert.Equal(new[] { "InvitedTo r2-room join us too", "IncomingEntered RoomenterresultCancelled" }, rejectingEar.Log);
    }

    [Fact]
    public void MediaRouteAndMediaNeedAnEnteredRoom()
    {
        Room room = RoomOf(LogIn("r3-user"), "r3-room");
        var ear = new Ear();
        Assert.True(room.AcquireMediaRoute(ear));
        Assert.True(room.EnableMedia(ear));
        Assert.False(room.DisableMedia());
        Assert.Equal(new[] { "RouteFailed RoommediafailreasonInvalidRoom", "MediaFailed RoommediafailreasonInvalidRoom" }, ear.Take());

        Enter(room);
        Assert.True(room.AcquireMediaRoute(ear));
        Assert.True(room.EnableMedia(ear));
        Assert.True(room.DisableMedia());
        Assert.Equal(new[] { "RouteAcquired", "MediaEnabled", "MediaDisabled RoommediadisablereasonDisabled" }, ear.Log);
    }

    // Adds a and b, then b again with removeOthers, then removes b: GetSelected... follows, with
    // the very wrappers that were added.
    static void CheckDevices<T>(Func<T> make, Action<T, bool> add, Action<T> remove, Func<List<T>> selected) where T : class
    {
        T a = make(), b = make();
        add(a, false);
        add(b, false);
        Assert.Equal(new[] { a, b }, selected());
        Assert.Same(a, selected()[0]);
        add(b, true);
        Assert.Same(b, Assert.Single(selected()));
        remove(b);
        Assert.Empty(selected());
    }

    [Fact]
    public void LocalDevicesAddedToARoomAreTheSelectedOnes()
    {
        Room room = RoomOf(LogIn("r4-user"), "r4-room");
        CheckDevices(() => new LocalCamera(IntPtr.Zero), room.AddLocalCamera, room.RemoveLocalCamera,
            () => { var l = new List<LocalCamera>(); room.GetSelectedLocalCameras(ref l); return l; });
        CheckDevices(() => new LocalMicrophone(IntPtr.Zero), (d, o) => room.AddLocalMicrophone(d, o, true), room.RemoveLocalMicrophone,
            () => { var l = new List<LocalMicrophone>(); room.GetSelectedLocalMicrophones(ref l); return l; });
        CheckDevices(() => new LocalMonitor(IntPtr.Zero), room.AddLocalMonitor, room.RemoveLocalMonitor,
            () => { var l = new List<LocalMonitor>(); room.GetSelectedLocalMonitors(ref l); return l; });
        CheckDevices(() => new LocalRenderer(IntPtr.Zero), room.AddLocalRenderer, room.RemoveLocalRenderer,
            () => { var l = new List<LocalRenderer>(); room.GetSelectedLocalRenderers(ref l); return l; });
        CheckDevices(() => new LocalSpeaker(IntPtr.Zero), (d, o) => room.AddLocalSpeaker(d, o, true), room.RemoveLocalSpeaker,
            () => { var l = new List<LocalSpeaker>(); room.GetSelectedLocalSpeakers(ref l); return l; });
        CheckDevices(() => new LocalWindowShare(IntPtr.Zero), room.AddLocalWindowShare, room.RemoveLocalWindowShare,
            () => { var l = new List<LocalWindowShare>(); room.GetSelectedLocalWindowShares(ref l); return l; });

        // The room keeps its own hold on a selected camera whose wrapper is gone.
        var camera = new LocalCamera(IntPtr.Zero);
        string id = camera.GetId();
        room.AddLocalCamera(camera, false);
        camera.Dispose();
        var cameras = new List<LocalCamera>();
        room.GetSelectedLocalCameras(ref cameras);
        Assert.NotSame(camera, Assert.Single(cameras));
        Assert.Equal(id, cameras[0].GetId());
    }

    [Fact]
    public void VirtualSourcesAreKeptApartFromTheLocalDevices()
    {
        Room room = RoomOf(LogIn("r4v-user"), "r4v-room");
        var share = new LocalWindowShare(IntPtr.Zero);
        room.AddLocalWindowShare(share, false);
        // The C# virtual source and share have no constructor from a native handle.
        var source = new VirtualVideoSource();
        var virtualShare = new VirtualWindowShare();
        room.AddVirtualVideoSource(source, true);
        room.AddVirtualWindowShare(virtualShare, true);
        room.RemoveVirtualVideoSource(source);
        room.RemoveVirtualWindowShare(virtualShare);
        var shares = new List<LocalWindowShare>();
        room.GetSelectedLocalWindowShares(ref shares);
        Assert.Same(share, Assert.Single(shares));
    }

    [Fact]
    public void LocalSettingsAreKept()
    {
        User user = LogIn("r5-user"), other = LogIn("r5-other");
        Room room = RoomOf(user, "r5-room");
        var renderer = new LocalRenderer(IntPtr.Zero);
        Assert.False(room.SetDynamicGenerationPosition(0, 10, 20, 640, 360, 33));
        Assert.True(room.SetDynamicLocalRenderer(renderer));
        Assert.True(room.SetDynamicGenerationPosition(0, 10, 20, 640, 360, 33));
        Assert.False(room.SetDynamicGenerationPosition(1, 10, 20, 0, 360, 33));
        Assert.True(room.SetMaxAudioSources(3));
        Assert.True(room.SetMaxVideoSources(6));
        room.SetMaxSendBitRate(512);
        room.SetMaxReceiveBitRate(2048);
        var ear = new Ear();
        Assert.True(room.RegisterResourceManagerEventListener(ear));
        Assert.Equal(new[] { "Resources 512 2048", "MaxSources 6" }, ear.Take());

        // With ReportLocalParticipantOnJoined on, one hears one's own joining too.
        Room otherRoom = RoomOf(other, "r5-room", create: false);
        Assert.True(room.ReportLocalParticipantOnJoined(true));
        Assert.True(room.RegisterParticipantEventListener(ear));
        Assert.True(otherRoom.RegisterParticipantEventListener(ear));
        Enter(room);
        Assert.Equal(new[] { "Joined True" }, ear.Take());
        Assert.True(otherRoom.ReportLocalParticipantOnJoined(false));
        Enter(otherRoom);
        Assert.Equal(new[] { "Joined True" }, ear.Take());
    }

    [Fact]
    public void ShowThrottleSettingsAreKept()
    {
        Room room = RoomOf(LogIn("r6-user"), "r6-room");
        room.SetShowThrottle(Room.RoomShowThrottle.RoomshowthrottleWINDOWSIZE);
        room.SetShowThrottleTimerInterval(7);
        room.SetShowThrottleWindowSizeChangeThreshold(25);
        Assert.Equal(Room.RoomShowThrottle.RoomshowthrottleWINDOWSIZE, room.GetShowThrottle());
        Assert.Equal(7u, room.GetShowThrottleTimerInterval());
        Assert.Equal(25u, room.GetShowThrottleWindowSizeChangeThreshold());
        room.SetShowThrottle(Room.RoomShowThrottle.RoomshowthrottleTIMED);
        Assert.Equal(Room.RoomShowThrottle.RoomshowthrottleTIMED, room.GetShowThrottle());
    }

    [Fact]
    public void StatisticsDialogAndStats()
    {
        Room room = RoomOf(LogIn("r7-user"), "r7-room");
        room.ShowStatisticsDialog();
        room.ResizeStatisticsDialog(800, 600);
        room.HideStatisticsDialog();
        // RoomStats has no factory: any native stats record serves.
        IntPtr record = EndpointStatsFactory.DalmevelEndpointStatsConstructDefaultNative();
        var stats = new RoomStats(record);
        Assert.True(room.GetStats(ref stats));
        Assert.Equal(record, stats.GetObjectPtr());
        var none = new RoomStats(IntPtr.Zero);
        Assert.False(room.GetStats(ref none));
        EndpointStatsFactory.DalmevelEndpointStatsDestructNative(record);
    }

    [Fact]
    public void IdTypeAndUserOfARoom()
    {
        User user = LogIn("r8-user"), other = LogIn("r8-other");
        Room room = RoomOf(user, "r8-room"), found = RoomOf(other, "r8-room", create: false);
        Assert.Equal("r8-room", room.GetId());
        Assert.Equal("r8-room", found.GetId());
        Assert.Same(user, room.GetUser());
        Assert.Same(other, found.GetUser());

        var ear = new Ear();
        Assert.True(user.CreateTopicRoom("r8-topic", "about", "t", ear));
        Assert.Equal(Room.RoomType.RoomtypeTopic, ear.Room.GetType());
        Assert.True(user.CreateTestCallRoom("t", ear));
        Assert.Equal(Room.RoomType.RoomtypeTestCall, ear.Room.GetType());
        Assert.True(user.GetConversationRoom(new List<string> { "r8-other" }, "t", ear));
        Assert.Equal(Room.RoomType.RoomtypeConversation, ear.Room.GetType());
    }

    [Fact]
    public void RoomPropertiesAreSetByTheOwnerAndReachTheOthers()
    {
        User owner = LogIn("r9-owner"), guest = LogIn("r9-guest");
        Room ownerRoom = RoomOf(owner, "r9-room"), guestRoom = RoomOf(guest, "r9-room", create: false);
        Enter(ownerRoom);
        Ear guestEar = Enter(guestRoom);
        Assert.True(guestRoom.RegisterRoomPropertiesEventListener(guestEar));

        // The room keeps its own copy of a profile: the caller's may change or go.
        var profile = Room.RoomProperties.RoomParticipantProfileFactory.Create();
        profile.userId = "r9-guest";
        SetProperties(ownerRoom, p => { p.description = "weekly sync"; p.participantProfiles.Add(profile); });
        Assert.Equal(new[] { "PropertiesChanged weekly sync" }, guestEar.Take());
        profile.userId = "changed";
        profile.GetObjectPtr();
        Room.RoomProperties.RoomParticipantProfileFactory.Destroy(profile);
        SetProperties(guestRoom, p => p.description = "hijacked", "SetProperties RoomsetpropertiesresultUnauthorized");
        var ear = new Ear();
        Assert.True(guestRoom.GetRoomProperties(ear));
        Assert.Equal("weekly sync", ear.Props.description);
        Assert.Equal("r9-guest", Assert.Single(ear.Props.participantProfiles).userId);
        Assert.Empty(guestEar.Log);
    }

    [Fact]
    public void SubjectReachesTheRoomAndFavoritesFollowSetFavorite()
    {
        User owner = LogIn("r10-owner"), guest = LogIn("r10-guest");
        Room ownerRoom = RoomOf(owner, "r10-room"), guestRoom = RoomOf(guest, "r10-room", create: false);
        Ear ownerEar = Enter(ownerRoom), guestEar = Enter(guestRoom);
        Assert.True(ownerRoom.RegisterSubjectEventListener(ownerEar));
        Assert.True(guestRoom.RegisterSubjectEventListener(guestEar));
        Assert.True(guestRoom.SetSubject("release plan"));
        Assert.Equal(new[] { "Subject release plan" }, ownerEar.Take());
        Assert.Equal(new[] { "Subject release plan" }, guestEar.Take());
        Assert.True(guestRoom.UnregisterSubjectEventListener());
        Assert.True(ownerRoom.SetSubject("retro"));
        Assert.Equal(new[] { "Subject retro" }, ownerEar.Take());
        Assert.Empty(guestEar.Log);

        guestRoom.SetFavorite(true, guestEar);
        Assert.True(guest.GetFavoriteRooms(0, 10, guestEar));
        guestRoom.SetFavorite(false, guestEar);
        Assert.True(guest.GetFavoriteRooms(0, 10, guestEar));
        Assert.Equal(new[] { "Favorite True RoomsetfavoriteresultOK", "Favorites 1", "Favorite False RoomsetfavoriteresultOK", "Favorites 0" },
            guestEar.Log);
    }

    [Fact]
    public void OnlyTheOwnerDeletesAndADeletedRoomCannotBeEntered()
    {
        User owner = LogIn("r10d-owner"), guest = LogIn("r10d-guest");
        Room ownerRoom = RoomOf(owner, "r10d-room"), guestRoom = RoomOf(guest, "r10d-room", create: false);
        var ear = new Ear();
        guestRoom.Delete(ear);
        Enter(guestRoom);
        Assert.True(guestRoom.Leave());
        ownerRoom.Delete(ear);
        Assert.True(guestRoom.Enter("", ear));
        Assert.Equal(new[] { "Deleted RoomdeleteresultUnauthorized", "Deleted RoomdeleteresultOK", "Entered RoomenterresultUnknownRoom" },
            ear.Log);
    }

    [Fact]
    public void InvitesReachLoggedInUsersAndFailForOfflineOnes()
    {
        User host = LogIn("r11-host"), first = LogIn("r11-first"), second = LogIn("r11-second");
        Room room = RoomOf(host, "r11-room");
        Ear hostEar = new Ear(), firstEar = new Ear(), secondEar = new Ear();
        Assert.True(first.RegisterRoomEventListener(firstEar));
        Assert.True(second.RegisterRoomEventListener(secondEar));

        Assert.True(room.Invite("r11-first", "hello", hostEar));
        Assert.True(room.Invite("r11-nobody", "hello", hostEar));
        Assert.True(room.InviteN(new List<string> { "r11-second", "r11-nobody" }, "hi", hostEar));
        SetProperties(room, p => p.members.AddRange(new[] { "r11-first", "r11-absent" }));
        Assert.True(room.InviteAll("all", hostEar));
        Assert.Equal(new[] { "Invite r11-first RoominviteresultOK", "Invite r11-nobody RoominviteresultUserIsOffline",
            "Invite r11-second RoominviteresultOK", "Invite r11-nobody RoominviteresultUserIsOffline",
            "Invite r11-first RoominviteresultOK", "Invite r11-absent RoominviteresultUserIsOffline" }, hostEar.Log);
        Assert.Equal(new[] { "InvitedTo r11-room hi" }, secondEar.Take());
        Assert.Equal(new[] { "InvitedTo r11-room hello", "InvitedTo r11-room all" }, firstEar.Take());

        Assert.True(room.CancelInvite("r11-second"));
        Assert.False(room.CancelInvite("r11-second"));
        Assert.Equal(new[] { "InviteCancelled" }, secondEar.Log);
        Assert.True(secondEar.Room.AcceptIncoming(secondEar));
        Assert.Equal("IncomingEntered RoomenterresultCancelled", secondEar.Log.Last());
    }

    [Fact]
    public void TheSelectionAndTheLoudestFollowWhoJoinsAndLeaves()
    {
        User alice = LogIn("r18-alice"), bob = LogIn("r18-bob"), carol = LogIn("r18-carol");
        Room aliceRoom = RoomOf(alice, "r18-room");
        Room bobRoom = RoomOf(bob, "r18-room", create: false), carolRoom = RoomOf(carol, "r18-room", create: false);
        Ear ear = Enter(aliceRoom);
        Assert.True(aliceRoom.RegisterParticipantEventListener(ear));
        bobRoom.AddLocalCamera(new LocalCamera(IntPtr.Zero), false);
        Enter(bobRoom);
        Enter(carolRoom);
        Assert.True(bobRoom.Leave());
        Participant bobs = ear.Joined[0], carols = ear.Joined[1];
        Assert.Equal(new[] { new Participant[0], new[] { bobs }, new[] { carols, bobs }, new[] { carols } }, ear.Selections.Select(l => l.ToArray()));
        Assert.Equal(new[] { (bobs, false, false), (carols, true, false) }, ear.Loudest);

        Assert.True(aliceRoom.SetMaxVideoSources(1));
        Enter(bobRoom);
        // Bob comes back as the same participant, now the only one shown.
        Assert.Same(bobs, ear.Joined[2]);
        Assert.Equal(new[] { bobs }, ear.Selections.Last());
        Assert.Equal((bobs, false, false), ear.Loudest.Last());
    }

    [Fact]
    public void BootedParticipantsExitWithBooted()
    {
        User owner = LogIn("r12-owner"), first = LogIn("r12-first"), second = LogIn("r12-second");
        Room ownerRoom = RoomOf(owner, "r12-room");
        Room firstRoom = RoomOf(first, "r12-room", create: false), secondRoom = RoomOf(second, "r12-room", create: false);
        Ear ownerEar = Enter(ownerRoom), firstEar = Enter(firstRoom), secondEar = Enter(secondRoom);
        Assert.True(ownerRoom.RegisterParticipantEventListener(ownerEar));

        Assert.False(firstRoom.BootParticipant("r12-second", "no right"));
        Assert.False(firstRoom.BootAllParticipants("no right"));
        Assert.Empty(secondEar.Log);
        Assert.True(ownerRoom.BootParticipant("r12-first", "off topic"));
        Assert.Equal(new[] { "Exited RoomexitreasonBooted" }, firstEar.Take());
        Assert.Empty(secondEar.Log);
        Assert.True(ownerRoom.BootAllParticipants("closing"));
        Assert.Equal(new[] { "Exited RoomexitreasonBooted" }, secondEar.Take());
        Assert.Equal(new[] { "Left True", "Left True" }, ownerEar.Take());
        Assert.False(ownerRoom.BootAllParticipants("no one left"));
        Assert.False(firstRoom.Leave());
    }

    [Fact]
    public void ChatMessagesReachTheSenderAsAcknowledgedAndTheOthersAsReceived()
    {
        User sender = LogIn("r13-sender"), reader = LogIn("r13-reader");
        Room senderRoom = RoomOf(sender, "r13-room"), readerRoom = RoomOf(reader, "r13-room", create: false);
        Assert.False(senderRoom.SendMessage("before entering"));
        Ear senderEar = Enter(senderRoom), readerEar = Enter(readerRoom);
        Assert.True(senderRoom.RegisterMessageEventListener(senderEar));
        Assert.True(readerRoom.RegisterMessageEventListener(readerEar));

        Assert.True(senderRoom.SendMessage("hello"));
        Assert.False(senderRoom.SendMessage(""));
        Assert.Equal(new[] { "Acknowledged True" }, senderEar.Take());
        Assert.Equal(new[] { "Received True" }, readerEar.Take());
        // The room's first message has id 1.
        Assert.True(readerRoom.SendMessageAcknowledged(1));
        Assert.False(readerRoom.SendMessageAcknowledged(2));
        Assert.True(readerRoom.SendMessageTypingIndication(ChatMessage.ChatMessageTypingIndication.ChatmessagetypingindicationStart));
        Assert.Equal(new[] { "Read 1", "Typing ChatmessagetypingindicationStart" }, senderEar.Take());
        Assert.Empty(readerEar.Log);
    }

    [Fact]
    public void HistoryAndSearchReadTheRoomsLog()
    {
        User user = LogIn("r13h-user");
        Room room = RoomOf(user, "r13h-room");
        Enter(room);
        foreach (var text in new[] { "standup at nine", "lunch?", "standup moved" })
            Assert.True(room.SendMessage(text));
        System.Threading.Thread.Sleep(5);
        ulong between = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        System.Threading.Thread.Sleep(5);
        Assert.True(room.SendMessage("done"));

        var ear = new Ear();
        Assert.True(room.GetHistory(2, ear));
        Assert.True(room.GetHistoryById(2, 1, 1, ear));
        Assert.True(room.GetHistoryById(99, 1, 1, ear));
        Assert.True(room.GetHistoryByTime(between, 2, 0, ear));
        Assert.True(room.GetHistoryByTime(between, 0, 9, ear));
        Assert.True(room.MessageSearch("standup", 0, 10, ear));
        Assert.True(room.MessageSearch("standup", 1, 10, ear));
        Assert.True(room.MessageSearch("holiday", 0, 10, ear));
        Assert.Equal(new[] { "History 2 4 RoomsearchresultOK", "History 3 4 RoomsearchresultOK",
            "History 0 4 RoomsearchresultNoRecords", "History 2 4 RoomsearchresultOK", "History 1 4 RoomsearchresultOK",
            "Search standup 2 RoomsearchresultOK", "Search standup 1 RoomsearchresultOK",
            "Search holiday 0 RoomsearchresultNoRecords" }, ear.Log);
    }

    static readonly Func<Room, string, bool>[] ModerationRequests =
    {
        (room, context) => room.RequestAudioSilenceForAll(context),
        (room, context) => room.RequestAudioSilenceForParticipant("r14-owner", context),
        (room, context) => room.RequestVideoSilenceForAll(context),
        (room, context) => room.RequestVideoSilenceForParticipant("r14-owner", context),
        (room, context) => room.RevokeAudioForAll(true, context),
        (room, context) => room.RevokeAudioForParticipant("r14-guest", false, context),
        (room, context) => room.RevokeVideoForAll(false, context),
        (room, context) => room.RevokeVideoForParticipant("r14-guest", true, context),
    };

    [Fact]
    public void ModerationAnswersTheOwnerAndRefusesAPlainParticipant()
    {
        User owner = LogIn("r14-owner"), guest = LogIn("r14-guest");
        Room ownerRoom = RoomOf(owner, "r14-room"), guestRoom = RoomOf(guest, "r14-room", create: false);
        Ear ownerEar = Enter(ownerRoom), guestEar = Enter(guestRoom);
        Assert.True(ownerRoom.RegisterModerationResultEventListener(ownerEar));
        Assert.True(guestRoom.RegisterModerationResultEventListener(guestEar));
        for (int i = 0; i < ModerationRequests.Length; i++)
        {
            Assert.True(ModerationRequests[i](ownerRoom, "owner-" + i));
            Assert.True(ModerationRequests[i](guestRoom, "guest-" + i));
            Assert.Equal(new[] { "Moderation RoommoderationresultOK owner-" + i }, ownerEar.Take());
            Assert.Equal(new[] { "Moderation RoommoderationresultUnauthorized guest-" + i }, guestEar.Take());
        }
        Assert.False(ownerRoom.RequestAudioSilenceForParticipant("r14-absent", "absent"));
        Assert.True(ownerRoom.UnRegisterModerationResultEventListener());
        Assert.True(ownerRoom.RequestVideoSilenceForAll("unheard"));
        Assert.Empty(ownerEar.Log);
    }

    static Room.RoleAuthorization PassCode(string code)
    {
        var auth = Room.RoleAuthorizationFactory.Create();
        auth.hasPassCode = true;
        auth.passCode = code;
        return auth;
    }

    [Fact]
    public void RoleChangeNeedsThePassCodeTheOwnerSet()
    {
        User owner = LogIn("r15-owner"), guest = LogIn("r15-guest");
        Room ownerRoom = RoomOf(owner, "r15-room"), guestRoom = RoomOf(guest, "r15-room", create: false);
        var moderator = Room.Role.RoleModerator;
        Ear ownerEar = new Ear(), guestEar = new Ear();
        Assert.True(guestRoom.SetRoleChangeAuthorization(moderator, PassCode("1234"), guestEar, "g-set"));
        Assert.True(ownerRoom.SetRoleChangeAuthorization(moderator, PassCode("1234"), ownerEar, "o-set"));
        Assert.True(guestRoom.RequestRoleChange(moderator, PassCode("0000"), guestEar, "g-wrong"));
        Assert.True(guestRoom.RemoveRoleChangeAuthorization(moderator, guestEar, "g-remove"));
        Assert.True(guestRoom.RequestRoleChange(moderator, PassCode("1234"), guestEar, "g-right"));
        // Now a moderator, the guest may remove the pass code; then it no longer serves.
        Assert.True(guestRoom.RemoveRoleChangeAuthorization(moderator, guestEar, "g-remove-again"));
        Assert.True(ownerRoom.RequestRoleChange(moderator, PassCode("1234"), ownerEar, "o-request"));
        Assert.Equal(new[] { "SetAuth RoomsetrolechangeauthorizationresultOK o-set", "RoleChange RoomrequestrolechangeresultUnauthorized o-request" },
            ownerEar.Log);
        Assert.Equal(new[] { "SetAuth RoomsetrolechangeauthorizationresultUnauthorized g-set",
            "RoleChange RoomrequestrolechangeresultUnauthorized g-wrong",
            "RemoveAuth RoomremoverolechangeauthorizationresultUnauthorized g-remove",
            "RoleChange RoomrequestrolechangeresultOK g-right",
            "RemoveAuth RoomremoverolechangeauthorizationresultOK g-remove-again" }, guestEar.Log);
    }

    [Fact]
    public void StateListenersHearTheStateOnRegistrationAndTheChangesUntilUnregistered()
    {
        Room room = RoomOf(LogIn("r16-user"), "r16-room");
        var ear = new Ear();
        Assert.True(room.RegisterPipEventListener(ear));
        Assert.True(room.RegisterRecorderInCallEventListener(ear));
        Assert.True(room.RegisterResourceManagerEventListener(ear));
        Assert.True(room.RegisterUnprocessedAudioEventListener(ear));
        Assert.Equal(new[] { "Pip 0 0 0 0 False", "Recorder False", "Resources 0 0", "MaxSources 0",
            "UnprocessedSupported True", "UnprocessedStarted False" }, ear.Take());

        var mic = new LocalMicrophone(IntPtr.Zero);
        Assert.True(room.SetMaxVideoSources(4));
        room.SetMaxSendBitRate(300);
        room.SetMaxReceiveBitRate(900);
        room.AddLocalMicrophone(mic, false, false);
        room.RemoveLocalMicrophone(mic);
        Assert.Equal(new[] { "MaxSources 4", "Resources 300 0", "Resources 300 900", "UnprocessedStarted True", "UnprocessedStarted False" },
            ear.Take());

        Assert.True(room.UnregisterPipEventListener());
        Assert.True(room.UnregisterRecorderInCallEventListener());
        Assert.True(room.UnregisterResourceManagerEventListener());
        Assert.True(room.UnregisterUnprocessedAudioEventListener());
        Assert.True(room.SetMaxVideoSources(2));
        room.SetMaxSendBitRate(100);
        room.AddLocalMicrophone(mic, true, false);
        Assert.Empty(ear.Log);
    }

    [Fact]
    public void ACopyOfARoomHandleReachesTheSameRoom()
    {
        User user = LogIn("r17-user");
        Room room = RoomOf(user, "r17-room");
        Ear ear = Enter(room);
        Assert.True(room.RegisterParticipantEventListener(ear));
        var copy = new Room(room.GetObjectPtr());
        Assert.Equal("r17-room", copy.GetId());
        Assert.Same(user, copy.GetUser());
        Enter(copy);
        Assert.Equal(new[] { "Joined True" }, ear.Take());
        copy.Dispose();
        copy.Dispose();
        // The disposed copy has left the room without a word; the room goes on.
        Assert.True(room.SendMessage("still here"));
        Assert.Empty(ear.Log);
    }
}
