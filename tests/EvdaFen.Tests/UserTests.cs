using System;
using System.Collections.Generic;
using System.Linq;
using EvdaFen;
using static EvdaFen.User;
using static EvdaFen.User.UserLoginResult;
using static EvdaFen.User.UserGetAuthTypesResult;
using static EvdaFen.User.UserSearchResult;
using static EvdaFen.User.UserRoomCreateResult;
using static EvdaFen.User.UserCallCreateResult;
using static EvdaFen.User.UserGetContactResult;
using static EvdaFen.User.RoomSearchFieldRelation;
using static EvdaFen.Room.RoomType;
using Xunit;
using static Xunit.Assert;

// User through the libEvdaFen stand-in: one in-process service for the whole run, so every test
// uses user names and room names of its own.
public class UserTests
{
    const string Host = "evdafen.example";

    // Records what the User listeners hear: each event's name, its result and what came with it.
    class Heard : ILogin, IGetAuthTypes, IGetPasswordResetUrl, IAdvancedSearchRooms, IAdvancedSearchUsers,
        IGetFavoriteRooms, IGetRecentRooms, ICreateRoomFromId, ICreateCall, IGetContact, IRegisterCallEventListener,
        IRegisterContactEventListener, IRegisterRoomEventListener, IRegisterLicenseEventListener
    {
        public List<string> Events = new List<string>();
        public List<(string Token, UserTokenType Type)> Tokens = new List<(string, UserTokenType)>();
        public object Result;
        public string Text;
        public int Count;
        public ulong NumRecords;
        public bool Secure;
        public TenantCapabilities Capabilities;
        public List<UserAuthenticationInfo> AuthTypes;
        public Room Room;
        public Call Call;
        public Contact Contact;
        public RoomInfo RoomInfo;

        void Got(string name, object result = null, string text = null, int count = 0, ulong total = 0)
        { Events.Add(name); Result = result ?? Result; Text = text ?? Text; Count = count; NumRecords = total; }
        public void OnLoginComplete(UserLoginResult r, bool secure, TenantCapabilities c)
        { Got("LoginComplete", r); Secure = secure; Capabilities = c; }
        public void OnLoggedOut(UserLogoutReason r) => Got("LoggedOut", r);
        public void OnConnectionStatusChanged(UserConnectionStatusChangedReason r) => Got("ConnectionStatusChanged", r);
        public void OnTokenReceived(string token, UserTokenType type) { Tokens.Add((token, type)); Got("TokenReceived"); }
        public void OnWebProxyCredentialsRequest(string address) => Got("WebProxyCredentialsRequest", null, address);
        public void OnAuthTypes(UserGetAuthTypesResult r, List<UserAuthenticationInfo> kinds) { Got("AuthTypes", r); AuthTypes = kinds; }
        public void OnAuthTypesWebProxyCredentialsRequest(string address) => Got("AuthTypesWebProxyCredentialsRequest", null, address);
        public void OnPasswordResetUrl(string url) => Got("PasswordResetUrl", null, url);
        public void OnRoomSearchResults(string text, UserSearchResult r, List<RoomInfo> rooms, ulong total) => Got("RoomSearchResults", r, text, rooms.Count, total);
        public void OnUserSearchResults(string text, UserSearchResult r, List<ContactInfo> users, ulong total) => Got("UserSearchResults", r, text, users.Count, total);
        public void OnFavoriteRoomResults(UserSearchResult r, List<RoomInfo> rooms) => Got("FavoriteRoomResults", r, null, rooms.Count);
        public void OnRecentRoomResults(UserSearchResult r, List<RoomInfo> rooms) => Got("RecentRoomResults", r, null, rooms.Count);
        public void OnRoomCreated(Room room, UserRoomCreateResult r, string token) { Got("RoomCreated", r, token); Room = room; }
        public void OnCallCreated(Call call, UserCallCreateResult r, string token) { Got("CallCreated", r, token); Call = call; }
        public void OnGetContactResult(Contact contact, UserGetContactResult r) { Got("GetContactResult", r); Contact = contact; }
        public void OnCallCreatedByInvite(Call call, Contact inviter) { Got("CallCreatedByInvite"); Call = call; Contact = inviter; }
        public void OnUpdateSelf(Contact contact) => Got("UpdateSelf");
        public void OnUpdateRosterContact(Contact contact) => Got("UpdateRosterContact");
        public void OnRemoveRosterContact(string uri) => Got("RemoveRosterContact", null, uri);
        public void OnRoomCreatedByInvite(Room room, Contact inviter, string message)
        { Got("RoomCreatedByInvite", null, message); Room = room; Contact = inviter; }
        public void OnRoomInviteCancelled(RoomInfo info, string message) { Got("RoomInviteCancelled", null, message); RoomInfo = info; }
        public void OnLicenseReceived(string key) => Got("LicenseReceived");
        public void OnGetLicenseKey(string key) => Got("GetLicenseKey");
    }

