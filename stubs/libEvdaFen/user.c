/*
 * Stand-in for libEvdaFen (see standin.h): User and the in-process service: users, logins, roster, rooms as far as User reaches them, licence.
 *
 * What reaches the service (rooms, searches, roster, contacts, calls, presence, the password
 * reset URL) needs a logged-in user; logging in, the login kinds, the transport settings, the
 * display name and the listeners don't. The service keeps every user and room base for the run.
 */
#include "standin.h"
#include <ctype.h>
#include <stdio.h>
#include <time.h>

/* Values of the C# enums used here. */
enum { LOGIN_OK, LOGIN_CONNECTION_FAILED, LOGIN_INVALID_USER = 6, LOGIN_INVALID_PASSWORD,
       LOGIN_MISC_AUTH_ERROR, LOGIN_WEB_PROXY_AUTH_REQUIRED = 11, LOGIN_CERTIFICATE_FAILED = 16,
       LOGIN_NO_NETWORK = 18 };
enum { AUTHTYPES_OK, AUTHTYPES_CONNECTION_FAILED, AUTHTYPES_WEB_PROXY_FAILED = 5, AUTHTYPES_NO_NETWORK = 11 };
enum { AUTH_GUEST, AUTH_PASSWORD, AUTH_ACCESS_TOKEN, AUTH_REFRESH_TOKEN, AUTH_PROVISION_TOKEN,
       AUTH_FACEBOOK, AUTH_SAML, AUTH_CAC };
enum { CALL_OK, CALL_NO_RESPONSE, CALL_NOT_ALLOWED };
enum { CONTACT_OK, CONTACT_UNAUTHORIZED = 2, CONTACT_MISC_REMOTE = 4 };
enum { CREATE_OK, CREATE_NOT_FOUND = 2, CREATE_UNAUTHORIZED, CREATE_MISC_LOCAL, CREATE_DUPLICATE = 6 };
enum { SEARCH_OK, SEARCH_NO_RECORDS, SEARCH_MISC_LOCAL = 3 };
enum { LOGOUT_LOGGED_OUT };
enum { ROOM_CONVERSATION = 1, ROOM_TOPIC, ROOM_SCHEDULED, ROOM_TEST_CALL = 5 };
/* User.RoomSearchField, then "id or name" for the plain room search. */
enum { F_OWNER, F_ADMIN, F_MODERATOR, F_MEMBER, F_USER, F_NAME, F_SUBJECT, F_TYPE, F_PUBLIC,
       F_NON_MEMBERS, F_ANY };
/* User.UserSearchField, then "id or display name" for the plain user search. */
enum { U_UID, U_EMAIL, U_NAME, U_TELNO, U_ANY };
enum { NET_OK, NET_NONE, NET_NO_PROXY, NET_PROXY_AUTH };
enum { CONNECTION_OK, CONNECTION_NO_NETWORK = 3 };
enum { TOKEN_REFRESH, TOKEN_ACCESS };
enum { REL_AND, REL_OR };

static const char *login_names[] = {
    "OK", "ConnectionFailed", "ConnectionLost", "ConnectionTimeout", "NoResponse", "Terminated",
    "InvalidUser", "InvalidPassword", "MiscAuthError", "Cancelled", "MiscError",
    "WebProxyAuthenticationRequired", "ServiceUnavailable", "RoomIsFull", "RoomIsDisabled",
    "TlsFailed", "CertificateVerificationFailed", "UnsupportedTenantVersion", "NoValidNetworkInterface"};

static vec users;   /* every user base */
static vec rooms;   /* every room base */
static vec handles; /* the live user handles, which hold the listeners */
static vec issued;  /* the access and refresh tokens issued: "token", "type", "user" */
static vec revoked; /* tokens invalidated at logout */
static int counter; /* numbers the rooms made without a given id, and the tokens */

/* A listener kept in a handle's own slot, called as type T. */
#define FN(h, T, name) ((T)rec_own((h), (name))->ptr)

/* Every live handle on user base b with a listener in its own slot name. */
static rec *listener(rec *b, const char *name, int *i)
{
    while (*i < handles.n) {
        rec *h = handles.items[(*i)++];
        if (h->base == b && rec_own(h, name)->ptr)
            return h;
    }
    return NULL;
}
#define EACH_LISTENER(h, b, name) for (int i_ = 0; ((h) = listener((b), (name), &i_));)

static bool logged_in(rec *u)
{
    return rec_num(u, "loggedIn") != 0;
}

/* Case-insensitive: does text hold part? */
static bool has(const char *text, const char *part)
{
    for (; ; text++) {
        size_t i = 0;
        while (part[i] && tolower((unsigned char)text[i]) == tolower((unsigned char)part[i]))
            i++;
        if (!part[i])
            return true;
        if (!*text)
            return false;
    }
}

static bool list_has(vec *v, const char *part)
{
    for (int i = 0; i < v->n; i++)
        if (has(v->items[i], part))
            return true;
    return false;
}

static void free_recs(vec *v)
{
    for (int i = 0; i < v->n; i++)
        rec_free(v->items[i]);
    vec_clear(v);
}

/* A user base with this id: a logged-in one, else (when known is set) any that ever had it. */
static rec *find_user(const char *id, bool known)
{
    rec *any = NULL;
    for (int i = 0; id && *id && i < users.n; i++) {
        rec *b = users.items[i];
        if (strcmp(rec_str(b, "id"), id))
            continue;
        if (logged_in(b))
            return b;
        if (!any)
            any = b;
    }
    return known ? any : NULL;
}

/* ---- the service that room.c shares (standin.h) ---- */

rec *service_user(const char *id)
{
    return find_user(id, false);
}

rec *service_room(const char *id)
{
    for (int i = 0; id && i < rooms.n; i++) {
        rec *r = rooms.items[i];
        if (!rec_num(r, "deleted") && strcmp(rec_str(r, "id"), id) == 0)
            return r;
    }
    return NULL;
}

/* A new handle on the room for the given user handle; the caller releases it (rec_release). */
rec *service_room_handle(rec *room, rec *user)
{
    rec *h = rec_handle(room->base);
    rec_own(h, "user")->ptr = user;
    return h;
}

static void contact_fill(rec *c, rec *b)
{
    rec_set_str(c, "id", rec_str(b, "id"));
    rec_set_str(c, "displayName", rec_str(b, "displayName"));
    rec_set_num(c, "presenceState", rec_num(b, "presenceState"));
    rec_set_str(c, "presenceStatus", rec_str(b, "presenceStatus"));
    rec_set_num(c, "online", logged_in(b));
}

