/*
 * Stand-in for libEvdaFen, the native conferencing library that the EvdaFen binding calls. The
 * real library and the service behind it can't be had here, so this plain C replacement keeps
 * records and a small in-process service, enough for the binding's own code to run end to end.
 * It is not the real library and does no media.
 *
 * standin.h: the generic record that serves every kind of object, and the macros that define
 * the exported getters and setters over it.
 */
#ifndef STANDIN_H
#define STANDIN_H

#include <stdbool.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

/* The library is built with -fvisibility=hidden: only what is marked here is exported. */
#define EXPORT __attribute__((visibility("default")))

/* A list of element pointers (owned strings, owned records or borrowed pointers) or of int32
 * values. */
typedef struct vec {
    int n;
    void **items;
    bool strings;
    bool records;
} vec;

/* One named field of a record. */
typedef struct slot {
    char *name;
    int64_t num;
    char *str;
    void *ptr;
    bool owned;
    vec list;
    struct slot *next;
} slot;

/*
 * One record serves every kind of object. A plain record is its own base. A handle (user, room,
 * call, participant, device...) is a record of its own, with its own user data, on a shared base
 * that holds the fields; every field access goes to the base. A handle's own slots (rec_own)
 * hold what is its alone: the listeners registered on it and the user it belongs to.
 */
typedef struct rec {
    slot *slots;
    struct rec *base;
    void *userdata;
    int refs;
} rec;

rec *rec_new(void);
void rec_free(rec *r);
rec *rec_handle(rec *base);
rec *rec_copy(rec *other);
void rec_release(rec *h);
rec *rec_clone(rec *r);
void rec_assign(rec *dst, rec *src);

slot *rec_slot(rec *r, const char *name);
slot *rec_own(rec *h, const char *name);
int64_t rec_num(rec *r, const char *name);
void rec_set_num(rec *r, const char *name, int64_t v);
const char *rec_str(rec *r, const char *name);
void rec_set_str(rec *r, const char *name, const char *v);
void *rec_ptr(rec *r, const char *name);
void rec_set_ptr(rec *r, const char *name, void *v);
rec *rec_sub(rec *r, const char *name);
void rec_set_sub(rec *r, const char *name, rec *v);
vec *rec_vec(rec *r, const char *name);

vec *vec_new(void);
void vec_clear(vec *v);
void vec_free(vec *v);
void vec_push(vec *v, void *item);
void vec_push_str(vec *v, const char *s);
bool vec_remove(vec *v, void *item);
int vec_find_str(vec *v, const char *s);
void vec_set_ptrs(vec *v, void **items, int n);
void vec_set_strs(vec *v, char **items, int n);
void vec_set_ints(vec *v, int32_t *items, int n);
void vec_set_recs(vec *v, rec **items, int n);
void vec_copy(vec *dst, vec *src);
void **vec_table(vec *v, int32_t *size);

/* Value records: made by ConstructDefault, freed by Destruct. */
#define KIND(K) \
    EXPORT rec *Dalmevel##K##ConstructDefaultNative(void) { return rec_new(); } \
    EXPORT void Dalmevel##K##DestructNative(rec *o) { rec_free(o); }

/* Handles: ConstructCopy(other) is a new handle on other's object, or on a new one for NULL. */
#define HANDLE(K) \
    EXPORT rec *Dalmevel##K##ConstructCopyNative(rec *other) { return rec_copy(other); } \
    EXPORT void Dalmevel##K##DestructNative(rec *o) { rec_release(o); } \
    EXPORT void *Dalmevel##K##GetUserDataNative(rec *o) { return o->userdata; } \
    EXPORT void Dalmevel##K##SetUserDataNative(rec *o, void *d) { o->userdata = d; }

/* A local device's or a participant's user data belongs to the object that all its handles
 * share, so a room's own handle on it maps back to the caller's live wrapper, and to zero once
 * that wrapper is gone. */
#define SHARED(K) \
    EXPORT rec *Dalmevel##K##ConstructCopyNative(rec *other) { return rec_copy(other); } \
    EXPORT void Dalmevel##K##DestructNative(rec *o) { rec_release(o); } \
    EXPORT void *Dalmevel##K##GetUserDataNative(rec *o) { return o->base->userdata; } \
    EXPORT void Dalmevel##K##SetUserDataNative(rec *o, void *d) { o->base->userdata = d; }

#define STR(K, F) \
    EXPORT const char *Dalmevel##K##Get##F##Native(rec *o) { return rec_str(o, #F); } \
    EXPORT void Dalmevel##K##Set##F##Native(rec *o, const char *v) { rec_set_str(o, #F, v); }

#define NUM(K, F, T) \
    EXPORT T Dalmevel##K##Get##F##Native(rec *o) { return (T)rec_num(o, #F); } \
    EXPORT void Dalmevel##K##Set##F##Native(rec *o, T v) { rec_set_num(o, #F, (int64_t)v); }