    // Room listeners, for the tests that need a room's own requests.
    class RoomHeard : Room.ISetFavorite, Room.IEnter, Room.IInvite, Room.IGetRoomProperties
    {
        public List<string> Events = new List<string>();
        public Room.RoomProperties Properties;
        public void OnSetFavoriteResult(bool isFavorite, Room.RoomSetFavoriteResult r) => Events.Add("SetFavorite " + r);
        public void OnEntered(Room.RoomEnterResult r) => Events.Add("Entered " + r);
        public void OnExited(Room.RoomExitReason r) => Events.Add("Exited " + r);
        public void OnInviteResult(string invitee, Room.RoomInviteResult r) => Events.Add("Invite " + invitee + " " + r);
        public void OnGetRoomPropertiesResult(Room.RoomGetPropertiesResult r, Room.RoomProperties properties) => Properties = properties;
    }

    static User NewUser() => new User((Endpoint)null);

    static bool Login(User user, string name, Heard heard) => user.Login(name, "secret", Host, 443, "", heard);

    // The request was taken and its callback brought this result.
    static void Answered(bool asked, Heard heard, object result)
    {
        True(asked);
        Equal(result, heard.Result);
    }

    static User LoggedIn(string name)
    {
        var user = NewUser();
        var heard = new Heard();
        Answered(Login(user, name, heard), heard, UserloginresultOK);
        return user;
    }

    static Room CreateTopic(User user, string name, string description)
    {
        var heard = new Heard();
        Answered(user.CreateTopicRoom(name, description, "t", heard), heard, UserroomcreateresultOK);
        return heard.Room;
    }

    [Fact]
    public void UserKeepsItsEndpointAndTakesItsIdFromLogin()
    {
        using var endpoint = new Endpoint(IntPtr.Zero);
        using var user = new User(endpoint);
        using var alone = NewUser();
        Same(endpoint, user.GetEndpoint());
        Null(alone.GetEndpoint());
        Equal("", user.GetId());
        True(Login(user, "ada-endpoint", new Heard()));
        Equal("ada-endpoint", user.GetId());
    }

    static bool LoginBy(User user, string kind, string credential, string secret, string host, Heard heard) => kind switch
    {
        "Login" => user.Login(credential, secret, host, 443, "", heard),
        "Guest" => user.LoginAsGuest(credential, secret, host, 443, "", heard),
        "AccessToken" => user.LoginWithAccessToken(credential, host, 443, "", heard),
        "CAC" => user.LoginWithCAC(credential, host, 443, "", heard),
        "RefreshToken" => user.LoginWithRefreshToken(credential, host, 443, "", heard),
        "SAML" => user.LoginWithSAML(credential, host, 443, "", heard),
        _ => user.LoginWithTenantToken(credential, host, 443, "", heard),
    };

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
        using var user = NewUser();
        var heard = new Heard();
        string id = "login-" + kind.ToLowerInvariant(), credential = id;
        if (kind.EndsWith("Token") && kind != "TenantToken")
        {
            // An access or refresh token logs in the user it was issued to.
            True(Login(NewUser(), id, heard));
            credential = heard.Tokens[kind == "AccessToken" ? 0 : 1].Token;
        }

        Answered(LoginBy(user, kind, credential, "secret", "", heard), heard, UserloginresultConnectionFailed);
        Answered(LoginBy(user, kind, "", "secret", Host, heard), heard, noCredential);
        NotNull(heard.Capabilities);
        Answered(LoginBy(user, kind, credential, "", Host, heard), heard, noSecret);
        Equal(noSecret == UserloginresultOK ? id : "", user.GetId());