/* A new Contact record for user base b (an empty one for NULL). */
static rec *contact_of(rec *b)
{
    rec *c = rec_new();
    if (b)
        contact_fill(c, b);
    return c;
}

static rec *room_info(rec *r)
{
    rec *info = rec_new(), *p = rec_sub(r, "props");
    rec_set_str(info, "id", rec_str(r, "id"));
    rec_set_str(info, "name", rec_str(p, "name"));
    rec_set_str(info, "description", rec_str(p, "description"));
    rec_set_str(info, "owner", rec_str(r, "owner"));
    rec_set_num(info, "type", rec_num(r, "type"));
    return info;
}

bool service_invite(rec *room, rec *inviter, const char *invitee, const char *message)
{
    rec *b = service_user(invitee), *h;
    if (!b)
        return false;
    rec *c = contact_of(inviter ? inviter->base : NULL);
    EACH_LISTENER(h, b, "onRoomCreatedByInvite") {
        rec *rh = service_room_handle(room, h);
        FN(h, OnRoomCreatedByInvite_fn, "onRoomCreatedByInvite")(h, rh, c, (void *)message);
        rec_release(rh);
    }
    rec_free(c);
    return true;
}

bool service_cancel_invite(rec *room, const char *invitee, const char *message)
{
    rec *b = service_user(invitee), *h;
    if (!b)
        return false;
    rec *info = room_info(room->base);
    EACH_LISTENER(h, b, "onRoomInviteCancelled")
        FN(h, OnRoomInviteCancelled_fn, "onRoomInviteCancelled")(h, info, (void *)message);
    rec_free(info);
    return true;
}

/* ---- user handles ---- */

static rec *user_new(void *endpoint)
{
    rec *b = rec_new();
    b->refs++; /* the service keeps every user */
    rec_set_ptr(b, "endpoint", endpoint);
    vec_push(&users, b);
    rec *h = rec_handle(b);
    vec_push(&handles, h);
    return h;
}

EXPORT rec *DalmevelUserConstructNative(void *endpoint)
{
    return user_new(endpoint);
}

EXPORT rec *DalmevelUserConstructCopyNative(rec *other)
{
    if (!other)
        return user_new(NULL);
    rec *h = rec_copy(other);
    vec_push(&handles, h);
    return h;
}

/* A user handle that goes hears nothing more, but its memory stays: room and call handles may
 * still name it as their user, as a real room keeps its user. */
EXPORT void DalmevelUserDestructNative(rec *h)
{
    if (!h)
        return;
    vec_remove(&handles, h);
    h->userdata = NULL;
    for (slot *s = h->slots; s; s = s->next)
        s->ptr = NULL;
}

EXPORT void *DalmevelUserGetUserDataNative(rec *h) { return h->userdata; }
EXPORT void DalmevelUserSetUserDataNative(rec *h, void *d) { h->userdata = d; }

EXPORT void *DalmevelUserGetEndpointNative(rec *u)
{
    return rec_ptr(u, "endpoint");
}

EXPORT const char *DalmevelUserGetIdNative(rec *u)
{
    return rec_str(u, "id");
}

SETARRAY(DalmevelUserAdvancedSearchRoomsSetfieldRelationsArrayNative, vec_set_ints)
SETARRAY(DalmevelUserAdvancedSearchRoomsSetfieldSetArrayNative, vec_set_ints)
SETARRAY(DalmevelUserAdvancedSearchRoomsSetfieldValuesArrayNative, vec_set_strs)
SETARRAY(DalmevelUserAdvancedSearchUsersSetfieldSetArrayNative, vec_set_ints)
SETARRAY(DalmevelUserAdvancedSearchUsersSetfieldValuesArrayNative, vec_set_strs)
SETARRAY(DalmevelUserGetConversationRoomSetuserIdsArrayNative, vec_set_strs)
TABLE(DalmevelUserGetCurrentRosterGetrosterArrayNative, DalmevelUserGetCurrentRosterFreerosterArrayNative)
TABLE(DalmevelUserOnAuthTypesGetauthTypesArrayNative, DalmevelUserOnAuthTypesFreeauthTypesArrayNative)
CSTR(DalmevelUserOnAuthTypesWebProxyCredentialsRequestGetwebProxyAddressCStr)
CSTR(DalmevelUserOnCallCreatedGetcreateTokenCStr)
TABLE(DalmevelUserOnFavoriteRoomResultsGetroomInfoArrayNative, DalmevelUserOnFavoriteRoomResultsFreeroomInfoArrayNative)
CSTR(DalmevelUserOnGetLicenseKeyGetlicenseKeyCStr)
CSTR(DalmevelUserOnLicenseReceivedGetlicenseKeyCStr)
CSTR(DalmevelUserOnPasswordResetUrlGetpasswordResetUrlCStr)
TABLE(DalmevelUserOnRecentRoomResultsGetroomInfoArrayNative, DalmevelUserOnRecentRoomResultsFreeroomInfoArrayNative)
CSTR(DalmevelUserOnRemoveRosterContactGeturiCStr)
CSTR(DalmevelUserOnRoomCreatedGetcreateTokenCStr)
TABLE(DalmevelUserOnRoomSearchResultsGetroomInfoArrayNative, DalmevelUserOnRoomSearchResultsFreeroomInfoArrayNative)
CSTR(DalmevelUserOnTokenReceivedGettokenCStr)
TABLE(DalmevelUserOnUserSearchResultsGetcontactsArrayNative, DalmevelUserOnUserSearchResultsFreecontactsArrayNative)
CSTR(DalmevelUserOnWebProxyCredentialsRequestGetwebProxyAddressCStr)
VECTOR(DalmevelUserVectorDalmevelContactAllocateNative, DalmevelUserVectorDalmevelContactDeallocateNative)
VECTOR(DalmevelUserVectorDalmevelRoomSearchFieldAllocateNative, DalmevelUserVectorDalmevelRoomSearchFieldDeallocateNative)
VECTOR(DalmevelUserVectorDalmevelRoomSearchFieldRelationAllocateNative, DalmevelUserVectorDalmevelRoomSearchFieldRelationDeallocateNative)
VECTOR(DalmevelUserVectorDalmevelUserSearchFieldAllocateNative, DalmevelUserVectorDalmevelUserSearchFieldDeallocateNative)
VECTOR(DalmevelUserVectorLmiStringAllocateNative, DalmevelUserVectorLmiStringDeallocateNative)