/* A getter marked I1 returns a 1-byte bool; a plain C# bool parameter is 4 bytes. */
#define BOOL(K, F) \
    EXPORT bool Dalmevel##K##Get##F##Native(rec *o) { return rec_num(o, #F) != 0; } \
    EXPORT void Dalmevel##K##Set##F##Native(rec *o, int32_t v) { rec_set_num(o, #F, v != 0); }

/* A pointer field that may be zero. */
#define PTR(K, F) \
    EXPORT void *Dalmevel##K##Get##F##Native(rec *o) { return rec_ptr(o, #F); } \
    EXPORT void Dalmevel##K##Set##F##Native(rec *o, void *v) { rec_set_ptr(o, #F, v); }

/* A record-valued field, a record of its own: a fresh record holds an empty one, and the setter
 * copies the record it is given. */
#define SUB(K, F) \
    EXPORT rec *Dalmevel##K##Get##F##Native(rec *o) { return rec_sub(o, #F); } \
    EXPORT void Dalmevel##K##Set##F##Native(rec *o, rec *v) { rec_set_sub(o, #F, v); }

/* Get<x>ArrayNative(container, &size) gives a fresh table; Free<x>ArrayNative frees the table. */
#define TABLE(GET, FREE) \
    EXPORT void **GET(vec *v, int32_t *size) { return vec_table(v, size); } \
    EXPORT void *FREE(void **table, int32_t size) { (void)size; free(table); return NULL; }

