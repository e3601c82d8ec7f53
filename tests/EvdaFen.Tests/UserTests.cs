/*
 * Exercises User against one in-process service shared by the whole run: logins and tokens, proxy
 * and transport settings, room and user searches, room and call creation, contacts, roster,
 * favorites and listener registration. Each test logs in users with names of its own, then
 * compares the lines its Listener recorded, formatted by Listener.Add, against expected text.
 * Answered pairs a request's boolean return with its callback being the last line heard. LoginBy
 * maps a kind name onto one of seven login methods, so one theory can run the same steps for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdaFen;
using static EvdaFen.User;
using static EvdaFen.User.UserLoginResult;
using Xunit;

// User through the libEvdaFen stand-in's one in-process service.
public class UserTests : Session
{
    /// <summary>
    /// Any kind not named falls through to LoginWithTenantToken, so "TenantToken" takes that path.
    /// The secret reaches only Login and LoginAsGuest; the other methods take the credential alone.
    /// </summary>
    static bool LoginBy(User user, string kind, string credential, string secret, string host, Listener heard) => kind switch
    {
        "Login" => user.Login(credential, secret, host, 443, "", heard),
        "Guest" => user.LoginAsGuest(credential, secret, host, 443, "", heard),
        "AccessToken" => user.LoginWithAccessToken(credential, host, 443, "", heard),
        "CAC" => user.LoginWithCAC(credential, host, 443, "", heard),
        "RefreshToken" => user.LoginWithRefreshToken(credential, host, 443, "", heard),
        "SAML" => user.LoginWithSAML(credential, host, 443, "", heard),
        _ => user.LoginWithTenantToken(credential, host, 443, "", heard),
    };

    // The request was taken and its callback's line came last.
    static void Answered(bool asked, Listener heard, string line)
    {
        // Checks that the request was accepted, then that its callback produced the last line.
        Assert.True(asked);
        Assert.Equal(line, heard.Last);
    }

    /// <summary>
    /// Each row gives the result for an empty credential and for an empty secret. Kinds that never
    /// pass the secret log in OK without it.
    /// </summary>
    [Theory]
    [InlineData("Login", UserloginresultInvalidUser, UserloginresultInvalidPassword)]
    [InlineData("Guest", UserloginresultInvalidUser, UserloginresultMiscAuthError)]
    [InlineData("AccessToken", UserloginresultMiscAuthError, UserloginresultOK)]
    [InlineData("CAC", UserloginresultCertificateVerificationFailed, UserloginresultOK)]
    [InlineData("RefreshToken", UserloginresultMiscAuthError, UserloginresultOK)]
    [InlineData("SAML", UserloginresultMiscAuthError, UserloginresultOK)]
    [InlineData("TenantToken", UserloginresultMiscAuthError, UserloginresultOK)]
    public void EveryLoginVariantTakesTheIdFromItsCredentialAndFailsWithoutOne(string kind, UserLoginResult noCredential, UserLoginResult noSecret)
    {
        User user = NewUser();
        Listener heard = Listen();
        // id is the user the login should resolve to; for most kinds the credential is the id
        // itself.
        string id = "login-" + kind.ToLowerInvariant(), credential = id;
        if (kind == "AccessToken" || kind == "RefreshToken")
        {
            // An access or refresh token logs in the user it was issued to.
            Assert.True(NewUser().Login(id, "secret", Host, 443, "", heard));
            // A separate user logs in as id with this listener, so its tokens arrive first: the
            // access token at index 0 and the refresh token at index 1.
            credential = heard.Tokens[kind == "AccessToken" ? 0 : 1];
        }

        // An empty host fails with ConnectionFailed before the credential is checked.
        Answered(LoginBy(user, kind, credential, "secret", "", heard), heard, "LoginComplete " + UserloginresultConnectionFailed);
        Answered(LoginBy(user, kind, "", "secret", Host, heard), heard, "LoginComplete " + noCredential);
        // Capabilities are delivered even when the login fails.
        Assert.NotNull(heard.Capabilities);
        Answered(LoginBy(user, kind, credential, "", Host, heard), heard, "LoginComplete " + noSecret);
        // The user only gets an id if the secret-less attempt succeeded; otherwise it reads as
        // empty.
        Assert.Equal(noSecret == UserloginresultOK ? id : "", user.GetId());

        Answered(LoginBy(user, kind, credential, "secret", Host, heard), heard, "LoginComplete " + UserloginresultOK);
        Assert.Equal(id, user.GetId());
        Assert.True(heard.Capabilities.isGuestEnabled);
        Assert.Equal(kind != "Guest", heard.Capabilities.isPersonalRoomEnabled);
        // The change-password URL is built from Host and the logged-in id.
        Assert.Equal($"https://{Host}/password-reset?user={id}", heard.Capabilities.changePasswordUrl);
        // Substring(15) strips the "Userloginresult" prefix, so UserloginresultOK becomes "OK".
        // The capabilities list all four attempts made on this user, in order.
        Assert.Equal(new[] { UserloginresultConnectionFailed, noCredential, noSecret, UserloginresultOK }.Select(r => r.ToString().Substring(15)),
            heard.Capabilities.LoginAttemptInfo.Select(a => a.result));
    }

    [Fact]
    public void LoginHearsTheConnectionAndTwoTokensThatLogInAgainUntilInvalidatedAtLogout()
    {
        User user = NewUser();
        Listener heard = Listen();
        Assert.True(user.Login("tom-token", "secret", Host, 443, "", heard));
        // Connection status comes first, then the access token, then the refresh token, and the
        // completion last.
        Assert.Equal(new[] { "ConnectionStatusChanged UserconnectionstatuschangedreasonOK", "TokenReceived UsertokentypeAccessToken",
            "TokenReceived UsertokentypeRefreshToken", "LoginComplete UserloginresultOK" }, heard.Take());
        string access = heard.Tokens[0];
        Assert.NotEqual(access, heard.Tokens[1]);
        Assert.True(user.Logout());
        Assert.Equal("LoggedOut UserlogoutreasonLoggedOut", heard.Last);
        // A second logout is refused.
        Assert.False(user.Logout());

        User again = NewUser();
        // An altered token is rejected, while the token as issued logs a new user in as its owner.
        Answered(again.LoginWithAccessToken(access + "-made-up", Host, 443, "", heard), heard, "LoginComplete UserloginresultMiscAuthError");
        Answered(again.LoginWithAccessToken(access, Host, 443, "", heard), heard, "LoginComplete UserloginresultOK");
        Assert.Equal("tom-token", again.GetId());
        // A login by access token does not deliver that same access token again.
        Assert.DoesNotContain(access, heard.Tokens.Skip(2));
        // With invalidation enabled, this logout voids the token, so the first user can no longer
        // log in with it.
        Assert.True(again.InvalidateTokenOnLogout(true));
        Assert.True(again.Logout());
        Answered(user.LoginWithAccessToken(access, Host, 443, "", heard), heard, "LoginComplete UserloginresultMiscAuthError");
    }

    [Fact]
    public void ConnectionGoesThroughTheProxyCertificatesAndTransportsSet()
    {
        User user = NewUser();
        Listener heard = Listen();
        user.SetWebProxyTransport(true);
        user.SetWebProxyTransportAddress("proxy.example", 3128);
        Assert.Equal("proxy.example:3128", user.GetWebProxyAddress());
        Assert.True(user.GetAuthTypes(Host, 443, "", heard));
        Assert.True(user.Login("pia-proxy", "secret", Host, 443, "", heard));
        // Without proxy credentials, both requests first ask for them and then fail; GetAuthTypes
        // returns no entries.
        Assert.Equal(new[] { "AuthTypesWebProxyCredentialsRequest proxy.example:3128", "AuthTypes UsergetauthtypesresultWebProxyAuthenticationFailed 0",
            "WebProxyCredentialsRequest proxy.example:3128", "LoginComplete UserloginresultWebProxyAuthenticationRequired" }, heard.Take());

        user.SetWebProxyAddressCredentials("proxy.example:3128", "pia", "proxy-secret");
        // With proxy credentials and a CA file set, the same login succeeds and reports a secure
        // connection.
        user.SetCA("", "/etc/ssl/certs/ca.pem", "");
        Answered(user.Login("pia-proxy", "secret", Host, 443, "", heard), heard, "LoginComplete UserloginresultOK");
        Assert.True(heard.Secure);

        heard.Log.Clear();
        user.SetTCPTransport(false);
        user.SetUDPTransport(false);
        user.SetUDPTransport(true);
        // Turning off TCP alone emits nothing. Turning off UDP as well leaves no transport, which
        // emits NoValidNetworkInterfaces, and turning UDP back on emits OK.
        Assert.Equal(new[] { "ConnectionStatusChanged UserconnectionstatuschangedreasonNoValidNetworkInterfaces",
            "ConnectionStatusChanged UserconnectionstatuschangedreasonOK" }, heard.Log);
    }

    [Fact]
    public void GetAuthTypesListsTheLoginKindsTheServiceAccepts()
    {
        User user = NewUser();
        Listener heard = Listen();
        Answered(user.GetAuthTypes(Host, 443, "", heard), heard, "AuthTypes UsergetauthtypesresultOK 7");
        // The seven entries are every UserAuthType except Facebook, in enum order.
        Assert.Equal(Enum.GetValues<UserAuthType>().Where(t => t != UserAuthType.UserauthtypeFacebook), heard.AuthTypes.Select(a => a.authType));
        // Each entry's property value is the host that was queried.
        Assert.All(heard.AuthTypes, a => Assert.Equal(Host, a.property.value));
        // An empty host fails with no entries.
        Answered(user.GetAuthTypes("", 443, "", heard), heard, "AuthTypes UsergetauthtypesresultConnectionFailed 0");
    }

    [Fact]
    public void DisplayNameAndPresenceChangesReachTheContactListener()
    {
        User user = LogIn("dora-self");
        Listener heard = Listen();
        Assert.True(user.RegisterContactEventListener(heard));
        Assert.True(user.SetDisplayName("Dora Quince"));
        // An empty display name is refused and raises no UpdateSelf, so two accepted changes give
        // exactly two lines.
        Assert.False(user.SetDisplayName(""));
        Assert.True(user.UpdatePresence((Contact.ContactPresenceState)2, "in a meeting"));
        Assert.Equal(new[] { "UpdateSelf", "UpdateSelf" }, heard.Take());

        // The new display name is searchable: one match out of one.
        Answered(user.SearchUsers("Dora Quince", 0, 10, heard), heard, "UserSearchResults Dora Quince UsersearchresultOK 1 1");
        Assert.True(user.Logout());
        // Presence updates are refused once logged out.
        Assert.False(user.UpdatePresence((Contact.ContactPresenceState)1, "back"));
    }

    [Fact]
    public void GetStatsWithoutARecordFails()
    {
        // Nothing in the binding makes a UserStats record, so a caller has none to give.
        User user = LogIn("stan-stats");
        // Both a record with a zero pointer and a null reference are refused and left as they
        // were.
        var stats = new UserStats(IntPtr.Zero);
        Assert.False(user.GetStats(ref stats));
        Assert.Equal(IntPtr.Zero, stats.GetObjectPtr());
        UserStats none = null;
        Assert.False(user.GetStats(ref none));
        Assert.Null(none);
    }

    [Fact]
    public void PasswordResetUrlIsBuiltFromTheSessionAndToleratesANullListener()
    {
        User user = NewUser();
        Listener heard = Listen();
        // Refused before any login.
        Assert.False(user.GetPasswordResetUrl(heard));
        Assert.True(user.Login("pat-reset", "secret", Host, 443, "", heard));
        Answered(user.GetPasswordResetUrl(heard), heard, $"PasswordResetUrl https://{Host}/password-reset?user=pat-reset");
        // Accepted with a null listener once logged in.
        Assert.True(user.GetPasswordResetUrl(null));
    }

    [Fact]
    public void RoomSearchesMatchTheFieldTheyNameAndPage()
    {
        // friend must be logged in so that the conversation room below can include it.
        User friend = LogIn("sam-search-friend"), user = LogIn("sam-search");
        Listener heard = Listen();
        Topic(user, "Zephyr Orchids", "greenhouse talk");
        Topic(user, "Zephyr Ferns", "shade plants");
        Topic(user, "Zephyr Cacti", "desert plants");
        // Together with the three topics, these make five rooms owned by the user, all matching
        // "sam-search".
        Assert.True(user.GetConversationRoom(new List<string> { "sam-search-friend" }, "c", heard));
        Assert.True(user.CreateTestCallRoom("s", heard));

        // Expects OK when the total is non-zero and NoRecords otherwise, with the search text
        // echoed back.
        void Found(Func<string, uint, uint, IAdvancedSearchRooms, bool> search, string text, uint index, uint size, int count, ulong total)
            => Answered(search(text, index, size, heard), heard,
                $"RoomSearchResults {text} {(total > 0 ? UserSearchResult.UsersearchresultOK : UserSearchResult.UsersearchresultNoRecords)} {count} {total}");
        // Page size 0 returns all five rooms.
        Found(user.SearchRooms, "sam-search", 0, 0, 5, 5);
        // index is an offset into the matches and size is the page length: offset 1 with size 3
        // gives three of five, and offset 4 with size 3 gives only the fifth.
        Found(user.SearchRooms, "sam-search", 1, 3, 3, 5);
        Found(user.SearchRooms, "sam-search", 4, 3, 1, 5);
        // Name matching ignores case, and "zephyr o" matches only one of the three topics.
        Found(user.SearchRoomsWithName, "zephyr o", 0, 10, 1, 1);
        // friend owns none of these rooms.
        Found(user.SearchRoomsWithOwner, "sam-search-friend", 0, 10, 0, 0);
        // The descriptions given at creation are searched as subjects: two of them contain
        // "plants".
        Found(user.SearchRoomsWithSubject, "plants", 0, 10, 2, 2);
        // Three topics match, and a page of two returns two of them.
        Found(user.SearchTopicRooms, "Zephyr", 0, 2, 2, 3);
        // A conversation room is found by the id of its participant.
        Found(user.SearchConversationRooms, "sam-search-friend", 0, 10, 1, 1);
    }

    [Fact]
    public void AdvancedRoomSearchCombinesItsFieldsByTheirRelations()
    {
        User user = LogIn("ada-advanced");
        Listener heard = Listen();
        Topic(user, "Quokka Lounge", "marsupials");
        Topic(user, "Quokka Den", "burrows");
        var fields = new List<RoomSearchField> { RoomSearchField.RoomsearchfieldName, RoomSearchField.RoomsearchfieldSubject };
        var values = new List<string> { "Quokka Lounge", "burrows" };
        // One relation joins the two fields. With OR, the first topic matches by name and the
        // second by subject, giving two; with AND, no room matches both, giving zero.
        var or = new List<RoomSearchFieldRelation> { RoomSearchFieldRelation.RoomsearchfieldrelationOR };
        Answered(user.AdvancedSearchRooms(fields, or, values, "token-or", 0, 10, heard), heard, "RoomSearchResults token-or UsersearchresultOK 2 2");
        var and = new List<RoomSearchFieldRelation> { RoomSearchFieldRelation.RoomsearchfieldrelationAND };
        Answered(user.AdvancedSearchRooms(fields, and, values, "token-and", 0, 10, heard), heard, "RoomSearchResults token-and UsersearchresultNoRecords 0 0");
    }

    [Fact]
    public void UserSearchesFindLoggedInUsersByIdAndName()
    {
        // Three users log in and one logs out again, so only two logged-in ids contain
        // "usersearch".
        User una = LogIn("una-usersearch"), uri = LogIn("uri-usersearch"), gone = LogIn("ugo-usersearch");
        Assert.True(gone.Logout());
        Assert.True(una.SetDisplayName("Una Quill"));
        Listener heard = Listen();
        // Offset 1 with size 1 returns one of the two matches.
        Answered(uri.SearchUsers("usersearch", 1, 1, heard), heard, "UserSearchResults usersearch UsersearchresultOK 1 2");
        var fields = new List<UserSearchField> { UserSearchField.UsersearchfieldUID, UserSearchField.UsersearchfieldNAME };
        // No relation list is passed here. Only the user whose id contains "usersearch" and whose
        // name contains "Quill" matches, and changing the name term to "Nobody" matches no one.
        Answered(uri.AdvancedSearchUsers(fields, new List<string> { "usersearch", "Quill" }, "tok-users", 0, 10, heard), heard,
            "UserSearchResults tok-users UsersearchresultOK 1 1");
        Answered(uri.AdvancedSearchUsers(fields, new List<string> { "usersearch", "Nobody" }, "tok-none", 0, 10, heard), heard,
            "UserSearchResults tok-none UsersearchresultNoRecords 0 0");
    }

    [Fact]
    public void EveryCreateVariantAddsARoomOfItsTypeOwnedByTheCreator()
    {
        User friend = LogIn("cora-create-friend"), user = LogIn("cora-create");
        Listener heard = Listen();
        // Keeps each created room for disposal, and checks that it reports the creating User
        // instance as its user.
        void Created(bool asked, string token, Room.RoomType type)
        {
            Answered(asked, heard, "RoomCreated UserroomcreateresultOK " + token);
            Assert.Equal(type, Keep(heard.Room).GetType());
            Assert.Same(user, heard.Room.GetUser());
        }
        Created(user.CreateRoomWithId("cora-room", "tok-with-id", heard), "tok-with-id", Room.RoomType.RoomtypeScheduled);
        Assert.Equal("cora-room", heard.Room.GetId());
        // A null id is accepted for a scheduled room.
        Created(user.CreateScheduledRoom(null, "tok-scheduled", heard), "tok-scheduled", Room.RoomType.RoomtypeScheduled);
        Created(user.CreateTestCallRoom("tok-test", heard), "tok-test", Room.RoomType.RoomtypeTestCall);
        Created(user.CreateTopicRoom("Cora Topic", "about", "tok-topic", heard), "tok-topic", Room.RoomType.RoomtypeTopic);
        Created(user.GetConversationRoom(new List<string> { "cora-create-friend" }, "tok-conv", heard), "tok-conv", Room.RoomType.RoomtypeConversation);
        string conversation = heard.Room.GetId();
        // Asking again for a conversation with the same participant returns the same room id.
        Created(user.GetConversationRoom(new List<string> { "cora-create-friend" }, "tok-conv2", heard), "tok-conv2", Room.RoomType.RoomtypeConversation);
        Assert.Equal(conversation, heard.Room.GetId());

        Created(user.CreateRoomFromId("cora-room", "tok-from-id", heard), "tok-from-id", Room.RoomType.RoomtypeScheduled);
        Assert.True(heard.Room.GetRoomProperties(heard));
        // The room key is the last path segment of the room's web link.
        string key = heard.Props.webLink.Split('/').Last();
        Created(user.CreateRoomFromKey(key, "tok-from-key", heard), "tok-from-key", Room.RoomType.RoomtypeScheduled);
        Assert.Equal("cora-room", heard.Room.GetId());
    }

    [Fact]
    public void CreatingARoomFailsForAnUnknownIdOrKeyADuplicateOrALoggedOutUser()
    {
        User user = LogIn("cyd-create-fail");
        Listener heard = Listen();
        void Failed(bool asked, UserRoomCreateResult result)
        {
            // A failed create still echoes the token, and passes a null room.
            Answered(asked, heard, $"RoomCreated {result} t");
            Assert.Null(heard.Room);
        }
        Failed(user.CreateRoomFromId("cyd-no-such-room", "t", heard), UserRoomCreateResult.UserroomcreateresultNotFound);
        Failed(user.CreateRoomFromKey("cyd-no-such-key", "t", heard), UserRoomCreateResult.UserroomcreateresultNotFound);
        // A conversation with an unknown user fails with NotFound.
        Failed(user.GetConversationRoom(new List<string> { "cyd-nobody" }, "t", heard), UserRoomCreateResult.UserroomcreateresultNotFound);
        Assert.True(user.CreateRoomWithId("cyd-room", "t", heard));
        // Kept so that the duplicate attempt below collides with a live room.
        Keep(heard.Room);
        Failed(user.CreateRoomWithId("cyd-room", "t", heard), UserRoomCreateResult.UserroomcreateresultDuplicateName);
        Assert.True(user.Logout());
        // Once logged out, any create is Unauthorized.
        Failed(user.CreateTestCallRoom("t", heard), UserRoomCreateResult.UserroomcreateresultUnauthorized);
    }

    [Fact]
    public void CreateCallReachesALoggedInCalleeAndFailsForAnyoneElse()
    {
        User caller = LogIn("cal-caller"), callee = LogIn("cal-callee");
        Listener heard = Listen(), calleeHeard = Listen();
        Assert.True(callee.RegisterCallEventListener(calleeHeard));

        Answered(caller.CreateCall("cal-callee", "tok-call", heard), heard, "CallCreated UsercallcreateresultOK tok-call");
        Assert.NotNull(Keep(heard.Call));
        // The callee's call listener hears the invite once, with a call and a contact that has a
        // native object.
        Assert.Equal(new[] { "CallCreatedByInvite" }, calleeHeard.Log);
        Assert.NotNull(Keep(calleeHeard.Call));
        Assert.NotEqual(IntPtr.Zero, calleeHeard.Contact.GetObjectPtr());

        // An unknown callee gives NoResponse with no call, and calling oneself gives NotAllowed.
        // Neither reaches the callee's listener.
        Answered(caller.CreateCall("cal-nobody", "tok-none", heard), heard, "CallCreated UsercallcreateresultNoResponse tok-none");
        Assert.Null(heard.Call);
        Answered(caller.CreateCall("cal-caller", "tok-self", heard), heard, "CallCreated UsercallcreateresultNotAllowed tok-self");
        Assert.Single(calleeHeard.Log);
    }

    [Fact]
    public void GetContactFindsKnownUsersOnly()
    {
        LogIn("gil-contact-known");
        User user = NewUser();
        Listener heard = Listen();
        // Contacts cannot be fetched before login.
        Answered(user.GetContact("gil-contact-known", heard), heard, "GetContactResult UsergetcontactresultUnauthorized");
        Assert.True(user.Login("gil-contact", "secret", Host, 443, "", heard));
        Answered(user.GetContact("gil-contact-known", heard), heard, "GetContactResult UsergetcontactresultOK");
        Assert.NotEqual(IntPtr.Zero, heard.Contact.GetObjectPtr());
        // An id no one has used yields MiscRemoteError.
        Answered(user.GetContact("gil-contact-unknown", heard), heard, "GetContactResult UsergetcontactresultMiscRemoteError");
    }

    [Fact]
    public void RosterChangesReachTheContactListenerUnlessBlockedOrPaused()
    {
        User friend = LogIn("rho-roster-friend"), user = LogIn("rho-roster");
        Listener heard = Listen();
        Assert.True(user.RegisterContactEventListener(heard));
        var roster = new List<Contact>();
        Assert.True(user.AddRosterContact("rho-roster-friend"));
        // An unknown user cannot be added to the roster.
        Assert.False(user.AddRosterContact("rho-nobody"));
        Assert.True(user.GetCurrentRoster(ref roster));
        Assert.Single(roster);

        Assert.True(friend.BlockSubscriber("rho-roster"));
        Assert.True(friend.SetDisplayName("Rho Blocked"));
        Assert.True(friend.AllowSubscriber("rho-roster"));
        Assert.True(friend.SetDisplayName("Rho Allowed"));
        Assert.True(user.PauseUpdateNotification(true));
        Assert.True(friend.SetDisplayName("Rho Paused"));
        // Across adding, blocking, allowing, pausing and the three name changes, exactly two
        // roster updates arrive.
        Assert.Equal(new[] { "UpdateRosterContact", "UpdateRosterContact" }, heard.Take());

        Assert.True(user.RemoveRosterContact("rho-roster-friend"));
        // Removing twice fails the second time, and only the first removal raises an event.
        Assert.False(user.RemoveRosterContact("rho-roster-friend"));
        Assert.True(user.GetCurrentRoster(ref roster));
        Assert.Empty(roster);
        Assert.Equal(new[] { "RemoveRosterContact rho-roster-friend" }, heard.Log);
    }

    [Fact]
    public void FavoriteAndRecentRoomsFollowSetFavoriteAndEnter()
    {
        User user = LogIn("fay-favorites");
        Listener heard = Listen();
        // Before any rooms exist, both lists report NoRecords with zero entries.
        Answered(user.GetFavoriteRooms(0, 10, heard), heard, "FavoriteRoomResults UsersearchresultNoRecords 0");
        Answered(user.GetRecentRooms(0, 10, heard), heard, "RecentRoomResults UsersearchresultNoRecords 0");
        Room first = Topic(user, "Fay First", ""), second = Topic(user, "Fay Second", "");
        // The return values are not checked here; what matters is the last state: only the second
        // room stays a favorite.
        first.SetFavorite(true, heard);
        second.SetFavorite(true, heard);
        first.SetFavorite(false, heard);
        Assert.Equal("Favorite False RoomsetfavoriteresultOK", heard.Last);
        Enter(first);
        Enter(second);

        Answered(user.GetFavoriteRooms(0, 10, heard), heard, "FavoriteRoomResults UsersearchresultOK 1");
        Answered(user.GetRecentRooms(0, 10, heard), heard, "RecentRoomResults UsersearchresultOK 2");
        // Both rooms entered count as recent, and offset 1 leaves one.
        Answered(user.GetRecentRooms(1, 10, heard), heard, "RecentRoomResults UsersearchresultOK 1");
    }

    [Fact]
    public void LicenceListenerRegistersButNoKeyIsEverDelivered()
    {
        User user = NewUser();
        Listener heard = Listen();
        Assert.True(user.RegisterLicenseEventListener(heard));
        Assert.True(user.Login("lil-licence", "secret", Host, 443, "", heard));
        Assert.True(user.CreateTestCallRoom("t", heard));
        Keep(heard.Room);
        Assert.True(user.UnregisterLicenseEventListener());
        // No licence callback of either kind fires during registration, login or room creation.
        Assert.DoesNotContain(heard.Log, e => e.Contains("License"));
    }

    [Fact]
    public void UnregisteringStopsEachKindOfEvent()
    {
        User other = LogIn("uma-unregister-other"), user = LogIn("uma-unregister");
        Listener heard = Listen();
        Room room = Topic(other, "Uma Hall", "");
        Assert.True(user.RegisterContactEventListener(heard));
        Assert.True(user.RegisterCallEventListener(heard));
        Assert.True(user.RegisterRoomEventListener(heard));
        void Cause()
        {
            // Using the log count makes the name different on each call to Cause.
            Assert.True(user.SetDisplayName("Uma " + heard.Log.Count));
            // These throwaway listeners go through Listen so they stay alive until the test ends.
            Assert.True(other.CreateCall("uma-unregister", "t", Listen()));
            Assert.True(room.Invite("uma-unregister", "hi", Listen()));
        }
        Cause();
        Assert.Equal(new[] { "UpdateSelf", "CallCreatedByInvite", $"RoomCreatedByInvite {room.GetId()} hi" }, heard.Log);

        Assert.True(user.UnregisterContactEventListener());
        Assert.True(user.UnregisterCallEventListener());
        Assert.True(user.UnregisterRoomEventListener());
        // Unregistering a second time is refused.
        Assert.False(user.UnregisterRoomEventListener());
        Cause();
        // After unregistering, the same actions add nothing to the three lines heard before.
        Assert.Equal(3, heard.Log.Count);
    }
}