/* ---- transports: they decide whether the service can be reached ---- */

EXPORT void DalmevelUserSetCANative(rec *u, const char *ca, const char *caFilePath, const char *caDir)
{
    rec_set_str(u, "ca", ca);
    rec_set_str(u, "caFilePath", caFilePath);
    rec_set_str(u, "caDir", caDir);
}

/* A logged-in user hears when it is left without TCP and UDP, and when one of them is back. */
static void set_transport(rec *u, const char *off, int32_t enable)
{
    rec *h;
    bool none = rec_num(u, "noTcp") && rec_num(u, "noUdp");
    rec_set_num(u, off, !enable);
    if (!logged_in(u) || none == (rec_num(u, "noTcp") && rec_num(u, "noUdp")))
        return;
    EACH_LISTENER(h, u->base, "onConnectionStatusChanged")
        FN(h, OnConnectionStatusChanged_fn, "onConnectionStatusChanged")(h, none ? CONNECTION_OK : CONNECTION_NO_NETWORK);
}

EXPORT void DalmevelUserSetTCPTransportNative(rec *u, int32_t enable)
{
    set_transport(u, "noTcp", enable);
}

EXPORT void DalmevelUserSetUDPTransportNative(rec *u, int32_t enable)
{
    set_transport(u, "noUdp", enable);
}

EXPORT void DalmevelUserSetWebProxyTransportNative(rec *u, int32_t enable)
{
    rec_set_num(u, "webProxy", enable != 0);
}

/* The proxy address is "name:port" (just name for port 0). */
EXPORT void DalmevelUserSetWebProxyTransportAddressNative(rec *u, const char *name, uint32_t port)
{
    char address[512];
    snprintf(address, sizeof address, port ? "%s:%u" : "%s", name, port);
    rec_set_str(u, "webProxyAddress", address);
}

EXPORT void DalmevelUserSetWebProxyAddressCredentialsNative(rec *u, const char *proxyAddress, const char *username, const char *password)
{
    rec_set_str(u, "proxyCredentialsFor", *username ? proxyAddress : "");
    rec_set_str(u, "proxyUser", username);
}

EXPORT const char *DalmevelUserGetWebProxyAddressNative(rec *u)
{
    return rec_str(u, "webProxyAddress");
}

/* No transport; a proxy without address; a proxy without credentials for its address. */
static int net_check(rec *u)
{
    if (rec_num(u, "webProxy")) {
        const char *address = rec_str(u, "webProxyAddress");
        if (!*address)
            return NET_NO_PROXY;
        return strcmp(rec_str(u, "proxyCredentialsFor"), address) ? NET_PROXY_AUTH : NET_OK;
    }
    return rec_num(u, "noTcp") && rec_num(u, "noUdp") ? NET_NONE : NET_OK;
}

/* A connection is secure once a certificate authority is set. */
static bool secure(rec *u)
{
    return *rec_str(u, "ca") || *rec_str(u, "caFilePath") || *rec_str(u, "caDir");
}

EXPORT bool DalmevelUserGetAuthTypesNative(rec *u, const char *host, uint32_t port, const char *serviceType, OnAuthTypes_fn onAuthTypes, OnAuthTypesWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    static const int results[] = {AUTHTYPES_OK, AUTHTYPES_NO_NETWORK, AUTHTYPES_CONNECTION_FAILED, AUTHTYPES_WEB_PROXY_FAILED};
    int result = *host ? results[net_check(u)] : AUTHTYPES_CONNECTION_FAILED;
    if (result == AUTHTYPES_WEB_PROXY_FAILED)
        onWebProxyCredentialsRequest(u, (void *)rec_str(u, "webProxyAddress"));
    vec kinds = {0};
    for (int kind = AUTH_GUEST; result == AUTHTYPES_OK && kind <= AUTH_CAC; kind++) {
        if (kind == AUTH_FACEBOOK)
            continue;
        rec *info = rec_new(), *property = rec_sub(info, "property");
        rec_set_num(info, "authType", kind);
        rec_set_str(property, "name", "host");
        rec_set_str(property, "value", host);
        vec_push(&kinds, info);
    }
    onAuthTypes(u, result, &kinds);
    free_recs(&kinds);
    return true;
}

/* ---- logging in and out ---- */

static bool is_token(int kind)
{
    return kind != AUTH_GUEST && kind != AUTH_PASSWORD && kind != AUTH_CAC;
}

/* The user an access or refresh token of this kind was issued to, or NULL. */
static const char *token_user(int kind, const char *token)
{
    for (int i = 0; i < issued.n; i++) {
        rec *t = issued.items[i];
        if (rec_num(t, "type") == (kind == AUTH_ACCESS_TOKEN ? TOKEN_ACCESS : TOKEN_REFRESH) && strcmp(rec_str(t, "token"), token) == 0)
            return rec_str(t, "user");
    }
    return NULL;
}

/* A new token of the type for the user, kept with the user's session and handed to it. */
static void issue(rec *u, int type, OnTokenReceived_fn onTokenReceived)
{
    char token[600];
    rec *t = rec_new();
    snprintf(token, sizeof token, "%s-%s-%d", type == TOKEN_ACCESS ? "access" : "refresh", rec_str(u, "id"), ++counter);
    rec_set_str(t, "token", token);
    rec_set_num(t, "type", type);
    rec_set_str(t, "user", rec_str(u, "id"));
    vec_push(&issued, t);
    vec_push_str(rec_vec(u, "tokens"), token);
    onTokenReceived(u, token, type);
}

/* id: the user name, display name or credential; secret: the password or room key, if any. An
 * access or refresh token must be one the service issued. */
static int login_result(rec *u, int kind, const char *id, const char *secret, const char *host)
{
    static const int results[] = {LOGIN_OK, LOGIN_NO_NETWORK, LOGIN_CONNECTION_FAILED, LOGIN_WEB_PROXY_AUTH_REQUIRED};
    if (!*host)
        return LOGIN_CONNECTION_FAILED;
    if (net_check(u))
        return results[net_check(u)];
    if (!*id)
        return kind == AUTH_CAC ? LOGIN_CERTIFICATE_FAILED : kind == AUTH_GUEST || kind == AUTH_PASSWORD ? LOGIN_INVALID_USER : LOGIN_MISC_AUTH_ERROR;
    if (kind == AUTH_PASSWORD && !*secret)
        return LOGIN_INVALID_PASSWORD;
    if ((kind == AUTH_GUEST && !*secret) || (is_token(kind) && vec_find_str(&revoked, id) >= 0))
        return LOGIN_MISC_AUTH_ERROR;
    if ((kind == AUTH_ACCESS_TOKEN || kind == AUTH_REFRESH_TOKEN) && !token_user(kind, id))
        return LOGIN_MISC_AUTH_ERROR;
    return LOGIN_OK;
}