        Answered(LoginBy(user, kind, credential, "secret", Host, heard), heard, UserloginresultOK);
        Equal(id, user.GetId());
        True(heard.Capabilities.isGuestEnabled);
        Equal(kind != "Guest", heard.Capabilities.isPersonalRoomEnabled);
        Equal($"https://{Host}/password-reset?user={id}", heard.Capabilities.changePasswordUrl);
        Equal(new[] { UserloginresultConnectionFailed, noCredential, noSecret, UserloginresultOK }.Select(r => r.ToString().Substring(15)),
            heard.Capabilities.LoginAttemptInfo.Select(a => a.result));
    }

    [Fact]
    public void LoginHearsTheConnectionAndTwoTokensThatLogInAgainUntilInvalidatedAtLogout()
    {
        using var user = NewUser();
        var heard = new Heard();
        Answered(Login(user, "tom-token", heard), heard, UserloginresultOK);
        Equal(new[] { "ConnectionStatusChanged", "TokenReceived", "TokenReceived", "LoginComplete" }, heard.Events);
        Equal(new[] { UserTokenType.UsertokentypeAccessToken, UserTokenType.UsertokentypeRefreshToken }, heard.Tokens.Select(t => t.Type));
        string access = heard.Tokens[0].Token;
        NotEqual(access, heard.Tokens[1].Token);
        True(user.Logout());
        Equal("LoggedOut", heard.Events.Last());

        using var again = NewUser();
        Answered(again.LoginWithAccessToken(access + "-made-up", Host, 443, "", heard), heard, UserloginresultMiscAuthError);
        Answered(again.LoginWithAccessToken(access, Host, 443, "", heard), heard, UserloginresultOK);
        Equal("tom-token", again.GetId());
        NotEqual(access, heard.Tokens.Last().Token);
        True(again.InvalidateTokenOnLogout(true));
        True(again.Logout());
        Answered(user.LoginWithAccessToken(access, Host, 443, "", heard), heard, UserloginresultMiscAuthError);
    }

    [Fact]
    public void GetAuthTypesListsTheLoginKindsTheServiceAccepts()
    {
        using var user = NewUser();
        var heard = new Heard();
        Answered(user.GetAuthTypes(Host, 443, "", heard), heard, UsergetauthtypesresultOK);
        Equal(Enum.GetValues<UserAuthType>().Where(t => t != UserAuthType.UserauthtypeFacebook),
            heard.AuthTypes.Select(a => a.authType));
        All(heard.AuthTypes, a => Equal(Host, a.property.value));

        Answered(user.GetAuthTypes("", 443, "", heard), heard, UsergetauthtypesresultConnectionFailed);
        Empty(heard.AuthTypes);
    }

    [Fact]
    public void SetCAMakesTheConnectionSecure()
    {
        using var plain = NewUser();
        using var withCA = NewUser();
        var heard = new Heard();
        True(Login(plain, "carl-plain", heard));
        False(heard.Secure);
        withCA.SetCA("", "/etc/ssl/certs/ca.pem", "");
        True(Login(withCA, "carl-ca", heard));
        True(heard.Secure);
    }

    [Fact]
    public void WithoutTcpAndUdpTheServiceIsNotReached()
    {
        using var user = NewUser();
        var heard = new Heard();
        user.SetTCPTransport(false);
        user.SetUDPTransport(false);
        Answered(Login(user, "tess-transport", heard), heard, UserloginresultNoValidNetworkInterface);
        Answered(user.GetAuthTypes(Host, 443, "", heard), heard, UsergetauthtypesresultNoValidNetworkInterface);
        user.SetUDPTransport(true);
        Answered(Login(user, "tess-transport", heard), heard, UserloginresultOK);
    }

    [Fact]
    public void WebProxyNeedsItsAddressAndCredentials()
    {
        using var user = NewUser();
        var heard = new Heard();
        user.SetWebProxyTransport(true);
        Answered(Login(user, "pia-proxy", heard), heard, UserloginresultConnectionFailed);

        user.SetWebProxyTransportAddress("proxy.example", 3128);
        Equal("proxy.example:3128", user.GetWebProxyAddress());
        Answered(user.GetAuthTypes(Host, 443, "", heard), heard, UsergetauthtypesresultWebProxyAuthenticationFailed);
        Answered(Login(user, "pia-proxy", heard), heard, UserloginresultWebProxyAuthenticationRequired);
        Equal(new[] { "LoginComplete", "AuthTypesWebProxyCredentialsRequest", "AuthTypes", "WebProxyCredentialsRequest", "LoginComplete" }, heard.Events);
        Equal("proxy.example:3128", heard.Text);

        user.SetWebProxyAddressCredentials("proxy.example:3128", "pia", "proxy-secret");
        Answered(Login(user, "pia-proxy", heard), heard, UserloginresultOK);
    }

    [Fact]
    public void DisplayNameAndPresenceChangesReachTheContactListener()
    {
        using var user = LoggedIn("dora-self");
        var heard = new Heard();
        True(user.RegisterContactEventListener(heard));
        True(user.SetDisplayName("Dora Quince"));
        False(user.SetDisplayName(""));
        True(user.UpdatePresence((Contact.ContactPresenceState)2, "in a meeting"));
        Equal(new[] { "UpdateSelf", "UpdateSelf" }, heard.Events);

        True(user.SearchUsers("Dora Quince", 0, 10, heard));
        Equal(1, heard.Count);
        True(user.Logout());
        False(user.UpdatePresence((Contact.ContactPresenceState)1, "back"));
    }

    [Fact]
    public void GetStatsFillsTheRecordItIsGiven()
    {
        using var user = LoggedIn("stan-stats");
        var none = new UserStats(IntPtr.Zero);
        False(user.GetStats(ref none));
        IntPtr record = EndpointStatsFactory.DalmevelEndpointStatsConstructDefaultNative();
        var stats = new UserStats(record);
        True(user.GetStats(ref stats));
        Equal(record, stats.GetObjectPtr());
        EndpointStatsFactory.DalmevelEndpointStatsDestructNative(record);
    }

    [Fact]
    public void PasswordResetUrlIsBuiltFromTheSessionAndToleratesANullListener()
    {
        using var user = NewUser();
        var heard = new Heard();
        False(user.GetPasswordResetUrl(heard));
        True(Login(user, "pat-reset", heard));
        True(user.GetPasswordResetUrl(heard));
        Equal($"https://{Host}/password-reset?user=pat-reset", heard.Text);
        True(user.GetPasswordResetUrl(null));
    }

    [Fact]
    public void RoomSearchesMatchTheFieldTheyNameAndPage()
    {
        using var friend = LoggedIn("sam-search-friend");
        using var user = LoggedIn("sam-search");
        var heard = new Heard();
        CreateTopic(user, "Zephyr Orchids", "greenhouse talk");
        CreateTopic(user, "Zephyr Ferns", "shade plants");
        CreateTopic(user, "Zephyr Cacti", "desert plants");
        True(user.GetConversationRoom(new List<string> { "sam-search-friend" }, "c", heard));
        True(user.CreateTestCallRoom("s", heard));

        void Found(Func<string, uint, uint, IAdvancedSearchRooms, bool> search, string text, uint index, uint size, int count, ulong total)
        {
            Answered(search(text, index, size, heard), heard, total > 0 ? UsersearchresultOK : UsersearchresultNoRecords);
            Equal((text, count, total), (heard.Text, heard.Count, heard.NumRecords));
        }
        Found(user.SearchRooms, "sam-search", 0, 0, 5, 5);
        Found(user.SearchRooms, "sam-search", 1, 3, 3, 5);
        Found(user.SearchRooms, "sam-search", 4, 3, 1, 5);
        Found(user.SearchRoomsWithName, "zephyr o", 0, 10, 1, 1);
        Found(user.SearchRoomsWithOwner, "sam-search-friend", 0, 10, 0, 0);
        Found(user.SearchRoomsWithOwner, "sam-search", 0, 10, 5, 5);
        Found(user.SearchRoomsWithSubject, "plants", 0, 10, 2, 2);
        Found(user.SearchTopicRooms, "Zephyr", 0, 2, 2, 3);
        Found(user.SearchConversationRooms, "sam-search-friend", 0, 10, 1, 1);
    }

    [Fact]
    public void AdvancedRoomSearchCombinesItsFieldsByTheirRelations()
    {
        using var user = LoggedIn("ada-advanced");
        var heard = new Heard();
        CreateTopic(user, "Quokka Lounge", "marsupials");
        CreateTopic(user, "Quokka Den", "burrows");
        var fields = new List<RoomSearchField> { RoomSearchField.RoomsearchfieldName, RoomSearchField.RoomsearchfieldSubject };
        var values = new List<string> { "Quokka Lounge", "burrows" };

        var or = new List<RoomSearchFieldRelation> { RoomsearchfieldrelationOR };
        True(user.AdvancedSearchRooms(fields, or, values, "token-or", 0, 10, heard));
        Equal(("token-or", UsersearchresultOK, 2, 2ul), (heard.Text, heard.Result, heard.Count, heard.NumRecords));
        var and = new List<RoomSearchFieldRelation> { RoomsearchfieldrelationAND };
        True(user.AdvancedSearchRooms(fields, and, values, "token-and", 0, 10, heard));
        Equal(("token-and", UsersearchresultNoRecords, 0, 0ul), (heard.Text, heard.Result, heard.Count, heard.NumRecords));
    }

    [Fact]
    public void UserSearchesFindLoggedInUsersByIdAndName()
    {
        using var una = LoggedIn("una-usersearch");
        using var uri = LoggedIn("uri-usersearch");
        using var gone = LoggedIn("ugo-usersearch");
        True(gone.Logout());
        True(una.SetDisplayName("Una Quill"));
        var heard = new Heard();

        True(uri.SearchUsers("usersearch", 1, 1, heard));
        Equal(("usersearch", UsersearchresultOK, 1, 2ul), (heard.Text, heard.Result, heard.Count, heard.NumRecords));
        True(uri.SearchUsers("quill", 0, 10, heard));
        Equal((1, 1ul), (heard.Count, heard.NumRecords));
        var fields = new List<UserSearchField> { UserSearchField.UsersearchfieldUID, UserSearchField.UsersearchfieldNAME };
        True(uri.AdvancedSearchUsers(fields, new List<string> { "usersearch", "Quill" }, "tok-users", 0, 10, heard));
        Equal(("tok-users", 1, 1ul), (heard.Text, heard.Count, heard.NumRecords));
        True(uri.AdvancedSearchUsers(fields, new List<string> { "usersearch", "Nobody" }, "tok-none", 0, 10, heard));
        Equal((UsersearchresultNoRecords, 0ul), (heard.Result, heard.NumRecords));
    }

    [Fact]
    public void EveryCreateVariantAddsARoomOfItsTypeOwnedByTheCreator()
    {
        using var friend = LoggedIn("cora-create-friend");
        using var user = LoggedIn("cora-create");
        var heard = new Heard();
        void Created(bool asked, string token, Room.RoomType type)
        {
            True(asked);
            Equal((UserroomcreateresultOK, token), (heard.Result, heard.Text));
            Equal(type, heard.Room.GetType());
            Same(user, heard.Room.GetUser());
        }
        Created(user.CreateRoomWithId("cora-room", "tok-with-id", heard), "tok-with-id", RoomtypeScheduled);
        Equal("cora-room", heard.Room.GetId());
        Created(user.CreateScheduledRoom(null, "tok-scheduled", heard), "tok-scheduled", RoomtypeScheduled);
        Created(user.CreateTestCallRoom("tok-test", heard), "tok-test", RoomtypeTestCall);
        Created(user.CreateTopicRoom("Cora Topic", "about", "tok-topic", heard), "tok-topic", RoomtypeTopic);
        Created(user.GetConversationRoom(new List<string> { "cora-create-friend" }, "tok-conv", heard), "tok-conv", RoomtypeConversation);
        string conversation = heard.Room.GetId();
        Created(user.GetConversationRoom(new List<string> { "cora-create-friend" }, "tok-conv2", heard), "tok-conv2", RoomtypeConversation);
        Equal(conversation, heard.Room.GetId());

        Created(user.CreateRoomFromId("cora-room", "tok-from-id", heard), "tok-from-id", RoomtypeScheduled);
        var roomHeard = new RoomHeard();
        True(heard.Room.GetRoomProperties(roomHeard));
        string key = roomHeard.Properties.webLink.Split('/').Last();
        Created(user.CreateRoomFromKey(key, "tok-from-key", heard), "tok-from-key", RoomtypeScheduled);
        Equal("cora-room", heard.Room.GetId());
    }

    [Fact]
    public void CreatingARoomFailsForAnUnknownIdOrKeyADuplicateOrALoggedOutUser()
    {
        using var user = LoggedIn("cyd-create-fail");
        var heard = new Heard();
        void Failed(bool asked, UserRoomCreateResult result)
        {
            Answered(asked, heard, result);
            Null(heard.Room);
        }
        Failed(user.CreateRoomFromId("cyd-no-such-room", "t", heard), UserroomcreateresultNotFound);
        Failed(user.CreateRoomFromKey("cyd-no-such-key", "t", heard), UserroomcreateresultNotFound);
        Failed(user.GetConversationRoom(new List<string> { "cyd-nobody" }, "t", heard), UserroomcreateresultNotFound);
        True(user.CreateRoomWithId("cyd-room", "t", heard));
        Failed(user.CreateRoomWithId("cyd-room", "t", heard), UserroomcreateresultDuplicateName);
        True(user.Logout());
        Failed(user.CreateTestCallRoom("t", heard), UserroomcreateresultUnauthorized);
    }

    [Fact]
    public void CreateCallReachesALoggedInCalleeAndFailsForAnyoneElse()
    {
        using var caller = LoggedIn("cal-caller");
        var calleeHeard = new Heard();
        using var callee = LoggedIn("cal-callee");
        True(callee.RegisterCallEventListener(calleeHeard));
        var heard = new Heard();

        True(caller.CreateCall("cal-callee", "tok-call", heard));
        Equal((UsercallcreateresultOK, "tok-call"), (heard.Result, heard.Text));
        NotNull(heard.Call);
        Equal(new[] { "CallCreatedByInvite" }, calleeHeard.Events);
        NotNull(calleeHeard.Call);
        NotEqual(IntPtr.Zero, calleeHeard.Contact.GetObjectPtr());

        True(caller.CreateCall("cal-nobody", "tok-none", heard));
        Equal((UsercallcreateresultNoResponse, "tok-none"), (heard.Result, heard.Text));
        Null(heard.Call);
        Answered(caller.CreateCall("cal-caller", "tok-self", heard), heard, UsercallcreateresultNotAllowed);
        Single(calleeHeard.Events);
    }

    [Fact]
    public void GetContactFindsKnownUsersOnly()
    {
        using var known = LoggedIn("gil-contact-known");
        using var user = NewUser();
        var heard = new Heard();
        Answered(user.GetContact("gil-contact-known", heard), heard, UsergetcontactresultUnauthorized);
        True(Login(user, "gil-contact", heard));
        Answered(user.GetContact("gil-contact-known", heard), heard, UsergetcontactresultOK);
        NotEqual(IntPtr.Zero, heard.Contact.GetObjectPtr());
        Answered(user.GetContact("gil-contact-unknown", heard), heard, UsergetcontactresultMiscRemoteError);
    }

    [Fact]
    public void RosterAddRemoveAndGetReachTheContactListener()
    {
        using var friend = LoggedIn("rho-roster-friend");
        using var user = LoggedIn("rho-roster");
        var heard = new Heard();
        True(user.RegisterContactEventListener(heard));
        var roster = new List<Contact>();

        True(user.AddRosterContact("rho-roster-friend"));
        False(user.AddRosterContact("rho-roster-friend"));
        False(user.AddRosterContact("rho-nobody"));
        True(user.GetCurrentRoster(ref roster));
        Single(roster);
        True(user.RemoveRosterContact("rho-roster-friend"));
        False(user.RemoveRosterContact("rho-roster-friend"));
        True(user.GetCurrentRoster(ref roster));
        Empty(roster);
        Equal(new[] { "UpdateRosterContact", "RemoveRosterContact" }, heard.Events);
        Equal("rho-roster-friend", heard.Text);
    }

    [Fact]
    public void RosterUpdatesFollowBlockAllowAndPause()
    {
        using var friend = LoggedIn("bea-block-friend");
        using var user = LoggedIn("bea-block");
        var heard = new Heard();
        True(user.AddRosterContact("bea-block-friend"));
        True(user.RegisterContactEventListener(heard));
        int Hears(string name)
        {
            heard.Events.Clear();
            True(friend.SetDisplayName(name));
            return heard.Events.Count(e => e == "UpdateRosterContact");
        }
        Equal(1, Hears("Bea Friend"));
        True(friend.BlockSubscriber("bea-block"));
        Equal(0, Hears("Bea Blocked"));
        True(friend.AllowSubscriber("bea-block"));
        Equal(1, Hears("Bea Allowed"));
        False(friend.BlockSubscriber("bea-nobody"));
        True(user.PauseUpdateNotification(true));
        Equal(0, Hears("Bea Paused"));
        True(user.PauseUpdateNotification(false));
        Equal(1, Hears("Bea Resumed"));
    }

    [Fact]
    public void FavoriteAndRecentRoomsFollowSetFavoriteAndEnter()
    {
        using var user = LoggedIn("fay-favorites");
        var heard = new Heard();
        True(user.GetFavoriteRooms(0, 10, heard));
        Equal((UsersearchresultNoRecords, 0), (heard.Result, heard.Count));
        True(user.GetRecentRooms(0, 10, heard));
        Equal((UsersearchresultNoRecords, 0), (heard.Result, heard.Count));
        using var first = CreateTopic(user, "Fay First", "");
        using var second = CreateTopic(user, "Fay Second", "");
        var roomHeard = new RoomHeard();
        first.SetFavorite(true, roomHeard);
        second.SetFavorite(true, roomHeard);
        first.SetFavorite(false, roomHeard);
        True(first.Enter("", roomHeard));
        True(second.Enter("", roomHeard));

        True(user.GetFavoriteRooms(0, 10, heard));
        Equal((UsersearchresultOK, 1), (heard.Result, heard.Count));
        True(user.GetRecentRooms(0, 10, heard));
        Equal((UsersearchresultOK, 2), (heard.Result, heard.Count));
        True(user.GetRecentRooms(1, 10, heard));
        Equal(1, heard.Count);
    }

    [Fact]
    public void RoomInvitesAndTheirCancellingReachTheInviteesRoomListener()
    {
        var inviteeHeard = new Heard();
        using var invitee = LoggedIn("ivy-invitee");
        True(invitee.RegisterRoomEventListener(inviteeHeard));
        using var inviter = LoggedIn("ivo-inviter");
        using var room = CreateTopic(inviter, "Ivo Garden", "");
        var roomHeard = new RoomHeard();

        True(room.Invite("ivy-invitee", "come in", roomHeard));
        Equal(new[] { "RoomCreatedByInvite" }, inviteeHeard.Events);
        Equal(("come in", room.GetId()), (inviteeHeard.Text, inviteeHeard.Room.GetId()));
        Same(invitee, inviteeHeard.Room.GetUser());
        NotEqual(IntPtr.Zero, inviteeHeard.Contact.GetObjectPtr());
        True(room.CancelInvite("ivy-invitee"));
        Equal("RoomInviteCancelled", inviteeHeard.Events.Last());
        NotEqual(IntPtr.Zero, inviteeHeard.RoomInfo.GetObjectPtr());

        True(room.Invite("ivy-nobody", "come in", roomHeard));
        Equal(new[] { "Invite ivy-invitee RoominviteresultOK", "Invite ivy-nobody RoominviteresultUserIsOffline" }, roomHeard.Events);
        Equal(2, inviteeHeard.Events.Count);
    }

    [Fact]
    public void LicenceListenerRegistersButNoKeyIsEverDelivered()
    {
        using var user = NewUser();
        var heard = new Heard();
        True(user.RegisterLicenseEventListener(heard));
        True(Login(user, "lil-licence", heard));
        True(user.CreateTestCallRoom("t", heard));
        True(user.UnregisterLicenseEventListener());
        DoesNotContain(heard.Events, e => e.Contains("License"));
    }

    [Fact]
    public void UnregisteringStopsEachKindOfEvent()
    {
        using var other = LoggedIn("uma-unregister-other");
        using var user = LoggedIn("uma-unregister");
        var heard = new Heard();
        using var room = CreateTopic(other, "Uma Hall", "");
        True(user.RegisterContactEventListener(heard));
        True(user.RegisterCallEventListener(heard));
        True(user.RegisterRoomEventListener(heard));
        void Cause()
        {
            True(user.SetDisplayName("Uma " + heard.Events.Count));
            True(other.CreateCall("uma-unregister", "t", new Heard()));
            True(room.Invite("uma-unregister", "hi", new RoomHeard()));
        }
        Cause();
        Equal(new[] { "UpdateSelf", "CallCreatedByInvite", "RoomCreatedByInvite" }, heard.Events);

        True(user.UnregisterContactEventListener());
        True(user.UnregisterCallEventListener());
        True(user.UnregisterRoomEventListener());
        False(user.UnregisterRoomEventListener());
        Cause();
        Equal(3, heard.Events.Count);
    }
}
