/*
 * Checks the factories and wrappers that carry data to and from native records. Each listed
 * factory's Create must give a non-zero record that its Destroy frees. Fields are written through
 * one wrapper and read through a second wrapper built from the same pointer, so the values can
 * only come from the record behind it; strings, signed and unsigned numbers, booleans, enums,
 * nested records, string lists and record lists are covered, along with unset fields, which read
 * back as false, empty or null. Records held in other records are destroyed after their container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdaFen;
using Xunit;

public class RecordTests
{
    /// <summary>
    /// Fails the test on a zero pointer and keeps the pointer, so the final count shows that every
    /// Create above was reached.
    /// </summary>
    static void Made(IntPtr ptr, List<IntPtr> made)
    {
        Assert.NotEqual(IntPtr.Zero, ptr);
        made.Add(ptr);
    }

    [Fact]
    public void EveryFactoryCreatesARecordThatItDestroys()
    {
        var made = new List<IntPtr>();
        { var o = CalendarConnPropsFactory.Create(); Made(o.GetObjectPtr(), made); CalendarConnPropsFactory.Destroy(o); }
        { var o = ContactFactory.Create(); Made(o.GetObjectPtr(), made); ContactFactory.Destroy(o); }
        { var o = EndpointStatsFactory.Create(); Made(o.GetObjectPtr(), made); EndpointStatsFactory.Destroy(o); }
        { var o = FormFieldFactory.Create(); Made(o.GetObjectPtr(), made); FormFieldFactory.Destroy(o); }
        { var o = FormFieldOptionFactory.Create(); Made(o.GetObjectPtr(), made); FormFieldOptionFactory.Destroy(o); }
        { var o = LatencyTestDataStatsFactory.Create(); Made(o.GetObjectPtr(), made); LatencyTestDataStatsFactory.Destroy(o); }
        { var o = LatencyTestStatsFactory.Create(); Made(o.GetObjectPtr(), made); LatencyTestStatsFactory.Destroy(o); }
        { var o = LocalMicrophoneStatsFactory.Create(); Made(o.GetObjectPtr(), made); LocalMicrophoneStatsFactory.Destroy(o); }
        { var o = LocalRendererStreamStatsFactory.Create(); Made(o.GetObjectPtr(), made); LocalRendererStreamStatsFactory.Destroy(o); }
        { var o = LocalSpeakerStatsFactory.Create(); Made(o.GetObjectPtr(), made); LocalSpeakerStatsFactory.Destroy(o); }
        { var o = LocalSpeakerStreamStatsFactory.Create(); Made(o.GetObjectPtr(), made); LocalSpeakerStreamStatsFactory.Destroy(o); }
        { var o = LogStatsFactory.Create(); Made(o.GetObjectPtr(), made); LogStatsFactory.Destroy(o); }
        { var o = MeetingAttendeeFactory.Create(); Made(o.GetObjectPtr(), made); MeetingAttendeeFactory.Destroy(o); }
        { var o = MeetingInfoFactory.Create(); Made(o.GetObjectPtr(), made); MeetingInfoFactory.Destroy(o); }
        { var o = RateShaperStatsFactory.Create(); Made(o.GetObjectPtr(), made); RateShaperStatsFactory.Destroy(o); }
        { var o = RemoteVideoSourceStatsFactory.Create(); Made(o.GetObjectPtr(), made); RemoteVideoSourceStatsFactory.Destroy(o); }
        { var o = RoomInfoFactory.Create(); Made(o.GetObjectPtr(), made); RoomInfoFactory.Destroy(o); }
        { var o = Room.GenerationDiffFactory.Create(); Made(o.GetObjectPtr(), made); Room.GenerationDiffFactory.Destroy(o); }
        { var o = Room.RoleAuthorizationFactory.Create(); Made(o.GetObjectPtr(), made); Room.RoleAuthorizationFactory.Destroy(o); }
        { var o = Room.RoomPropertiesFactory.Create(); Made(o.GetObjectPtr(), made); Room.RoomPropertiesFactory.Destroy(o); }
        { var o = Room.RoomProperties.RoomParticipantProfileFactory.Create(); Made(o.GetObjectPtr(), made); Room.RoomProperties.RoomParticipantProfileFactory.Destroy(o); }
        { var o = User.TenantCapabilitiesFactory.Create(); Made(o.GetObjectPtr(), made); User.TenantCapabilitiesFactory.Destroy(o); }
        { var o = User.UserAuthenticationInfoFactory.Create(); Made(o.GetObjectPtr(), made); User.UserAuthenticationInfoFactory.Destroy(o); }
        { var o = User.UserLoginInfoFactory.Create(); Made(o.GetObjectPtr(), made); User.UserLoginInfoFactory.Destroy(o); }
        { var o = VideoPlaneFactory.Create(); Made(o.GetObjectPtr(), made); VideoPlaneFactory.Destroy(o); }
        // One entry for each of the 25 Create and Destroy blocks above.
        Assert.Equal(25, made.Count);
    }

    [Fact]
    public void MediaRecordsReadBackWhatWasWritten()
    {
        var plane = VideoPlaneFactory.Create();
        (plane.buffer, plane.height, plane.offset, plane.pitch, plane.size, plane.width) = (new IntPtr(0x1000), 720, 16, 1536, 1105920, 1280);
        // A new wrapper built only from the pointer must read these values from the native record.
        var p = new VideoPlane(plane.GetObjectPtr());
        Assert.Equal((new IntPtr(0x1000), 720UL, 16UL, 1536UL, 1105920UL, 1280UL), (p.buffer, p.height, p.offset, p.pitch, p.size, p.width));
        VideoPlaneFactory.Destroy(plane);

        var shaper = RateShaperStatsFactory.Create();
        (shaper.delayNormal, shaper.delayRetransmit, shaper.dropNormal, shaper.packetsNormal, shaper.packetsRetransmit) = (1, 2, 3, 4, 5);
        var s = new RateShaperStats(shaper.GetObjectPtr());
        // All five shaper counters read back as uint.
        Assert.Equal((1u, 2u, 3u, 4u, 5u), (s.delayNormal, s.delayRetransmit, s.dropNormal, s.packetsNormal, s.packetsRetransmit));
        RateShaperStatsFactory.Destroy(shaper);

        var latency = LatencyTestStatsFactory.Create();
        var data = new[] { LatencyTestDataStatsFactory.Create(), LatencyTestDataStatsFactory.Create() };
        // Assigning a whole list of records stores them in the container; reading back yields
        // wrappers with the same pointers in the same order.
        latency.latencyTestDataStats = data.ToList();
        var l = new LatencyTestStats(latency.GetObjectPtr());
        Assert.Equal(data.Select(d => d.GetObjectPtr()), l.latencyTestDataStats.Select(d => d.GetObjectPtr()));
        LatencyTestStatsFactory.Destroy(latency);
        // Each element record is destroyed through its own factory, after the container that lists
        // it.
        foreach (var d in data)
            LatencyTestDataStatsFactory.Destroy(d);
    }

    [Fact]
    public void RoleAuthorizationAndGenerationDiffReadBackWhatWasWritten()
    {
        var role = Room.RoleAuthorizationFactory.Create();
        (role.hasPassCode, role.passCode) = (true, "4711");
        var a = new Room.RoleAuthorization(role.GetObjectPtr());
        // Both the flag and the pass code string read back as written.
        Assert.Equal((true, "4711"), (a.hasPassCode, a.passCode));
        Room.RoleAuthorizationFactory.Destroy(role);

        // The using declaration disposes the participant when the test ends, after the diff
        // holding it is destroyed.
        using var participant = new Participant(IntPtr.Zero);
        var diff = Room.GenerationDiffFactory.Create();
        (diff.newIndex, diff.oldIndex, diff.participant) = (3, -1, participant);
        var d = new Room.GenerationDiff(diff.GetObjectPtr());
        Assert.Equal((3, -1), (d.newIndex, d.oldIndex));
        // Reading the participant yields the very wrapper object that was stored, not a new one
        // for the same pointer.
        Assert.Same(participant, d.participant);
        Room.GenerationDiffFactory.Destroy(diff);

        var empty = Room.GenerationDiffFactory.Create();
        // A diff with no participant written reads back null, not a wrapper on a zero pointer.
        Assert.Null(new Room.GenerationDiff(empty.GetObjectPtr()).participant);
        Room.GenerationDiffFactory.Destroy(empty);
    }

    [Fact]
    public void RoomPropertiesReadBackFieldsListsAndProfiles()
    {
        var props = Room.RoomPropertiesFactory.Create();
        var guest = Room.RoomProperties.RoomParticipantProfileFactory.Create();
        (guest.camera, guest.chat, guest.microphone, guest.windowShare, guest.userId) = (Room.RoomProfileControlMode.RoomprofilecontrolmodeAlwaysOff,
            Room.RoomProfileControlMode.RoomprofilecontrolmodeDefault, Room.RoomProfileControlMode.RoomprofilecontrolmodeAlwaysOn,
            Room.RoomProfileControlMode.RoomprofilecontrolmodeDefault, "guest");
        // Profiles are added to the list in place, and defaultProfile is a nested record changed
        // through its own fields.
        props.participantProfiles.Add(guest);
        props.defaultProfile.userId = "everyone";
        props.defaultProfile.chat = Room.RoomProfileControlMode.RoomprofilecontrolmodeAlwaysOff;
        (props.calendarInviteBody, props.calendarInviteHTMLBody, props.calendarInviteSubject, props.description) = ("body", "<p>body</p>", "subject", "description");
        (props.designatedPresenter, props.language, props.loggingLocation, props.moderatorUrl) = ("ann", "en", "/logs", "https://mod");
        (props.name, props.password, props.webLink, props.creationTime, props.maxParticipants) = ("Weekly", "pw", "https://room", 1UL << 33, 42);
        // The chained assignment sets exactly seven flags to true.
        props.hasPassword = props.isMembersOnly = props.isModerated = props.isPublic = props.isSecure = props.isWaitingRoomEnabled = props.isLoggingPaused = true;
        props.administrators.AddRange(new[] { "ad1", "ad2" });
        props.members.Add("me1");
        props.moderators.Add("mo1");
        props.outcasts.Add("ou1");
        props.owners.AddRange(new[] { "ow1", "ow2" });

        var r = new Room.RoomProperties(props.GetObjectPtr());
        Assert.Equal(new[] { "body", "<p>body</p>", "subject", "description", "ann", "en", "/logs", "https://mod", "Weekly", "pw", "https://room" },
            new[] { r.calendarInviteBody, r.calendarInviteHTMLBody, r.calendarInviteSubject, r.description, r.designatedPresenter, r.language,
                r.loggingLocation, r.moderatorUrl, r.name, r.password, r.webLink });
        Assert.Equal((1UL << 33, 42u), (r.creationTime, r.maxParticipants));
        // The seven flags set above read true and the seven untouched ones read false.
        // hasCalendarInviteText and isPasswordProtected stay false although invite text and a
        // password were written, so each flag is its own field rather than derived from the
        // strings.
        Assert.Equal(new[] { false, true, false, false, true, false, true, true, false, false, true, false, true, true },
            new[] { r.hasCalendarInviteText, r.hasPassword, r.isBroadcastingEnabled, r.isLoggingEnabled, r.isLoggingPaused, r.isLoggingSupported,
                r.isMembersOnly, r.isModerated, r.isPasswordProtected, r.isPeertoPeerCallWithLegacy, r.isPublic, r.isRoleChangeAllowed,
                r.isSecure, r.isWaitingRoomEnabled });
        // The five string lists are joined in order, so each list must keep its own items and
        // their order.
        Assert.Equal(new[] { "ad1", "ad2", "me1", "mo1", "ou1", "ow1", "ow2" }, r.administrators.Concat(r.members).Concat(r.moderators).Concat(r.outcasts).Concat(r.owners));
        var g = Assert.Single(r.participantProfiles);
        // The profile read from the list carries the same control modes and user id as the one
        // added.
        Assert.Equal((guest.camera, guest.chat, guest.microphone, guest.windowShare, "guest"), (g.camera, g.chat, g.microphone, g.windowShare, g.userId));
        Assert.Equal(("everyone", Room.RoomProfileControlMode.RoomprofilecontrolmodeAlwaysOff), (r.defaultProfile.userId, r.defaultProfile.chat));
        // The properties record is destroyed before the profile record that was added to its list.
        Room.RoomPropertiesFactory.Destroy(props);
        Room.RoomProperties.RoomParticipantProfileFactory.Destroy(guest);
    }

    [Fact]
    public void UserRecordsReadBackWhatWasWritten()
    {
        var auth = User.UserAuthenticationInfoFactory.Create();
        (auth.authType, auth.property.name, auth.property.value) = (User.UserAuthType.UserauthtypeSaml, "idp", "https://idp");
        var a = new User.UserAuthenticationInfo(auth.GetObjectPtr());
        Assert.Equal((User.UserAuthType.UserauthtypeSaml, "idp", "https://idp"), (a.authType, a.property.name, a.property.value));

        var logins = new[] { User.UserLoginInfoFactory.Create(), User.UserLoginInfoFactory.Create() };
        (logins[0].result, logins[0].sourceIp, logins[0].timestamp) = ("ok", "10.0.0.1", "2024-05-01T10:00");
        logins[1].result = "denied";
        var caps = User.TenantCapabilitiesFactory.Create();
        caps.LoginAttemptInfo.AddRange(logins);
        // The authentication record's property is added to the endpoint behavior list and reads
        // back with the same name and value.
        caps.endpointBehavior.Add(auth.property);
        (caps.WSGMicroserviceAddress, caps.changePasswordUrl, caps.loginBannerData, caps.welcomeBannerData) = ("wsg", "https://pw", "login", "welcome");
        (caps.minimumRoomPinLength, caps.maximumRoomPinLength) = (4, 12);
        // The chained assignment sets four flags to true.
        caps.isGuestEnabled = caps.isPublicChatEnabled = caps.isTytoCareEnabled = caps.isWelcomeBannerEnabled = true;

        var c = new User.TenantCapabilities(caps.GetObjectPtr());
        // Strings never written read back as empty strings, not null.
        Assert.Equal(new[] { ("ok", "10.0.0.1", "2024-05-01T10:00"), ("denied", "", "") }, c.LoginAttemptInfo.Select(i => (i.result, i.sourceIp, i.timestamp)));
        Assert.Equal(("idp", "https://idp"), (Assert.Single(c.endpointBehavior).name, c.endpointBehavior[0].value));
        Assert.Equal(("wsg", "https://pw", "login", "welcome", 4, 12), (c.WSGMicroserviceAddress, c.changePasswordUrl, c.loginBannerData, c.welcomeBannerData,
            c.minimumRoomPinLength, c.maximumRoomPinLength));
        // The four flags set above read true and the other eleven read false; isLoginBannerEnabled
        // is false even though login banner text was written.
        Assert.Equal(new[] { false, false, true, false, false, false, false, true, false, false, false, false, true, false, true },
            new[] { c.isClientSideRoomModerationEnabled, c.isCreatePublicRoomEnabled, c.isGuestEnabled, c.isLoginBannerEnabled, c.isOpusAudioEnabled,
                c.isPersonalRoomEnabled, c.isPrivateChatEnabled, c.isPublicChatEnabled, c.isRoomModerationEnabled, c.isScheduledRoomEnabled,
                c.isSdk220Enabled, c.isTestCallEnabled, c.isTytoCareEnabled, c.isWSGMicroserviceEnabled, c.isWelcomeBannerEnabled });
        // The capabilities record goes first, then the login records it lists, then the
        // authentication record whose property it holds.
        User.TenantCapabilitiesFactory.Destroy(caps);
        foreach (var login in logins)
            User.UserLoginInfoFactory.Destroy(login);
        User.UserAuthenticationInfoFactory.Destroy(auth);
    }
}