/* Every attempt is kept on the user as a UserLoginInfo record. */
static void attempt(rec *u, int result)
{
    char stamp[32];
    time_t now = time(NULL);
    strftime(stamp, sizeof stamp, "%Y-%m-%dT%H:%M:%SZ", gmtime(&now));
    rec *info = rec_new();
    rec_set_str(info, "result", login_names[result]);
    rec_set_str(info, "sourceIp", "127.0.0.1");
    rec_set_str(info, "timestamp", stamp);
    vec_push(rec_vec(u, "loginAttempts"), info);
}

static void reset_url(rec *u, char *url, size_t size)
{
    snprintf(url, size, "https://%s/password-reset?user=%s", rec_str(u, "host"), rec_str(u, "id"));
}

static rec *capabilities(rec *u, int kind)
{
    rec *c = rec_new();
    char url[1024];
    reset_url(u, url, sizeof url);
    rec_set_str(c, "changePasswordUrl", logged_in(u) ? url : "");
    vec_copy(rec_vec(c, "LoginAttemptInfo"), rec_vec(u, "loginAttempts"));
    rec_set_num(c, "isGuestEnabled", 1);
    rec_set_num(c, "isPersonalRoomEnabled", kind != AUTH_GUEST);
    rec_set_num(c, "isScheduledRoomEnabled", 1);
    rec_set_num(c, "isTestCallEnabled", 1);
    rec_set_num(c, "isPublicChatEnabled", 1);
    rec_set_num(c, "isPrivateChatEnabled", 1);
    return c;
}

/* A login that succeeds reports the connection OK and issues a new access and refresh token. */
static bool login(rec *u, int kind, const char *id, const char *secret, const char *host, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    int result = login_result(u, kind, id, secret, host);
    if (result == LOGIN_WEB_PROXY_AUTH_REQUIRED)
        onWebProxyCredentialsRequest(u, (void *)rec_str(u, "webProxyAddress"));
    attempt(u, result);
    if (result == LOGIN_OK) {
        const char *user = kind == AUTH_ACCESS_TOKEN || kind == AUTH_REFRESH_TOKEN ? token_user(kind, id) : id;
        rec_set_str(u, "token", is_token(kind) ? id : "");
        rec_set_str(u, "id", user);
        rec_set_str(u, "displayName", user);
        rec_set_str(u, "host", host);
        rec_set_num(u, "loggedIn", 1);
        rec_own(u, "onLoggedOut")->ptr = (void *)onLoggedOut;
        rec_own(u, "onConnectionStatusChanged")->ptr = (void *)onConnectionStatusChanged;
        vec_clear(rec_vec(u, "tokens"));
        onConnectionStatusChanged(u, CONNECTION_OK);
        issue(u, TOKEN_ACCESS, onTokenReceived);
        issue(u, TOKEN_REFRESH, onTokenReceived);
    }
    rec *caps = capabilities(u, kind);
    onLoginComplete(u, result, secure(u), caps);
    rec_free(caps);
    return true;
}

EXPORT bool DalmevelUserLoginNative(rec *u, const char *username, const char *password, const char *host, uint32_t port, const char *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return login(u, AUTH_PASSWORD, username, password, host, onLoginComplete, onLoggedOut, onConnectionStatusChanged, onTokenReceived, onWebProxyCredentialsRequest);
}

EXPORT bool DalmevelUserLoginAsGuestNative(rec *u, const char *displayName, const char *roomKey, const char *host, uint32_t port, const char *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return login(u, AUTH_GUEST, displayName, roomKey, host, onLoginComplete, onLoggedOut, onConnectionStatusChanged, onTokenReceived, onWebProxyCredentialsRequest);
}

EXPORT bool DalmevelUserLoginWithAccessTokenNative(rec *u, const char *accessToken, const char *host, uint32_t port, const char *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return login(u, AUTH_ACCESS_TOKEN, accessToken, NULL, host, onLoginComplete, onLoggedOut, onConnectionStatusChanged, onTokenReceived, onWebProxyCredentialsRequest);
}

EXPORT bool DalmevelUserLoginWithCACNative(rec *u, const char *certificate, const char *host, uint32_t port, const char *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return login(u, AUTH_CAC, certificate, NULL, host, onLoginComplete, onLoggedOut, onConnectionStatusChanged, onTokenReceived, onWebProxyCredentialsRequest);
}

EXPORT bool DalmevelUserLoginWithRefreshTokenNative(rec *u, const char *refreshToken, const char *host, uint32_t port, const char *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return login(u, AUTH_REFRESH_TOKEN, refreshToken, NULL, host, onLoginComplete, onLoggedOut, onConnectionStatusChanged, onTokenReceived, onWebProxyCredentialsRequest);
}

EXPORT bool DalmevelUserLoginWithSAMLNative(rec *u, const char *key, const char *host, uint32_t port, const char *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return login(u, AUTH_SAML, key, NULL, host, onLoginComplete, onLoggedOut, onConnectionStatusChanged, onTokenReceived, onWebProxyCredentialsRequest);
}

EXPORT bool DalmevelUserLoginWithTenantTokenNative(rec *u, const char *provisionToken, const char *host, uint32_t port, const char *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return login(u, AUTH_PROVISION_TOKEN, provisionToken, NULL, host, onLoginComplete, onLoggedOut, onConnectionStatusChanged, onTokenReceived, onWebProxyCredentialsRequest);
}

/* With it set, logging out invalidates the token the user logged in with and those it was issued. */
EXPORT bool DalmevelUserInvalidateTokenOnLogoutNative(rec *u, int32_t invalidate)
{
    rec_set_num(u, "invalidateToken", invalidate != 0);
    return true;
}

EXPORT bool DalmevelUserLogoutNative(rec *u)
{
    rec *h;
    if (!logged_in(u))
        return false;
    rec_set_num(u, "loggedIn", 0);
    if (rec_num(u, "invalidateToken") && *rec_str(u, "token"))
        vec_push_str(&revoked, rec_str(u, "token"));
    for (int i = 0; rec_num(u, "invalidateToken") && i < rec_vec(u, "tokens")->n; i++)
        vec_push_str(&revoked, rec_vec(u, "tokens")->items[i]);
    EACH_LISTENER(h, u->base, "onLoggedOut") {
        OnLoggedOut_fn onLoggedOut = FN(h, OnLoggedOut_fn, "onLoggedOut");
        rec_own(h, "onLoggedOut")->ptr = NULL;
        onLoggedOut(h, LOGOUT_LOGGED_OUT);
    }
    return true;
}