/* A list field: Get<x> gives its container, Set<x> copies a buffer of n elements. */
#define LIST(K, F, SETTER) \
    EXPORT vec *Dalmevel##K##Get##F##Native(rec *o) { return rec_vec(o, #F); } \
    EXPORT void Dalmevel##K##Set##F##Native(rec *o, void *items, int32_t n) { SETTER(rec_vec(o, #F), items, n); } \
    TABLE(Dalmevel##K##Get##F##ArrayNative, Dalmevel##K##Free##F##ArrayNative)

/* Vector<T>AllocateNative makes an empty container; DeallocateNative frees it. */
#define VECTOR(ALLOC, DEALLOC) \
    EXPORT vec *ALLOC(void) { return vec_new(); } \
    EXPORT void DEALLOC(vec *v) { vec_free(v); }

/* Set<x>ArrayNative(container, buffer, n) copies n elements into the container. */
#define SETARRAY(NAME, SETTER) \
    EXPORT void *NAME(vec *v, void *items, int32_t n) { SETTER(v, items, n); return NULL; }

/* Get<x>CStr accessors used by callbacks give back their argument. */
#define CSTR(NAME) \
    EXPORT const char *NAME(const char *s) { return s; }

/*
 * The in-process service (user.c), shared by every user in the process so that two users in one
 * process can meet. What user.c and room.c share:
 * - a user's base: "id" (the user name after login; a guest's display name), "displayName",
 *   "loggedIn", "host"; "recentRooms" (room bases, newest first) and "favoriteRooms";
 * - a room's base: "id", "type" (the C# Room.RoomType), "owner" (a user id), "props" (a
 *   sub-record holding the RoomProperties fields under their own names: name, description,
 *   password, owners, moderators, members, isMembersOnly...), "entered" (the room handles now in
 *   the room), "log" (chat message records), "deleted";
 * - a room handle's own slot "user": the user handle it belongs to, whose listeners hear it.
 */
rec *service_user(const char *id);
rec *service_room(const char *id);
rec *service_room_handle(rec *room, rec *user);
bool service_invite(rec *room, rec *inviter, const char *invitee, const char *message);
bool service_cancel_invite(rec *room, const char *invitee, const char *message);

/* Callback types, from the C# delegates. */
typedef void (*OnAuthTypes_fn)(void *u, int32_t result, void *authTypes);
typedef void (*OnAuthTypesWebProxyCredentialsRequest_fn)(void *u, void *webProxyAddress);
typedef void (*OnAvailableResourcesChanged_fn)(void *room, uint32_t cpuEncode, uint32_t cpuDecode, uint32_t bandwidthSend, uint32_t bandwidthReceive);
typedef void (*OnCallCreated_fn)(void *u, void *call, int32_t result, void *createToken);
typedef void (*OnCallCreatedByInvite_fn)(void *u, void *call, void *inviter);
typedef void (*OnConnectionStatusChanged_fn)(void *u, int32_t reason);
typedef void (*OnDeleteResult_fn)(void *room, int32_t result);
typedef void (*OnDynamicParticipantChanged_fn)(void *room, void *selectedParticipants);
typedef void (*OnEntered_fn)(void *room, int32_t result);
typedef void (*OnExited_fn)(void *room, int32_t reason);
typedef void (*OnFavoriteRoomResults_fn)(void *u, int32_t searchResult, void *roomInfo);
typedef void (*OnGetContactResult_fn)(void *u, void *contact, int32_t result);
typedef void (*OnGetHistoryResults_fn)(void *room, void *records, int64_t historySize, int32_t result);
typedef void (*OnGetLicenseKey_fn)(void *u, void *licenseKey);
typedef void (*OnGetRoomPropertiesResult_fn)(void *room, int32_t result, void *roomProperties);
typedef void (*OnIncomingEntered_fn)(void *room, int32_t result);
typedef void (*OnIncomingExited_fn)(void *room, int32_t reason);
typedef void (*OnInviteResult_fn)(void *room, void *inviteeId, int32_t result);
typedef void (*OnLicenseReceived_fn)(void *u, void *licenseKey);
typedef void (*OnLoggedOut_fn)(void *u, int32_t reason);
typedef void (*OnLoginComplete_fn)(void *u, int32_t result, int32_t secure, void *capabilities);
typedef void (*OnLoudestParticipantChanged_fn)(void *room, void *participant, int32_t isAudioOnly, int32_t isStatic);
typedef void (*OnMaxRemoteSourcesChanged_fn)(void *room, uint32_t maxRemoteSources);
typedef void (*OnMediaDisabled_fn)(void *room, int32_t reason);
typedef void (*OnMediaEnabled_fn)(void *room);
typedef void (*OnMediaFailed_fn)(void *room, int32_t reason);
typedef void (*OnMediaRouteAcquireFailed_fn)(void *room, int32_t reason);
typedef void (*OnMediaRouteAcquired_fn)(void *room);
typedef void (*OnMessageAcknowledged_fn)(void *room, void *chatMessage);
typedef void (*OnMessageRead_fn)(void *room, void *participant, int64_t messageId);
typedef void (*OnMessageReceived_fn)(void *room, void *participant, void *chatMessage);
typedef void (*OnMessageSearchResults_fn)(void *room, void *searchText, void *records, int32_t result);
typedef void (*OnMessageTypingIndication_fn)(void *room, void *participant, int32_t typingIndication);
typedef void (*OnModerationResult_fn)(void *room, int32_t result, void *userContext);
typedef void (*OnParticipantJoined_fn)(void *room, void *participant);
typedef void (*OnParticipantLeft_fn)(void *room, void *participant);
typedef void (*OnPasswordResetUrl_fn)(void *u, void *passwordResetUrl);
typedef void (*OnPipLocationChanged_fn)(void *room, int32_t x, int32_t y, uint32_t width, uint32_t height, int32_t isExpanded);
typedef void (*OnRecentRoomResults_fn)(void *u, int32_t searchResult, void *roomInfo);
typedef void (*OnRemoveRoleChangeAuthorizationResult_fn)(void *room, int32_t result, void *userContext);
typedef void (*OnRemoveRosterContact_fn)(void *u, void *uri);
typedef void (*OnRequestRoleChangeResult_fn)(void *room, int32_t result, void *userContext);
typedef void (*OnRoomCreated_fn)(void *u, void *room, int32_t result, void *createToken);
typedef void (*OnRoomCreatedByInvite_fn)(void *u, void *room, void *inviter, void *message);
typedef void (*OnRoomInviteCancelled_fn)(void *u, void *roomInfo, void *message);
typedef void (*OnRoomPropertiesChanged_fn)(void *room, void *roomProperties);
typedef void (*OnRoomSearchResults_fn)(void *u, void *searchText, int32_t searchResult, void *roomInfo, uint64_t numRecords);
typedef void (*OnSetFavoriteResult_fn)(void *room, int32_t isFavorite, int32_t result);
typedef void (*OnSetRoleChangeAuthorizationResult_fn)(void *room, int32_t result, void *userContext);
typedef void (*OnSetRoomPropertiesResult_fn)(void *room, int32_t result);
typedef void (*OnSetSubject_fn)(void *room, void *subject);
typedef void (*OnTokenReceived_fn)(void *u, void *token, int32_t tokenType);
typedef void (*OnUnprocessedAudioStarted_fn)(void *room, int32_t started);
typedef void (*OnUnprocessedAudioSupportChanged_fn)(void *room, int32_t supported);
typedef void (*OnUpdateRosterContact_fn)(void *u, void *contact);
typedef void (*OnUpdateSelf_fn)(void *u, void *contact);
typedef void (*OnUserSearchResults_fn)(void *u, void *searchText, int32_t searchResult, void *contacts, uint64_t numRecords);
typedef void (*OnWebProxyCredentialsRequest_fn)(void *u, void *webProxyAddress);
typedef void (*RecorderInCall_fn)(void *r, int32_t recorderInCall);

#endif
