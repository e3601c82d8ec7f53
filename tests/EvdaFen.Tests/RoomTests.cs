/*
 * Drives Room through the native service the way several logged-in users would, with every
 * asynchronous outcome gathered by Listener objects and compared as text. Each test logs users in
 * under names used by no other test, gets one room per user with RoomOf, where only the first user
 * creates it and the rest join it with create false, and enters with Enter. Listener.Take returns
 * what was heard since the previous Take, so each check sees only the events of the steps just
 * before it. Several calls return true on acceptance and report their real outcome only as an
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdaFen;
using Xunit;

// Room, used the way an application uses it: users log in, rooms come from the User create
// methods, and a second logged-in user in the same test is the other participant.
public class RoomTests : Session
{
    [Fact]
    public void EnterChecksThePasswordAndReachesTheOtherParticipant()
    {
        User owner = LogIn("r1-owner"), guest = LogIn("r1-guest");
        // The guest's room comes from RoomOf with create false, so both users are in the same
        // room, the one the owner creates.
        Room ownerRoom = RoomOf(owner, "r1-room"), guestRoom = RoomOf(guest, "r1-room", create: false);
        SetProperties(ownerRoom, p => p.password = "secret");
        Listener ownerHeard = Enter(ownerRoom, "secret"), guestHeard = Listen();
        Assert.True(ownerRoom.RegisterParticipantEventListener(ownerHeard));

        // Enter accepts the wrong password and returns true; the refusal arrives only as the
        // Entered event, and the owner hears no join.
        Assert.True(guestRoom.Enter("wrong", guestHeard));
        Assert.Equal(new[] { "Entered RoomenterresultInvalidPassword" }, guestHeard.Take());
        Assert.Empty(ownerHeard.Log);
        Assert.True(guestRoom.Enter("secret", guestHeard));
        Assert.Equal(new[] { "Entered RoomenterresultOK" }, guestHeard.Take());
        // The owner's participant listener hears the guest join only after the right password.
        Assert.Equal(new[] { "Joined True" }, ownerHeard.Take());

        Assert.True(guestRoom.Leave());
        Assert.Equal(new[] { "Exited RoomexitreasonLeft" }, guestHeard.Take());
        Assert.Equal(new[] { "Left True" }, ownerHeard.Take());
        // A second Leave fails because the guest is no longer in the room.
        Assert.False(guestRoom.Leave());
    }

    [Fact]
    public void TheSelectionAndTheLoudestFollowWhoJoinsAndLeaves()
    {
        User alice = LogIn("r18-alice"), bob = LogIn("r18-bob"), carol = LogIn("r18-carol");
        Room aliceRoom = RoomOf(alice, "r18-room");
        Room bobRoom = RoomOf(bob, "r18-room", create: false), carolRoom = RoomOf(carol, "r18-room", create: false);
        // Alice enters first and listens, so every later join and leave reaches her listener.
        Listener heard = Enter(aliceRoom);
        Assert.True(aliceRoom.RegisterParticipantEventListener(heard));
        // Bob's room gets a camera before he enters; Carol's gets none.
        bobRoom.AddLocalCamera(Keep(new LocalCamera(IntPtr.Zero)), false);
        Enter(bobRoom);
        Enter(carolRoom);
        Assert.True(bobRoom.Leave());
        // Joined lists participants in the order they joined, so index 0 is Bob and index 1 is
        // Carol.
        Participant bobs = heard.Joined[0], carols = heard.Joined[1];
        // The first selection is empty, Bob's join selects him, Carol's join puts her ahead of
        // him, and Bob's leave leaves only Carol.
        Assert.Equal(new[] { new Participant[0], new[] { bobs }, new[] { carols, bobs }, new[] { carols } }, heard.Selections);
        Assert.Equal(new[] { (bobs, false, false), (carols, true, false) }, heard.Loudest);

        // Bob comes back as the same participant, now the only one shown.
        Assert.True(aliceRoom.SetMaxVideoSources(1));
        Enter(bobRoom);
        // Bob rejoining comes back as the same Participant wrapper that his first join gave.
        Assert.Same(bobs, heard.Joined[2]);
        Assert.Equal(new[] { bobs }, heard.Selections.Last());
        Assert.Equal((bobs, false, false), heard.Loudest.Last());
    }

    [Fact]
    public void AcceptIncomingEntersTheRoomOfAnInviteAndRejectIncomingDropsIt()
    {
        User host = LogIn("r2-host"), accepting = LogIn("r2-accepting"), rejecting = LogIn("r2-rejecting");
        Room room = RoomOf(host, "r2-room");
        Listener hostHeard = Enter(room), acceptingHeard = Listen(), rejectingHeard = Listen();
        Assert.True(room.RegisterParticipantEventListener(hostHeard));
        Assert.True(accepting.RegisterRoomEventListener(acceptingHeard));
        Assert.True(rejecting.RegisterRoomEventListener(rejectingHeard));

        Assert.True(room.Invite("r2-accepting", "join us", hostHeard));
        // The room event listener receives the room made by the invite; AcceptIncoming enters it
        // and reports through the listener given here.
        Assert.True(Keep(acceptingHeard.Room).AcceptIncoming(acceptingHeard));
        Assert.Equal(new[] { "RoomCreatedByInvite r2-room join us", "IncomingEntered RoomenterresultOK" }, acceptingHeard.Take());
        // The host hears the invite result before the join it leads to.
        Assert.Equal(new[] { "Invite r2-accepting RoominviteresultOK", "Joined True" }, hostHeard.Take());

        Assert.True(room.Invite("r2-rejecting", "join us too", hostHeard));
        Room rejected = Keep(rejectingHeard.Room);
        // RejectIncoming succeeds only once; a later AcceptIncoming still returns true but reports
        // Cancelled through the listener.
        Assert.True(rejected.RejectIncoming());
        Assert.False(rejected.RejectIncoming());
        Assert.True(rejected.AcceptIncoming(rejectingHeard));
        Assert.Equal(new[] { "RoomCreatedByInvite r2-room join us too", "IncomingEntered RoomenterresultCancelled" }, rejectingHeard.Log);
    }

    [Fact]
    public void MediaRouteAndMediaNeedAnEnteredRoom()
    {
        Room room = RoomOf(LogIn("r3-user"), "r3-room");
        Listener heard = Listen();
        Assert.True(room.AcquireMediaRoute(heard));
        Assert.True(room.EnableMedia(heard));
        // Before entering, route and media requests return true and fail through the listener with
        // InvalidRoom, while DisableMedia fails at once and sends nothing.
        Assert.False(room.DisableMedia());
        Assert.Equal(new[] { "RouteFailed RoommediafailreasonInvalidRoom", "MediaFailed RoommediafailreasonInvalidRoom" }, heard.Take());

        Enter(room);
        Assert.True(room.AcquireMediaRoute(heard));
        Assert.True(room.EnableMedia(heard));
        Assert.True(room.DisableMedia());
        // Log holds only the events after the Take above, in call order.
        Assert.Equal(new[] { "RouteAcquired", "MediaEnabled", "MediaDisabled RoommediadisablereasonDisabled" }, heard.Log);
    }

    // Adds a and b, then b again with removeOthers, then removes b: GetSelected... follows, with
    // the very wrappers that were added.
    void CheckDevices<T>(Func<T> make, Action<T, bool> add, Action<T> remove, Func<List<T>> selected) where T : class
    {
        T a = Keep(make()), b = Keep(make());
        add(a, false);
        add(b, false);
        // The selected list keeps the order of adding and gives back the same wrapper objects.
        Assert.Equal(new[] { a, b }, selected());
        add(b, true);
        // Adding b again with removeOthers true drops a even though b was already selected.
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

        // The room keeps its own hold on a selected camera whose wrapper is gone, and lists it
        // with a new wrapper.
        var camera = new LocalCamera(IntPtr.Zero);
        // The id is read before Dispose so the camera listed afterwards can be matched to it.
        string id = camera.GetId();
        room.AddLocalCamera(camera, false);
        camera.Dispose();
        var cameras = new List<LocalCamera>();
        room.GetSelectedLocalCameras(ref cameras);
        Assert.NotSame(camera, Assert.Single(cameras));
        Assert.Equal(id, Keep(cameras[0]).GetId());
    }

    [Fact]
    public void LocalSettingsAreKept()
    {
        User user = LogIn("r5-user"), other = LogIn("r5-other");
        Room room = RoomOf(user, "r5-room");
        var renderer = Keep(new LocalRenderer(IntPtr.Zero));
        // Placing a generation fails until a dynamic local renderer is set.
        Assert.False(room.SetDynamicGenerationPosition(0, 10, 20, 640, 360, 33));
        Assert.True(room.SetDynamicLocalRenderer(renderer));
        Assert.True(room.SetDynamicGenerationPosition(0, 10, 20, 640, 360, 33));
        Assert.True(room.SetMaxAudioSources(3));
        Assert.True(room.SetMaxVideoSources(6));
        room.SetMaxSendBitRate(512);
        room.SetMaxReceiveBitRate(2048);
        Listener heard = Listen();
        Assert.True(room.RegisterResourceManagerEventListener(heard));
        // Registering reports the current state at once: send and receive bit rates, then the
        // maximum video sources; the audio sources limit of 3 does not appear.
        Assert.Equal(new[] { "Resources 512 2048", "MaxSources 6" }, heard.Take());

        // With ReportLocalParticipantOnJoined on, one hears one's own joining too.
        Room otherRoom = RoomOf(other, "r5-room", create: false);
        Assert.True(room.ReportLocalParticipantOnJoined(true));
        Assert.True(room.RegisterParticipantEventListener(heard));
        Assert.True(otherRoom.RegisterParticipantEventListener(heard));
        Enter(room);
        // Only this room has entered, and with the flag on, its own listener hears its own join.
        Assert.Equal(new[] { "Joined True" }, heard.Take());
        Assert.True(otherRoom.ReportLocalParticipantOnJoined(false));
        Enter(otherRoom);
        // The other room has the flag off, so the single Joined here is the first room hearing the
        // other user arrive.
        Assert.Equal(new[] { "Joined True" }, heard.Take());
    }

    [Fact]
    public void ShowThrottleSettingsAreKept()
    {
        Room room = RoomOf(LogIn("r6-user"), "r6-room");
        room.SetShowThrottle(Room.RoomShowThrottle.RoomshowthrottleWINDOWSIZE);
        room.SetShowThrottleTimerInterval(7);
        room.SetShowThrottleWindowSizeChangeThreshold(25);
        // Each show throttle setting reads back as set.
        Assert.Equal((Room.RoomShowThrottle.RoomshowthrottleWINDOWSIZE, 7u, 25u),
            (room.GetShowThrottle(), room.GetShowThrottleTimerInterval(), room.GetShowThrottleWindowSizeChangeThreshold()));
    }

    [Fact]
    public void GetStatsWithoutARecordFails()
    {
        // Nothing in the binding makes a RoomStats record, so a caller has none to give.
        Room room = RoomOf(LogIn("r7-user"), "r7-room");
        var stats = new RoomStats(IntPtr.Zero);
        Assert.False(room.GetStats(ref stats));
        Assert.Equal(IntPtr.Zero, stats.GetObjectPtr());
        RoomStats none = null;
        // A failed GetStats leaves the reference as it was, whether a zero-pointer record or null.
        Assert.False(room.GetStats(ref none));
        Assert.Null(none);
    }

    [Fact]
    public void RoomPropertiesAreSetByTheOwnerAndReachTheOthers()
    {
        User owner = LogIn("r9-owner"), guest = LogIn("r9-guest");
        Room ownerRoom = RoomOf(owner, "r9-room"), guestRoom = RoomOf(guest, "r9-room", create: false);
        Enter(ownerRoom);
        Listener guestHeard = Enter(guestRoom);
        Assert.True(guestRoom.RegisterRoomPropertiesEventListener(guestHeard));

        // The room keeps its own copy of a profile: the caller's may change or go.
        var profile = Room.RoomProperties.RoomParticipantProfileFactory.Create();
        profile.userId = "r9-guest";
        // The guest's properties listener hears the owner's change with the new description.
        SetProperties(ownerRoom, p => { p.description = "weekly sync"; p.participantProfiles.Add(profile); });
        Assert.Equal(new[] { "PropertiesChanged weekly sync" }, guestHeard.Take());
        profile.userId = "changed";
        // The caller's profile is changed and destroyed, yet the properties read below still hold
        // the earlier user id.
        Room.RoomProperties.RoomParticipantProfileFactory.Destroy(profile);

        // The third argument is the result SetProperties expects: a guest may not change the
        // properties.
        SetProperties(guestRoom, p => p.description = "hijacked", "SetProperties RoomsetpropertiesresultUnauthorized");
        Listener heard = Listen();
        // GetRoomProperties delivers the properties through the listener's Props.
        Assert.True(guestRoom.GetRoomProperties(heard));
        Assert.Equal("weekly sync", heard.Props.description);
        Assert.Equal("r9-guest", Assert.Single(heard.Props.participantProfiles).userId);
        // The refused change sent no event to the guest's properties listener.
        Assert.Empty(guestHeard.Log);
    }

    [Fact]
    public void SubjectReachesEveryoneInTheRoomUntilUnregistered()
    {
        User owner = LogIn("r10-owner"), guest = LogIn("r10-guest");
        Room ownerRoom = RoomOf(owner, "r10-room"), guestRoom = RoomOf(guest, "r10-room", create: false);
        Listener ownerHeard = Enter(ownerRoom), guestHeard = Enter(guestRoom);
        Assert.True(ownerRoom.RegisterSubjectEventListener(ownerHeard));
        Assert.True(guestRoom.RegisterSubjectEventListener(guestHeard));
        // A subject set by the guest reaches both members' subject listeners, the sender's
        // included.
        Assert.True(guestRoom.SetSubject("release plan"));
        Assert.Equal(new[] { "Subject release plan" }, ownerHeard.Take());
        Assert.Equal(new[] { "Subject release plan" }, guestHeard.Take());
        Assert.True(guestRoom.UnregisterSubjectEventListener());
        Assert.True(ownerRoom.SetSubject("retro"));
        Assert.Equal(new[] { "Subject retro" }, ownerHeard.Take());
        // After unregistering, the guest hears nothing of the owner's new subject.
        Assert.Empty(guestHeard.Log);
    }

    [Fact]
    public void OnlyTheOwnerDeletesAndADeletedRoomCannotBeEntered()
    {
        User owner = LogIn("r10d-owner"), guest = LogIn("r10d-guest");
        Room ownerRoom = RoomOf(owner, "r10d-room"), guestRoom = RoomOf(guest, "r10d-room", create: false);
        Listener heard = Listen();
        // Delete reports only through the listener: the guest is refused and the owner succeeds.
        guestRoom.Delete(heard);
        ownerRoom.Delete(heard);
        // Entering a deleted room still returns true and reports UnknownRoom.
        Assert.True(guestRoom.Enter("", heard));
        Assert.Equal(new[] { "Deleted RoomdeleteresultUnauthorized", "Deleted RoomdeleteresultOK", "Entered RoomenterresultUnknownRoom" },
            heard.Log);
    }

    [Fact]
    public void InvitesReachLoggedInUsersAndFailForOfflineOnes()
    {
        User host = LogIn("r11-host"), first = LogIn("r11-first"), second = LogIn("r11-second");
        Room room = RoomOf(host, "r11-room");
        Listener hostHeard = Listen(), firstHeard = Listen(), secondHeard = Listen();
        Assert.True(first.RegisterRoomEventListener(firstHeard));
        Assert.True(second.RegisterRoomEventListener(secondHeard));

        Assert.True(room.Invite("r11-first", "hello", hostHeard));
        // The room made by the invite belongs to the invited user, and the invite carries a
        // non-zero contact record.
        Assert.Same(first, Keep(firstHeard.Room).GetUser());
        Assert.NotEqual(IntPtr.Zero, firstHeard.Contact.GetObjectPtr());
        // Inviting a user who is not logged in returns true; the offline result comes only as an
        // event.
        Assert.True(room.Invite("r11-nobody", "hello", hostHeard));
        // InviteN reports one result per name, in list order.
        Assert.True(room.InviteN(new List<string> { "r11-second", "r11-nobody" }, "hi", hostHeard));
        SetProperties(room, p => p.members.AddRange(new[] { "r11-first", "r11-absent" }));
        // InviteAll invites the members set just above, in order: r11-first succeeds and
        // r11-absent is offline.
        Assert.True(room.InviteAll("all", hostHeard));
        Assert.Equal(new[] { "Invite r11-first RoominviteresultOK", "Invite r11-nobody RoominviteresultUserIsOffline",
            "Invite r11-second RoominviteresultOK", "Invite r11-nobody RoominviteresultUserIsOffline",
            "Invite r11-first RoominviteresultOK", "Invite r11-absent RoominviteresultUserIsOffline" }, hostHeard.Log);
        Assert.Equal(new[] { "RoomCreatedByInvite r11-room hi" }, secondHeard.Take());
        // Each successful invite reaches its user with its own text, and offline names reach no
        // one.
        Assert.Equal(new[] { "RoomCreatedByInvite r11-room hello", "RoomCreatedByInvite r11-room all" }, firstHeard.Take());

        // CancelInvite succeeds once; the cancelled user hears it with an empty text field, and
        // accepting afterwards reports Cancelled.
        Assert.True(room.CancelInvite("r11-second"));
        Assert.False(room.CancelInvite("r11-second"));
        Assert.Equal(new[] { "RoomInviteCancelled " }, secondHeard.Log);
        Assert.True(Keep(secondHeard.Room).AcceptIncoming(secondHeard));
        Assert.Equal("IncomingEntered RoomenterresultCancelled", secondHeard.Last);
    }

    [Fact]
    public void BootedParticipantsExitWithBooted()
    {
        User owner = LogIn("r12-owner"), first = LogIn("r12-first"), second = LogIn("r12-second");
        Room ownerRoom = RoomOf(owner, "r12-room");
        Room firstRoom = RoomOf(first, "r12-room", create: false), secondRoom = RoomOf(second, "r12-room", create: false);
        Listener ownerHeard = Enter(ownerRoom), firstHeard = Enter(firstRoom), secondHeard = Enter(secondRoom);
        Assert.True(ownerRoom.RegisterParticipantEventListener(ownerHeard));

        // A plain participant can boot no one, and nothing reaches the second participant.
        Assert.False(firstRoom.BootParticipant("r12-second", "no right"));
        Assert.False(firstRoom.BootAllParticipants("no right"));
        Assert.Empty(secondHeard.Log);
        Assert.True(ownerRoom.BootParticipant("r12-first", "off topic"));
        Assert.Equal(new[] { "Exited RoomexitreasonBooted" }, firstHeard.Take());
        Assert.Empty(secondHeard.Log);
        // BootAllParticipants boots only the remaining participant, not the owner, who hears one
        // Left per booted user.
        Assert.True(ownerRoom.BootAllParticipants("closing"));
        Assert.Equal(new[] { "Exited RoomexitreasonBooted" }, secondHeard.Take());
        Assert.Equal(new[] { "Left True", "Left True" }, ownerHeard.Take());
        // With nobody left to boot, the call fails.
        Assert.False(ownerRoom.BootAllParticipants("no one left"));
    }

    [Fact]
    public void ChatMessagesReachTheSenderAsAcknowledgedAndTheOthersAsReceived()
    {
        User sender = LogIn("r13-sender"), reader = LogIn("r13-reader");
        Room senderRoom = RoomOf(sender, "r13-room"), readerRoom = RoomOf(reader, "r13-room", create: false);
        // Sending before entering fails.
        Assert.False(senderRoom.SendMessage("before entering"));
        Listener senderHeard = Enter(senderRoom), readerHeard = Enter(readerRoom);
        Assert.True(senderRoom.RegisterMessageEventListener(senderHeard));
        Assert.True(readerRoom.RegisterMessageEventListener(readerHeard));

        Assert.True(senderRoom.SendMessage("hello"));
        // An empty message is refused and causes no event, so only "hello" is acknowledged and
        // received.
        Assert.False(senderRoom.SendMessage(""));
        Assert.Equal(new[] { "Acknowledged True" }, senderHeard.Take());
        Assert.Equal(new[] { "Received True" }, readerHeard.Take());
        // The room's first message has id 1.
        Assert.True(readerRoom.SendMessageAcknowledged(1));
        // Only one message was sent, so id 2 is unknown and the acknowledgement fails.
        Assert.False(readerRoom.SendMessageAcknowledged(2));
        Assert.True(readerRoom.SendMessageTypingIndication(ChatMessage.ChatMessageTypingIndication.ChatmessagetypingindicationStart));
        // The sender hears the read receipt and the typing start, while the reader hears nothing
        // of its own actions.
        Assert.Equal(new[] { "Read 1", "Typing ChatmessagetypingindicationStart" }, senderHeard.Take());
        Assert.Empty(readerHeard.Log);
    }

    [Fact]
    public void HistoryAndSearchReadTheRoomsLog()
    {
        Room room = RoomOf(LogIn("r13h-user"), "r13h-room");
        Enter(room);
        // Four messages are sent, two of them containing "standup".
        foreach (var text in new[] { "standup at nine", "lunch?", "standup moved", "done" })
            Assert.True(room.SendMessage(text));

        Listener heard = Listen();
        // Each line reports records returned, then the room's total of 4. GetHistory(2) gives 2.
        // The counts fit the last two arguments as how many to take before and after the anchor:
        // id 2 with one each way gives 3, id 99 gives none, the far future with two before gives
        // 2, and time 0 with three after gives 3.
        Assert.True(room.GetHistory(2, heard));
        Assert.True(room.GetHistoryById(2, 1, 1, heard));
        Assert.True(room.GetHistoryById(99, 1, 1, heard));
        // Every message was sent after time 0 and before the year 3000.
        Assert.True(room.GetHistoryByTime(32503680000000, 2, 9, heard));
        Assert.True(room.GetHistoryByTime(0, 2, 3, heard));
        // Search finds both "standup" messages; with 1 as the second argument it gives 1 of them,
        // and "holiday" finds none.
        Assert.True(room.MessageSearch("standup", 0, 10, heard));
        Assert.True(room.MessageSearch("standup", 1, 10, heard));
        Assert.True(room.MessageSearch("holiday", 0, 10, heard));
        Assert.Equal(new[] { "History 2 4 RoomsearchresultOK", "History 3 4 RoomsearchresultOK",
            "History 0 4 RoomsearchresultNoRecords", "History 2 4 RoomsearchresultOK", "History 3 4 RoomsearchresultOK",
            "Search standup 2 RoomsearchresultOK", "Search standup 1 RoomsearchresultOK",
            "Search holiday 0 RoomsearchresultNoRecords" }, heard.Log);
    }

    /// <summary>
    /// Eight moderation requests, each for all or for one named participant, run by both users; the
    /// context string comes back with each result.
    /// </summary>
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
        Listener ownerHeard = Enter(ownerRoom), guestHeard = Enter(guestRoom);
        Assert.True(ownerRoom.RegisterModerationResultEventListener(ownerHeard));
        Assert.True(guestRoom.RegisterModerationResultEventListener(guestHeard));
        // For each request the owner's listener hears OK and the guest's hears Unauthorized, each
        // with its own context.
        for (int i = 0; i < ModerationRequests.Length; i++)
        {
            Assert.True(ModerationRequests[i](ownerRoom, "owner-" + i));
            Assert.True(ModerationRequests[i](guestRoom, "guest-" + i));
            Assert.Equal(new[] { "Moderation RoommoderationresultOK owner-" + i }, ownerHeard.Take());
            Assert.Equal(new[] { "Moderation RoommoderationresultUnauthorized guest-" + i }, guestHeard.Take());
        }
        // A participant not in the room is refused with false and no event, as the empty log after
        // the last request also shows.
        Assert.False(ownerRoom.RequestAudioSilenceForParticipant("r14-absent", "absent"));
        Assert.True(ownerRoom.UnRegisterModerationResultEventListener());
        Assert.True(ownerRoom.RequestVideoSilenceForAll("unheard"));
        Assert.Empty(ownerHeard.Log);
    }

    /// <summary>
    /// Builds a role authorization record with hasPassCode set and the given code.
    /// </summary>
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
        Listener ownerHeard = Listen(), guestHeard = Listen();
        // The guest may not set the authorization; the owner then sets pass code 1234 for the
        // moderator role.
        Assert.True(guestRoom.SetRoleChangeAuthorization(moderator, PassCode("1234"), guestHeard, "g-set"));
        Assert.True(ownerRoom.SetRoleChangeAuthorization(moderator, PassCode("1234"), ownerHeard, "o-set"));
        // A wrong code is refused, and a plain participant may not remove the authorization.
        Assert.True(guestRoom.RequestRoleChange(moderator, PassCode("0000"), guestHeard, "g-wrong"));
        Assert.True(guestRoom.RemoveRoleChangeAuthorization(moderator, guestHeard, "g-remove"));
        Assert.True(guestRoom.RequestRoleChange(moderator, PassCode("1234"), guestHeard, "g-right"));
        // Now a moderator, the guest may remove the pass code; then it no longer serves.
        Assert.True(guestRoom.RemoveRoleChangeAuthorization(moderator, guestHeard, "g-remove-again"));
        // The owner's request with 1234 is refused because the guest removed that pass code above.
        Assert.True(ownerRoom.RequestRoleChange(moderator, PassCode("1234"), ownerHeard, "o-request"));
        Assert.Equal(new[] { "SetAuth RoomsetrolechangeauthorizationresultOK o-set", "RoleChange RoomrequestrolechangeresultUnauthorized o-request" },
            ownerHeard.Log);
        Assert.Equal(new[] { "SetAuth RoomsetrolechangeauthorizationresultUnauthorized g-set",
            "RoleChange RoomrequestrolechangeresultUnauthorized g-wrong",
            "RemoveAuth RoomremoverolechangeauthorizationresultUnauthorized g-remove",
            "RoleChange RoomrequestrolechangeresultOK g-right",
            "RemoveAuth RoomremoverolechangeauthorizationresultOK g-remove-again" }, guestHeard.Log);
    }

    [Fact]
    public void StateListenersHearTheStateOnRegistrationAndTheChangesUntilUnregistered()
    {
        Room room = RoomOf(LogIn("r16-user"), "r16-room");
        Listener heard = Listen();
        Assert.True(room.RegisterPipEventListener(heard));
        Assert.True(room.RegisterRecorderInCallEventListener(heard));
        Assert.True(room.RegisterResourceManagerEventListener(heard));
        Assert.True(room.RegisterUnprocessedAudioEventListener(heard));
        // Registering each listener reports the current state at once: one line each for pip and
        // recorder, two for resources and maximum sources, and two for unprocessed audio.
        Assert.Equal(new[] { "Pip 0 0 0 0 False", "Recorder False", "Resources 0 0", "MaxSources 0",
            "UnprocessedSupported True", "UnprocessedStarted False" }, heard.Take());

        var mic = Keep(new LocalMicrophone(IntPtr.Zero));
        Assert.True(room.SetMaxVideoSources(4));
        room.SetMaxSendBitRate(300);
        room.SetMaxReceiveBitRate(900);
        room.AddLocalMicrophone(mic, false, false);
        room.RemoveLocalMicrophone(mic);
        // Each change is reported as it happens; the receive rate report repeats the send rate,
        // and adding then removing the microphone starts and stops unprocessed audio.
        Assert.Equal(new[] { "MaxSources 4", "Resources 300 0", "Resources 300 900", "UnprocessedStarted True", "UnprocessedStarted False" },
            heard.Take());

        Assert.True(room.UnregisterPipEventListener());
        Assert.True(room.UnregisterRecorderInCallEventListener());
        Assert.True(room.UnregisterResourceManagerEventListener());
        Assert.True(room.UnregisterUnprocessedAudioEventListener());
        Assert.True(room.SetMaxVideoSources(2));
        room.SetMaxSendBitRate(100);
        room.AddLocalMicrophone(mic, true, false);
        // After all four listeners are unregistered, further changes produce no events.
        Assert.Empty(heard.Log);
    }
}