EXPORT bool DalmevelUserGetPasswordResetUrlNative(rec *u, OnPasswordResetUrl_fn onPasswordResetUrl)
{
    char url[1024];
    if (!logged_in(u))
        return false;
    reset_url(u, url, sizeof url);
    onPasswordResetUrl(u, url);
    return true;
}

EXPORT bool DalmevelUserGetStatsNative(rec *u, rec *stats)
{
    if (!stats)
        return false;
    rec_set_str(stats, "id", rec_str(u, "id"));
    rec_set_str(stats, "host", rec_str(u, "host"));
    rec_set_num(stats, "loggedIn", logged_in(u));
    return true;
}

/* ---- listeners ---- */

static bool unlisten(rec *u, const char *name)
{
    slot *s = rec_own(u, name);
    bool was = s->ptr != NULL;
    s->ptr = NULL;
    return was;
}

EXPORT bool DalmevelUserRegisterCallEventListenerNative(rec *u, OnCallCreatedByInvite_fn onCallCreatedByInvite)
{
    rec_own(u, "onCallCreatedByInvite")->ptr = (void *)onCallCreatedByInvite;
    return true;
}

EXPORT bool DalmevelUserUnregisterCallEventListenerNative(rec *u)
{
    return unlisten(u, "onCallCreatedByInvite");
}

EXPORT bool DalmevelUserRegisterContactEventListenerNative(rec *u, OnUpdateSelf_fn onUpdateSelf, OnUpdateRosterContact_fn onUpdateRosterContact, OnRemoveRosterContact_fn onRemoveRosterContact)
{
    rec_own(u, "onUpdateSelf")->ptr = (void *)onUpdateSelf;
    rec_own(u, "onUpdateRosterContact")->ptr = (void *)onUpdateRosterContact;
    rec_own(u, "onRemoveRosterContact")->ptr = (void *)onRemoveRosterContact;
    return true;
}

EXPORT bool DalmevelUserUnregisterContactEventListenerNative(rec *u)
{
    bool was = unlisten(u, "onUpdateSelf");
    unlisten(u, "onUpdateRosterContact");
    unlisten(u, "onRemoveRosterContact");
    return was;
}

/* The stand-in never issues a licence key, so these listeners never hear anything. */
EXPORT bool DalmevelUserRegisterLicenseEventListenerNative(rec *u, OnLicenseReceived_fn onLicenseReceived, OnGetLicenseKey_fn onGetLicenseKey)
{
    rec_own(u, "onLicenseReceived")->ptr = (void *)onLicenseReceived;
    rec_own(u, "onGetLicenseKey")->ptr = (void *)onGetLicenseKey;
    return true;
}

EXPORT bool DalmevelUserUnregisterLicenseEventListenerNative(rec *u)
{
    bool was = unlisten(u, "onLicenseReceived");
    unlisten(u, "onGetLicenseKey");
    return was;
}

EXPORT bool DalmevelUserRegisterRoomEventListenerNative(rec *u, OnRoomCreatedByInvite_fn onRoomCreatedByInvite, OnRoomInviteCancelled_fn onRoomInviteCancelled)
{
    rec_own(u, "onRoomCreatedByInvite")->ptr = (void *)onRoomCreatedByInvite;
    rec_own(u, "onRoomInviteCancelled")->ptr = (void *)onRoomInviteCancelled;
    return true;
}

EXPORT bool DalmevelUserUnregisterRoomEventListenerNative(rec *u)
{
    bool was = unlisten(u, "onRoomCreatedByInvite");
    unlisten(u, "onRoomInviteCancelled");
    return was;
}

/* ---- self, roster and contacts ---- */

static rec *roster_entry(rec *b, const char *id)
{
    vec *roster = rec_vec(b, "roster");
    for (int i = 0; i < roster->n; i++)
        if (strcmp(rec_str(roster->items[i], "id"), id) == 0)
            return roster->items[i];
    return NULL;
}

static void roster_changed(rec *b, rec *c)
{
    rec *h;
    EACH_LISTENER(h, b, "onUpdateRosterContact")
        FN(h, OnUpdateRosterContact_fn, "onUpdateRosterContact")(h, c);
}

/* A change of b reaches b itself, and every logged-in user with b on the roster that b doesn't
 * block and that hasn't paused its updates. */
static void self_changed(rec *b)
{
    rec *h, *c = contact_of(b);
    EACH_LISTENER(h, b, "onUpdateSelf")
        FN(h, OnUpdateSelf_fn, "onUpdateSelf")(h, c);
    rec_free(c);
    for (int i = 0; i < users.n; i++) {
        rec *w = users.items[i], *entry = roster_entry(w, rec_str(b, "id"));
        if (w == b || !entry || !logged_in(w) || rec_num(w, "paused") || vec_find_str(rec_vec(b, "blocked"), rec_str(w, "id")) >= 0)
            continue;
        contact_fill(entry, b);
        roster_changed(w, entry);
    }
}

EXPORT bool DalmevelUserSetDisplayNameNative(rec *u, const char *displayName)
{
    if (!*displayName)
        return false;
    rec_set_str(u, "displayName", displayName);
    self_changed(u->base);
    return true;
}

EXPORT bool DalmevelUserUpdatePresenceNative(rec *u, int32_t state, const char *status)
{
    if (!logged_in(u) || state < 0)
        return false;
    rec_set_num(u, "presenceState", state);
    rec_set_str(u, "presenceStatus", status);
    self_changed(u->base);
    return true;
}

EXPORT bool DalmevelUserAddRosterContactNative(rec *u, const char *userId)
{
    rec *who = find_user(userId, true);
    if (!logged_in(u) || !who || who == u->base || roster_entry(u->base, userId))
        return false;
    rec *c = contact_of(who);
    vec_push(rec_vec(u, "roster"), c);
    roster_changed(u->base, c);
    return true;
}

EXPORT bool DalmevelUserRemoveRosterContactNative(rec *u, const char *userId)
{
    rec *h, *c = roster_entry(u->base, userId);
    if (!logged_in(u) || !c)
        return false;
    vec_remove(rec_vec(u, "roster"), c);
    EACH_LISTENER(h, u->base, "onRemoveRosterContact")
        FN(h, OnRemoveRosterContact_fn, "onRemoveRosterContact")(h, (void *)userId);
    rec_free(c);
    return true;
}

EXPORT bool DalmevelUserGetCurrentRosterNative(rec *u, vec *roster)
{
    vec *mine = rec_vec(u, "roster");
    if (!logged_in(u))
        return false;
    for (int i = 0; i < mine->n; i++) {
        rec *who = find_user(rec_str(mine->items[i], "id"), true);
        if (who)
            contact_fill(mine->items[i], who);
        vec_push(roster, mine->items[i]);
    }
    return true;
}

/* A blocked subscriber hears none of this user's changes; allowing it undoes that. */
static bool subscriber(rec *u, const char *userId, bool block)
{
    if (!logged_in(u) || !find_user(userId, true))
        return false;
    vec *blocked = rec_vec(u, "blocked");
    int i = vec_find_str(blocked, userId);
    if (block && i < 0)
        vec_push_str(blocked, userId);
    if (!block && i >= 0) {
        char *s = blocked->items[i];
        vec_remove(blocked, s);
        free(s);
    }
    rec *c = roster_entry(u->base, userId);
    if (c) {
        rec_set_num(c, "blocked", block);
        roster_changed(u->base, c);
    }
    return true;
}

EXPORT bool DalmevelUserAllowSubscriberNative(rec *u, const char *userId)
{
    return subscriber(u, userId, false);
}

EXPORT bool DalmevelUserBlockSubscriberNative(rec *u, const char *userId)
{
    return subscriber(u, userId, true);
}

/* While paused, the changes of the users on the roster don't reach the contact listener. */
EXPORT bool DalmevelUserPauseUpdateNotificationNative(rec *u, int32_t pauseUpdateNotification)
{
    if (!logged_in(u))
        return false;
    rec_set_num(u, "paused", pauseUpdateNotification != 0);
    return true;
}

EXPORT bool DalmevelUserGetContactNative(rec *u, const char *userId, OnGetContactResult_fn onGetContactResult)
{
    rec *who = find_user(userId, true);
    int result = !logged_in(u) ? CONTACT_UNAUTHORIZED : who ? CONTACT_OK : CONTACT_MISC_REMOTE;
    rec *c = result == CONTACT_OK ? contact_of(who) : NULL;
    onGetContactResult(u, c, result);
    rec_free(c);
    return true;
}

/* ---- calls ---- */

EXPORT bool DalmevelUserCreateCallNative(rec *u, const char *userId, const char *createToken, OnCallCreated_fn onCallCreated)
{
    rec *callee = service_user(userId), *call = NULL, *h;
    int result = !logged_in(u) || callee == u->base ? CALL_NOT_ALLOWED : callee ? CALL_OK : CALL_NO_RESPONSE;
    if (result == CALL_OK) {
        rec *base = rec_new(), *inviter = contact_of(u->base);
        rec_set_str(base, "caller", rec_str(u, "id"));
        rec_set_str(base, "callee", userId);
        call = rec_handle(base);
        rec_own(call, "user")->ptr = u;
        EACH_LISTENER(h, callee, "onCallCreatedByInvite") {
            rec *theirs = rec_handle(base);
            rec_own(theirs, "user")->ptr = h;
            FN(h, OnCallCreatedByInvite_fn, "onCallCreatedByInvite")(h, theirs, inviter);
            rec_release(theirs);
        }
        rec_free(inviter);
    }
    onCallCreated(u, call, result, (void *)createToken);
    rec_release(call);
    return true;
}

/* ---- rooms ---- */

static uint32_t hash(const char *s)
{
    uint32_t h = 2166136261u;
    while (*s)
        h = (h ^ (unsigned char)*s++) * 16777619u;
    return h;
}

/* A new room of user u; its key is the last part of its props' webLink. */
static rec *room_add(rec *u, const char *id, int type)
{
    rec *r = rec_new(), *props = rec_sub(r, "props");
    char key[16], link[1024];
    r->refs++; /* the service keeps every room */
    snprintf(key, sizeof key, "%08x", hash(id));
    snprintf(link, sizeof link, "https://%s/join/%s", rec_str(u, "host"), key);
    rec_set_str(r, "id", id);
    rec_set_num(r, "type", type);
    rec_set_str(r, "owner", rec_str(u, "id"));
    rec_set_str(r, "key", key);
    rec_set_str(props, "name", id);
    rec_set_str(props, "webLink", link);
    rec_set_num(props, "creationTime", (uint64_t)time(NULL));
    vec_push_str(rec_vec(props, "owners"), rec_str(u, "id"));
    vec_push(&rooms, r);
    return r;
}

/* A room with an id of the given kind, numbered. */
static rec *room_new(rec *u, const char *kind, int type)
{
    char id[512];
    snprintf(id, sizeof id, "%s-%s-%d", kind, rec_str(u, "id"), ++counter);
    return room_add(u, id, type);
}

static bool room_created(rec *u, rec *room, int result, const char *createToken, OnRoomCreated_fn onRoomCreated)
{
    rec *h = result == CREATE_OK ? service_room_handle(room, u) : NULL;
    onRoomCreated(u, h, result, (void *)createToken);
    rec_release(h);
    return true;
}

EXPORT bool DalmevelUserCreateRoomFromIdNative(rec *u, const char *id, const char *createToken, OnRoomCreated_fn onRoomCreated)
{
    rec *room = service_room(id);
    int result = !logged_in(u) ? CREATE_UNAUTHORIZED : room ? CREATE_OK : CREATE_NOT_FOUND;
    return room_created(u, room, result, createToken, onRoomCreated);
}

EXPORT bool DalmevelUserCreateRoomFromKeyNative(rec *u, const char *roomKey, const char *createToken, OnRoomCreated_fn onRoomCreated)
{
    rec *room = NULL;
    for (int i = 0; i < rooms.n && !room; i++)
        if (!rec_num(rooms.items[i], "deleted") && strcmp(rec_str(rooms.items[i], "key"), roomKey) == 0)
            room = rooms.items[i];
    int result = !logged_in(u) ? CREATE_UNAUTHORIZED : room ? CREATE_OK : CREATE_NOT_FOUND;
    return room_created(u, room, result, createToken, onRoomCreated);
}

EXPORT bool DalmevelUserCreateRoomWithIdNative(rec *u, const char *id, const char *createToken, OnRoomCreated_fn onRoomCreated)
{
    int result = !logged_in(u) ? CREATE_UNAUTHORIZED : !*id ? CREATE_MISC_LOCAL : service_room(id) ? CREATE_DUPLICATE : CREATE_OK;
    return room_created(u, result == CREATE_OK ? room_add(u, id, ROOM_SCHEDULED) : NULL, result, createToken, onRoomCreated);
}

/* The schedule isn't kept: its record belongs to the caller. */
EXPORT bool DalmevelUserCreateScheduledRoomNative(rec *u, void *schedule, const char *createToken, OnRoomCreated_fn onRoomCreated)
{
    int result = logged_in(u) ? CREATE_OK : CREATE_UNAUTHORIZED;
    return room_created(u, result == CREATE_OK ? room_new(u, "scheduled", ROOM_SCHEDULED) : NULL, result, createToken, onRoomCreated);
}

EXPORT bool DalmevelUserCreateTestCallRoomNative(rec *u, const char *createToken, OnRoomCreated_fn onRoomCreated)
{
    int result = logged_in(u) ? CREATE_OK : CREATE_UNAUTHORIZED;
    return room_created(u, result == CREATE_OK ? room_new(u, "testcall", ROOM_TEST_CALL) : NULL, result, createToken, onRoomCreated);
}

static rec *topic_room(const char *name)
{
    for (int i = 0; i < rooms.n; i++) {
        rec *r = rooms.items[i];
        if (!rec_num(r, "deleted") && rec_num(r, "type") == ROOM_TOPIC && strcmp(rec_str(rec_sub(r, "props"), "name"), name) == 0)
            return r;
    }
    return NULL;
}

/* A topic room is public; its topic (the description) is its first subject. */
EXPORT bool DalmevelUserCreateTopicRoomNative(rec *u, const char *name, const char *description, const char *createToken, OnRoomCreated_fn onRoomCreated)
{
    int result = !logged_in(u) ? CREATE_UNAUTHORIZED : !*name ? CREATE_MISC_LOCAL : topic_room(name) ? CREATE_DUPLICATE : CREATE_OK;
    rec *room = NULL;
    if (result == CREATE_OK) {
        room = room_new(u, "topic", ROOM_TOPIC);
        rec_set_str(rec_sub(room, "props"), "name", name);
        rec_set_str(rec_sub(room, "props"), "description", description);
        rec_set_num(rec_sub(room, "props"), "isPublic", 1);
        rec_set_str(room, "subject", description);
    }
    return room_created(u, room, result, createToken, onRoomCreated);
}

/* Has the room exactly these members? */
static bool same_members(rec *room, vec *members)
{
    vec *theirs = rec_vec(rec_sub(room, "props"), "members");
    if (theirs->n != members->n)
        return false;
    for (int i = 0; i < members->n; i++)
        if (vec_find_str(theirs, members->items[i]) < 0)
            return false;
    return true;
}

/* The conversation room of the caller and userIds: found if there is one, else added. */
EXPORT bool DalmevelUserGetConversationRoomNative(rec *u, vec *userIds, const char *createToken, OnRoomCreated_fn onRoomCreated)
{
    vec members = {0};
    int result = !logged_in(u) ? CREATE_UNAUTHORIZED : userIds->n ? CREATE_OK : CREATE_MISC_LOCAL;
    vec_push_str(&members, rec_str(u, "id"));
    for (int i = 0; i < userIds->n && result == CREATE_OK; i++) {
        if (!find_user(userIds->items[i], true))
            result = CREATE_NOT_FOUND;
        else if (vec_find_str(&members, userIds->items[i]) < 0)
            vec_push_str(&members, userIds->items[i]);
    }
    rec *room = NULL;
    for (int i = 0; i < rooms.n && result == CREATE_OK && !room; i++)
        if (!rec_num(rooms.items[i], "deleted") && rec_num(rooms.items[i], "type") == ROOM_CONVERSATION && same_members(rooms.items[i], &members))
            room = rooms.items[i];
    if (result == CREATE_OK && !room) {
        room = room_new(u, "conversation", ROOM_CONVERSATION);
        vec_copy(rec_vec(rec_sub(room, "props"), "members"), &members);
        rec_set_num(rec_sub(room, "props"), "isMembersOnly", 1);
    }
    vec_clear(&members);
    return room_created(u, room, result, createToken, onRoomCreated);
}

/* ---- searches ---- */

static bool room_matches(rec *r, int field, const char *value)
{
    rec *props = rec_sub(r, "props");
    switch (field) {
    case F_OWNER: return has(rec_str(r, "owner"), value);
    case F_ADMIN: return list_has(rec_vec(props, "administrators"), value);
    case F_MODERATOR: return list_has(rec_vec(props, "moderators"), value);
    case F_MEMBER: return list_has(rec_vec(props, "members"), value);
    case F_USER: return room_matches(r, F_OWNER, value) || room_matches(r, F_ADMIN, value) || room_matches(r, F_MODERATOR, value) || room_matches(r, F_MEMBER, value);
    case F_NAME: return has(rec_str(props, "name"), value);
    case F_SUBJECT: return has(rec_str(r, "subject"), value);
    case F_TYPE: return rec_num(r, "type") == atoi(value);
    case F_PUBLIC: return (rec_num(props, "isPublic") != 0) == (strcmp(value, "true") == 0 || strcmp(value, "1") == 0);
    case F_NON_MEMBERS: return vec_find_str(rec_vec(props, "members"), value) < 0;
    default: return has(rec_str(r, "id"), value) || has(rec_str(props, "name"), value);
    }
}

/* One search: a field and text, or the advanced lists; type -1 takes every type. */
typedef struct query {
    int field, type;
    const char *text;
    vec *fields, *relations, *values;
} query;

/* Fields combine left to right, each by the relation before it (AND when none is given). */
static bool query_matches(rec *r, query *q)
{
    if (rec_num(r, "deleted") || (q->type >= 0 && rec_num(r, "type") != q->type))
        return false;
    if (!q->fields)
        return room_matches(r, q->field, q->text);
    bool match = true;
    for (int i = 0; i < q->fields->n && i < q->values->n; i++) {
        bool one = room_matches(r, (int)(intptr_t)q->fields->items[i], q->values->items[i]);
        bool or = i > 0 && i <= q->relations->n && (intptr_t)q->relations->items[i - 1] == REL_OR;
        match = i == 0 ? one : or ? match || one : match && one;
    }
    return match;
}

/* The page from index, of at most size (0: all) records made by make. */
static void page_of(vec *found, uint32_t index, uint32_t size, rec *(*make)(rec *), vec *page)
{
    for (uint64_t i = index; i < (uint64_t)found->n && (!size || i < (uint64_t)index + size); i++)
        vec_push(page, make(found->items[i]));
}

static int page_result(rec *u, vec *found)
{
    return !logged_in(u) ? SEARCH_MISC_LOCAL : found->n ? SEARCH_OK : SEARCH_NO_RECORDS;
}

static bool search_rooms(rec *u, query *q, const char *text, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    vec found = {0}, page = {0};
    for (int i = 0; logged_in(u) && i < rooms.n; i++)
        if (query_matches(rooms.items[i], q))
            vec_push(&found, rooms.items[i]);
    page_of(&found, index, pageSize, room_info, &page);
    onRoomSearchResults(u, (void *)text, page_result(u, &found), &page, found.n);
    free_recs(&page);
    vec_clear(&found);
    return true;
}

static bool search_field(rec *u, int field, int type, const char *text, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    query q = {field, type, text, NULL, NULL, NULL};
    return search_rooms(u, &q, text, index, pageSize, onRoomSearchResults);
}

EXPORT bool DalmevelUserSearchRoomsNative(rec *u, const char *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return search_field(u, F_ANY, -1, searchText, index, pageSize, onRoomSearchResults);
}

EXPORT bool DalmevelUserSearchRoomsWithNameNative(rec *u, const char *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return search_field(u, F_NAME, -1, searchText, index, pageSize, onRoomSearchResults);
}

EXPORT bool DalmevelUserSearchRoomsWithOwnerNative(rec *u, const char *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return search_field(u, F_OWNER, -1, searchText, index, pageSize, onRoomSearchResults);
}

EXPORT bool DalmevelUserSearchRoomsWithSubjectNative(rec *u, const char *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return search_field(u, F_SUBJECT, -1, searchText, index, pageSize, onRoomSearchResults);
}

EXPORT bool DalmevelUserSearchTopicRoomsNative(rec *u, const char *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return search_field(u, F_NAME, ROOM_TOPIC, searchText, index, pageSize, onRoomSearchResults);
}

EXPORT bool DalmevelUserSearchConversationRoomsNative(rec *u, const char *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return search_field(u, F_MEMBER, ROOM_CONVERSATION, searchText, index, pageSize, onRoomSearchResults);
}

EXPORT bool DalmevelUserAdvancedSearchRoomsNative(rec *u, vec *fieldSet, vec *fieldRelations, vec *fieldValues, const char *searchToken, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    query q = {F_ANY, -1, NULL, fieldSet, fieldRelations, fieldValues};
    return search_rooms(u, &q, searchToken, index, pageSize, onRoomSearchResults);
}

static bool user_matches(rec *b, int field, const char *value)
{
    char email[1024];
    switch (field) {
    case U_UID: return has(rec_str(b, "id"), value);
    case U_NAME: return has(rec_str(b, "displayName"), value);
    case U_EMAIL:
        snprintf(email, sizeof email, "%s@%s", rec_str(b, "id"), rec_str(b, "host"));
        return has(email, value);
    case U_TELNO: return false;
    default: return has(rec_str(b, "id"), value) || has(rec_str(b, "displayName"), value);
    }
}

static rec *contact_info(rec *b)
{
    rec *info = rec_new();
    rec_set_str(info, "id", rec_str(b, "id"));
    rec_set_str(info, "displayName", rec_str(b, "displayName"));
    return info;
}

/* The logged-in users matching every field with its value. */
static bool search_users(rec *u, vec *fields, vec *values, const char *text, uint32_t index, uint32_t pageSize, OnUserSearchResults_fn onUserSearchResults)
{
    vec found = {0}, page = {0};
    for (int i = 0; logged_in(u) && i < users.n; i++) {
        rec *b = users.items[i];
        bool match = logged_in(b);
        for (int f = 0; match && f < fields->n && f < values->n; f++)
            match = user_matches(b, (int)(intptr_t)fields->items[f], values->items[f]);
        if (match)
            vec_push(&found, b);
    }
    page_of(&found, index, pageSize, contact_info, &page);
    onUserSearchResults(u, (void *)text, page_result(u, &found), &page, found.n);
    free_recs(&page);
    vec_clear(&found);
    return true;
}

EXPORT bool DalmevelUserSearchUsersNative(rec *u, const char *searchText, uint32_t index, uint32_t pageSize, OnUserSearchResults_fn onUserSearchResults)
{
    void *field = (void *)(intptr_t)U_ANY, *value = (void *)searchText;
    vec fields = {1, &field, false}, values = {1, &value, false};
    return search_users(u, &fields, &values, searchText, index, pageSize, onUserSearchResults);
}

EXPORT bool DalmevelUserAdvancedSearchUsersNative(rec *u, vec *fieldSet, vec *fieldValues, const char *searchToken, uint32_t index, uint32_t pageSize, OnUserSearchResults_fn onUserSearchResults)
{
    return search_users(u, fieldSet, fieldValues, searchToken, index, pageSize, onUserSearchResults);
}

/* The rooms of the user's list (room.c keeps "favoriteRooms" and "recentRooms"). */
static void listed_rooms(rec *u, const char *list, vec *found)
{
    vec *v = rec_vec(u, list);
    for (int i = 0; logged_in(u) && i < v->n; i++)
        if (!rec_num(v->items[i], "deleted"))
            vec_push(found, v->items[i]);
}

EXPORT bool DalmevelUserGetFavoriteRoomsNative(rec *u, uint32_t index, uint32_t pageSize, OnFavoriteRoomResults_fn onFavoriteRoomResults)
{
    vec found = {0}, page = {0};
    listed_rooms(u, "favoriteRooms", &found);
    page_of(&found, index, pageSize, room_info, &page);
    onFavoriteRoomResults(u, page_result(u, &found), &page);
    free_recs(&page);
    vec_clear(&found);
    return true;
}

EXPORT bool DalmevelUserGetRecentRoomsNative(rec *u, uint32_t index, uint32_t pageSize, OnRecentRoomResults_fn onRecentRoomResults)
{
    vec found = {0}, page = {0};
    listed_rooms(u, "recentRooms", &found);
    page_of(&found, index, pageSize, room_info, &page);
    onRecentRoomResults(u, page_result(u, &found), &page);
    free_recs(&page);
    vec_clear(&found);
    return true;
}
