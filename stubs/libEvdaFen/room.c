/*
 * Stand-in for libEvdaFen (see standin.h): Room: entering, media, devices, chat, invites, moderation and the room event listeners.
 *
 * A room handle's own slots hold what is its alone: "user" (the user handle it belongs to), the
 * listeners registered on it (one slot per callback name), its local settings and the devices
 * added to it. The room's base holds what every participant shares (see standin.h), and also
 * "participants" (one participant handle per user id), "invited" (user ids with a pending
 * invite), "subject", "lastMessageId" and the role change pass codes.
 */
#include <time.h>
#include "standin.h"

/* The lists of the devices a room handle selects, each holding the room's own device handles. */
static const char *const device_lists[] = {
    "cameras", "mics", "monitors", "renderers", "speakers", "windowShares", "virtualVideoSources",
    "virtualWindowShares", NULL,
};

static void release_all(vec *v)
{
    for (int i = 0; i < v->n; i++)
        rec_release(v->items[i]);
    vec_clear(v);
}

/* A room handle leaves the room it is in when it goes, without telling anyone, and lets go of the
 * devices it selected. */
EXPORT rec *DalmevelRoomConstructCopyNative(rec *other) { return rec_copy(other); }
EXPORT void DalmevelRoomDestructNative(rec *r)
{
    if (!r)
        return;
    vec_remove(rec_vec(r, "entered"), r);
    for (int i = 0; device_lists[i]; i++)
        release_all(&rec_own(r, device_lists[i])->list);
    rec_release(rec_own(r, "dynamicRenderer")->ptr);
    rec_release(r);
}
EXPORT void *DalmevelRoomGetUserDataNative(rec *r) { return r->userdata; }
EXPORT void DalmevelRoomSetUserDataNative(rec *r, void *d) { r->userdata = d; }

TABLE(DalmevelRoomGetSelectedLocalCamerasGetcamerasArrayNative, DalmevelRoomGetSelectedLocalCamerasFreecamerasArrayNative)
TABLE(DalmevelRoomGetSelectedLocalMicrophonesGetmicsArrayNative, DalmevelRoomGetSelectedLocalMicrophonesFreemicsArrayNative)
TABLE(DalmevelRoomGetSelectedLocalMonitorsGetmonitorsArrayNative, DalmevelRoomGetSelectedLocalMonitorsFreemonitorsArrayNative)
TABLE(DalmevelRoomGetSelectedLocalRenderersGetrenderersArrayNative, DalmevelRoomGetSelectedLocalRenderersFreerenderersArrayNative)
TABLE(DalmevelRoomGetSelectedLocalSpeakersGetspeakersArrayNative, DalmevelRoomGetSelectedLocalSpeakersFreespeakersArrayNative)
TABLE(DalmevelRoomGetSelectedLocalWindowSharesGetwindowSharesArrayNative, DalmevelRoomGetSelectedLocalWindowSharesFreewindowSharesArrayNative)
SETARRAY(DalmevelRoomInviteNSetuserIdsArrayNative, vec_set_strs)
TABLE(DalmevelRoomOnDynamicParticipantChangedGetselectedParticipantsArrayNative, DalmevelRoomOnDynamicParticipantChangedFreeselectedParticipantsArrayNative)
TABLE(DalmevelRoomOnGetHistoryResultsGetrecordsArrayNative, DalmevelRoomOnGetHistoryResultsFreerecordsArrayNative)
CSTR(DalmevelRoomOnInviteResultGetinviteeIdCStr)
TABLE(DalmevelRoomOnMessageSearchResultsGetrecordsArrayNative, DalmevelRoomOnMessageSearchResultsFreerecordsArrayNative)
CSTR(DalmevelRoomOnModerationResultGetuserContextCStr)
CSTR(DalmevelRoomOnRemoveRoleChangeAuthorizationResultGetuserContextCStr)
CSTR(DalmevelRoomOnRequestRoleChangeResultGetuserContextCStr)
CSTR(DalmevelRoomOnSetRoleChangeAuthorizationResultGetuserContextCStr)
VECTOR(DalmevelRoomVectorDalmevelLocalCameraAllocateNative, DalmevelRoomVectorDalmevelLocalCameraDeallocateNative)
VECTOR(DalmevelRoomVectorDalmevelLocalMicrophoneAllocateNative, DalmevelRoomVectorDalmevelLocalMicrophoneDeallocateNative)
VECTOR(DalmevelRoomVectorDalmevelLocalMonitorAllocateNative, DalmevelRoomVectorDalmevelLocalMonitorDeallocateNative)
VECTOR(DalmevelRoomVectorDalmevelLocalRendererAllocateNative, DalmevelRoomVectorDalmevelLocalRendererDeallocateNative)
VECTOR(DalmevelRoomVectorDalmevelLocalSpeakerAllocateNative, DalmevelRoomVectorDalmevelLocalSpeakerDeallocateNative)
VECTOR(DalmevelRoomVectorDalmevelLocalWindowShareAllocateNative, DalmevelRoomVectorDalmevelLocalWindowShareDeallocateNative)
VECTOR(DalmevelRoomVectorLmiStringAllocateNative, DalmevelRoomVectorLmiStringDeallocateNative)

/* C# enum values used below (Room.DelegatesAndEnums.cs). */
enum { ENTER_OK = 0, ENTER_CANCELLED = 1, ENTER_INVALID_PASSWORD = 3, ENTER_UNKNOWN_ROOM = 4, ENTER_NOT_MEMBER = 6 };
enum { EXIT_LEFT = 0, EXIT_BOOTED = 6 };
enum { MEDIA_DISABLED = 0, MEDIA_FAIL_ROOM_DISABLED = 8, MEDIA_FAIL_INVALID_ROOM = 11 };
enum { INVITE_OK = 0, INVITE_MISC_ERROR = 4, INVITE_USER_IS_OFFLINE = 5 };
enum { SEARCH_OK = 0, SEARCH_NO_RECORDS = 1 };
enum { OK = 0, UNAUTHORIZED = 2, MISC_LOCAL_ERROR = 3, INVALID_INPUT = 3 }; /* moderation, delete, roles */
enum { SET_PROPS_OK = 0, SET_PROPS_UNAUTHORIZED = 3, SET_PROPS_NOT_ACCEPTABLE = 4 };
enum { FAVORITE_OK = 0, FAVORITE_MISC_LOCAL_ERROR = 6 };
enum { ROLE_MODERATOR = 0, ROLE_NONE = 1 };

/* ---- handles, users and listeners ---- */

static rec *user_of(rec *r)
{
    return rec_own(r, "user")->ptr;
}

static const char *uid(rec *r)
{
    rec *u = user_of(r);
    return u ? rec_str(u, "id") : "";
}

/* A listener registered on this handle, or NULL. */
static void *fn(rec *r, const char *name)
{
    return rec_own(r, name)->ptr;
}

static void set_fn(rec *r, const char *name, void *f)
{
    rec_own(r, name)->ptr = f;
}

static int64_t own_num(rec *r, const char *name)
{
    return rec_own(r, name)->num;
}

static void set_own_num(rec *r, const char *name, int64_t v)
{
    rec_own(r, name)->num = v;
}

static vec *entered(rec *r)
{
    return rec_vec(r, "entered");
}

static bool is_in(rec *r)
{
    vec *e = entered(r);
    for (int i = 0; i < e->n; i++)
        if (e->items[i] == r)
            return true;
    return false;
}

/* A fresh list of the other handles now in r's room; the caller frees it. */
static vec *others(rec *r)
{
    vec *o = vec_new(), *e = entered(r);
    for (int i = 0; i < e->n; i++)
        if (e->items[i] != r)
            vec_push(o, e->items[i]);
    return o;
}

static bool has_str(vec *v, const char *s)
{
    return v->strings && vec_find_str(v, s) >= 0;
}

static void remove_str(vec *v, const char *s)
{
    int i = v->strings ? vec_find_str(v, s) : -1;
    if (i < 0)
        return;
    void *item = v->items[i];
    vec_remove(v, item);
    free(item);
}

static void add_str(vec *v, const char *s)
{
    if (!has_str(v, s))
        vec_push_str(v, s);
}

/* The room owner, and the users named in its owners or moderators, may moderate. */
static bool can_moderate(rec *r)
{
    rec *props = rec_sub(r, "props");
    const char *id = uid(r);
    return *id && (strcmp(rec_str(r, "owner"), id) == 0 || has_str(rec_vec(props, "owners"), id) ||
                   has_str(rec_vec(props, "moderators"), id));
}

/* The participant handle of r's user in r's room, made on first use and kept by the room. */
static rec *participant(rec *r)
{
    slot *s = rec_slot(rec_sub(r, "participants"), uid(r));
    if (!s->ptr) {
        rec *p = rec_handle(rec_new()), *u = user_of(r);
        const char *name = u ? rec_str(u, "displayName") : "";
        rec_set_str(p, "id", uid(r));
        rec_set_str(p, "name", *name ? name : uid(r));
        s->ptr = p;
    }
    return s->ptr;
}

/* ---- entering and leaving ---- */

static void tell_joined(rec *h, rec *p)
{
    OnParticipantJoined_fn f = fn(h, "onParticipantJoined");
    if (f)
        f(h, p);
}

static void tell_left(rec *h, rec *p)
{
    OnParticipantLeft_fn f = fn(h, "onParticipantLeft");
    if (f)
        f(h, p);
}

static bool holds(vec *v, void *item)
{
    for (int i = 0; i < v->n; i++)
        if (v->items[i] == item)
            return true;
    return false;
}

/*
 * What h hears of the participants now in its room. The dynamic selection is the other
 * participants, most recently joined first, no more than h's maximum of remote video sources when
 * one is set. The stand-in does no audio, so the loudest is the most recently joined other
 * participant, audio-only when it has no camera selected in the room, never static; h hears it
 * when it changes.
 */
static void tell_selection(rec *h)
{
    OnDynamicParticipantChanged_fn dynamic = fn(h, "onDynamicParticipantChanged");
    OnLoudestParticipantChanged_fn loudest = fn(h, "onLoudestParticipantChanged");
    vec *e = entered(h), all = {0};
    rec *top = NULL;
    for (int i = e->n - 1; i >= 0; i--) {
        rec *o = e->items[i];
        if (strcmp(uid(o), uid(h)) == 0 || holds(&all, participant(o)))
            continue;
        top = top ? top : o;
        vec_push(&all, participant(o));
    }
    int max = (int)own_num(h, "maxVideoSources");
    vec shown = {max && max < all.n ? max : all.n, all.items, false, false};
    if (dynamic)
        dynamic(h, &shown);
    slot *last = rec_own(h, "loudest");
    if (last->ptr != (top ? participant(top) : NULL)) {
        last->ptr = top ? participant(top) : NULL;
        if (top && loudest)
            loudest(h, last->ptr, rec_own(top, "cameras")->list.n == 0, 0);
    }
    vec_clear(&all);
}

static void tell_selections(rec *r)
{
    vec *e = entered(r);
    for (int i = 0; i < e->n; i++)
        tell_selection(e->items[i]);
}

static void put_first(vec *v, void *item)
{
    vec_remove(v, item);
    vec_push(v, item);
    memmove(v->items + 1, v->items, sizeof(void *) * (v->n - 1));
    v->items[0] = item;
}

/* r enters: the other participants hear it, and r itself when it asked to. */
static void join(rec *r)
{
    if (is_in(r))
        return;
    vec_push(entered(r), r);
    if (user_of(r))
        put_first(rec_vec(user_of(r), "recentRooms"), r->base);
    vec *o = others(r);
    for (int i = 0; i < o->n; i++)
        tell_joined(o->items[i], participant(r));
    vec_free(o);
    if (own_num(r, "reportLocal"))
        tell_joined(r, participant(r));
    tell_selections(r);
}

/* r goes out of the room for reason: everyone else hears it left, r hears it exited. */
static void part(rec *r, int32_t reason)
{
    vec_remove(entered(r), r);
    set_own_num(r, "mediaRoute", 0);
    set_own_num(r, "media", 0);
    vec *o = others(r);
    for (int i = 0; i < o->n; i++)
        tell_left(o->items[i], participant(r));
    vec_free(o);
    if (own_num(r, "reportLocal"))
        tell_left(r, participant(r));
    tell_selections(r);
    OnExited_fn exited = fn(r, "onExited");
    if (exited)
        exited(r, reason);
}

static int32_t enter_result(rec *r, const char *password)
{
    rec *props = rec_sub(r, "props");
    const char *id = uid(r);
    if (rec_num(r, "deleted"))
        return ENTER_UNKNOWN_ROOM;
    if (*rec_str(props, "password") && strcmp(rec_str(props, "password"), password ? password : "") != 0)
        return ENTER_INVALID_PASSWORD;
    if (rec_num(props, "isMembersOnly") && !can_moderate(r) && !has_str(rec_vec(props, "members"), id))
        return ENTER_NOT_MEMBER;
    return ENTER_OK;
}

EXPORT bool DalmevelRoomEnterNative(rec *r, void *password, OnEntered_fn onEntered, OnExited_fn onExited)
{
    int32_t result = enter_result(r, password);
    set_fn(r, "onExited", onExited);
    if (result == ENTER_OK)
        join(r);
    if (onEntered)
        onEntered(r, result);
    return true;
}

EXPORT bool DalmevelRoomLeaveNative(rec *r)
{
    if (!is_in(r))
        return false;
    part(r, EXIT_LEFT);
    return true;
}

/* A room received by invite: its user has a pending invite in the room's "invited". */
static bool take_invite(rec *r)
{
    vec *invited = rec_vec(r, "invited");
    if (!has_str(invited, uid(r)))
        return false;
    remove_str(invited, uid(r));
    return true;
}

EXPORT bool DalmevelRoomAcceptIncomingNative(rec *r, OnIncomingEntered_fn onIncomingEntered, OnIncomingExited_fn onIncomingExited)
{
    int32_t result = rec_num(r, "deleted") ? ENTER_UNKNOWN_ROOM : take_invite(r) ? ENTER_OK : ENTER_CANCELLED;
    set_fn(r, "onExited", onIncomingExited);
    if (result == ENTER_OK)
        join(r);
    if (onIncomingEntered)
        onIncomingEntered(r, result);
    return true;
}

EXPORT bool DalmevelRoomRejectIncomingNative(rec *r)
{
    return take_invite(r);
}

EXPORT bool DalmevelRoomReportLocalParticipantOnJoinedNative(rec *r, int32_t reportLocalParticipant)
{
    set_own_num(r, "reportLocal", reportLocalParticipant != 0);
    return true;
}

/* ---- media ---- */

static int32_t media_fail(rec *r)
{
    return rec_num(r, "deleted") ? MEDIA_FAIL_ROOM_DISABLED : MEDIA_FAIL_INVALID_ROOM;
}

EXPORT bool DalmevelRoomAcquireMediaRouteNative(rec *r, OnMediaRouteAcquired_fn onMediaRouteAcquired, OnMediaRouteAcquireFailed_fn onMediaRouteAcquireFailed)
{
    if (is_in(r)) {
        set_own_num(r, "mediaRoute", 1);
        if (onMediaRouteAcquired)
            onMediaRouteAcquired(r);
    } else if (onMediaRouteAcquireFailed)
        onMediaRouteAcquireFailed(r, media_fail(r));
    return true;
}

EXPORT bool DalmevelRoomEnableMediaNative(rec *r, OnMediaEnabled_fn onMediaEnabled, OnMediaFailed_fn onMediaFailed, OnMediaDisabled_fn onMediaDisabled)
{
    set_fn(r, "onMediaDisabled", onMediaDisabled);
    if (is_in(r)) {
        set_own_num(r, "media", 1);
        if (onMediaEnabled)
            onMediaEnabled(r);
    } else if (onMediaFailed)
        onMediaFailed(r, media_fail(r));
    return true;
}

EXPORT bool DalmevelRoomDisableMediaNative(rec *r)
{
    if (!is_in(r))
        return false;
    OnMediaDisabled_fn disabled = fn(r, "onMediaDisabled");
    if (own_num(r, "media") && disabled)
        disabled(r, MEDIA_DISABLED);
    set_own_num(r, "media", 0);
    return true;
}

/* ---- devices: the room keeps a handle of its own on each device it selects ---- */

/* The room's own handle on the device that the caller's handle is on, taken out of the list. */
static rec *take_device(vec *v, rec *device)
{
    for (int i = 0; device && i < v->n; i++) {
        rec *own = v->items[i];
        if (own->base == device->base) {
            vec_remove(v, own);
            return own;
        }
    }
    return NULL;
}

/* Returns the room's own handle on the device, now last in the list. */
static rec *add_device(rec *r, const char *list, rec *device, int32_t removeOthers)
{
    vec *v = &rec_own(r, list)->list;
    rec *own = take_device(v, device);
    if (removeOthers)
        release_all(v);
    if (device)
        vec_push(v, own ? own : rec_copy(device));
    return device ? v->items[v->n - 1] : NULL;
}

static void remove_device(rec *r, const char *list, rec *device)
{
    rec_release(take_device(&rec_own(r, list)->list, device));
}

static void selected(rec *r, const char *list, vec *out)
{
    if (out)
        vec_copy(out, &rec_own(r, list)->list);
}

/* Unprocessed audio runs while a microphone added without AES is selected. */
static void unprocessed_audio(rec *r)
{
    int started = rec_own(r, "rawMics")->list.n > 0;
    OnUnprocessedAudioStarted_fn f = fn(r, "onUnprocessedAudioStarted");
    if (started != own_num(r, "unprocessedAudio") && f)
        f(r, started);
    set_own_num(r, "unprocessedAudio", started);
}

EXPORT void DalmevelRoomAddLocalCameraNative(rec *r, void *localCamera, int32_t removeOthers)
{
    add_device(r, "cameras", localCamera, removeOthers);
}

/* "rawMics" lists the room's own handles (of "mics") on the microphones added without AES. */
EXPORT void DalmevelRoomAddLocalMicrophoneNative(rec *r, void *localMicrophone, int32_t removeOthers, int32_t isAES)
{
    vec *raw = &rec_own(r, "rawMics")->list;
    rec *own = add_device(r, "mics", localMicrophone, removeOthers);
    if (removeOthers)
        vec_clear(raw);
    vec_remove(raw, own);
    if (own && !isAES)
        vec_push(raw, own);
    unprocessed_audio(r);
}

EXPORT void DalmevelRoomAddLocalMonitorNative(rec *r, void *localMonitor, int32_t removeOthers)
{
    add_device(r, "monitors", localMonitor, removeOthers);
}

EXPORT void DalmevelRoomAddLocalRendererNative(rec *r, void *localRenderer, int32_t removeOthers)
{
    add_device(r, "renderers", localRenderer, removeOthers);
}

EXPORT void DalmevelRoomAddLocalSpeakerNative(rec *r, void *localSpeaker, int32_t removeOthers, int32_t isAES)
{
    (void)isAES;
    add_device(r, "speakers", localSpeaker, removeOthers);
}

EXPORT void DalmevelRoomAddLocalWindowShareNative(rec *r, void *localWindowShare, int32_t removeOthers)
{
    add_device(r, "windowShares", localWindowShare, removeOthers);
}

EXPORT void DalmevelRoomAddVirtualVideoSourceNative(rec *r, void *virtualVideoSource, int32_t removeOthers)
{
    add_device(r, "virtualVideoSources", virtualVideoSource, removeOthers);
}

EXPORT void DalmevelRoomAddVirtualWindowShareNative(rec *r, void *virtualWindowShare, int32_t removeOthers)
{
    add_device(r, "virtualWindowShares", virtualWindowShare, removeOthers);
}

EXPORT void DalmevelRoomRemoveLocalCameraNative(rec *r, void *localCamera)
{
    remove_device(r, "cameras", localCamera);
}

EXPORT void DalmevelRoomRemoveLocalMicrophoneNative(rec *r, void *localMicrophone)
{
    take_device(&rec_own(r, "rawMics")->list, localMicrophone);
    remove_device(r, "mics", localMicrophone);
    unprocessed_audio(r);
}

EXPORT void DalmevelRoomRemoveLocalMonitorNative(rec *r, void *localMonitor)
{
    remove_device(r, "monitors", localMonitor);
}

EXPORT void DalmevelRoomRemoveLocalRendererNative(rec *r, void *localRenderer)
{
    remove_device(r, "renderers", localRenderer);
}

EXPORT void DalmevelRoomRemoveLocalSpeakerNative(rec *r, void *localSpeaker)
{
    remove_device(r, "speakers", localSpeaker);
}

EXPORT void DalmevelRoomRemoveLocalWindowShareNative(rec *r, void *localWindowShare)
{
    remove_device(r, "windowShares", localWindowShare);
}

EXPORT void DalmevelRoomRemoveVirtualVideoSourceNative(rec *r, void *virtualVideoSource)
{
    remove_device(r, "virtualVideoSources", virtualVideoSource);
}

EXPORT void DalmevelRoomRemoveVirtualWindowShareNative(rec *r, void *virtualWindowShare)
{
    remove_device(r, "virtualWindowShares", virtualWindowShare);
}

EXPORT void DalmevelRoomGetSelectedLocalCamerasNative(rec *r, void *cameras)
{
    selected(r, "cameras", cameras);
}

EXPORT void DalmevelRoomGetSelectedLocalMicrophonesNative(rec *r, void *mics)
{
    selected(r, "mics", mics);
}

EXPORT void DalmevelRoomGetSelectedLocalMonitorsNative(rec *r, void *monitors)
{
    selected(r, "monitors", monitors);
}

EXPORT void DalmevelRoomGetSelectedLocalRenderersNative(rec *r, void *renderers)
{
    selected(r, "renderers", renderers);
}

EXPORT void DalmevelRoomGetSelectedLocalSpeakersNative(rec *r, void *speakers)
{
    selected(r, "speakers", speakers);
}

EXPORT void DalmevelRoomGetSelectedLocalWindowSharesNative(rec *r, void *windowShares)
{
    selected(r, "windowShares", windowShares);
}

/* ---- local settings ---- */

EXPORT bool DalmevelRoomSetDynamicLocalRendererNative(rec *r, rec *renderer)
{
    slot *s = rec_own(r, "dynamicRenderer");
    rec *old = s->ptr;
    s->ptr = renderer ? rec_copy(renderer) : NULL;
    rec_release(old);
    return true;
}

/* A generation is placed in the dynamic local renderer, so one must be set, and a size given. */
EXPORT bool DalmevelRoomSetDynamicGenerationPositionNative(rec *r, uint32_t generation, int32_t x, int32_t y, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    if (!rec_own(r, "dynamicRenderer")->ptr || width == 0 || height == 0)
        return false;
    set_own_num(r, "generation", generation);
    set_own_num(r, "generationX", x);
    set_own_num(r, "generationY", y);
    set_own_num(r, "generationWidth", width);
    set_own_num(r, "generationHeight", height);
    set_own_num(r, "generationFrameInterval", frameInterval);
    return true;
}

/* The stand-in does no media, so all of the CPU is free (100 %) for encoding and decoding. */
static void tell_resources(rec *r)
{
    OnAvailableResourcesChanged_fn f = fn(r, "onAvailableResourcesChanged");
    if (f)
        f(r, 100, 100, own_num(r, "maxSendBitRate"), own_num(r, "maxReceiveBitRate"));
}

static void tell_max_sources(rec *r)
{
    OnMaxRemoteSourcesChanged_fn f = fn(r, "onMaxRemoteSourcesChanged");
    if (f)
        f(r, own_num(r, "maxVideoSources"));
}

EXPORT bool DalmevelRoomSetMaxAudioSourcesNative(rec *r, uint32_t count)
{
    set_own_num(r, "maxAudioSources", count);
    return true;
}

EXPORT bool DalmevelRoomSetMaxVideoSourcesNative(rec *r, uint32_t count)
{
    set_own_num(r, "maxVideoSources", count);
    tell_max_sources(r);
    return true;
}

EXPORT void DalmevelRoomSetMaxReceiveBitRateNative(rec *r, uint32_t bitRate)
{
    set_own_num(r, "maxReceiveBitRate", bitRate);
    tell_resources(r);
}

EXPORT void DalmevelRoomSetMaxSendBitRateNative(rec *r, uint32_t bitRate)
{
    set_own_num(r, "maxSendBitRate", bitRate);
    tell_resources(r);
}

EXPORT int32_t DalmevelRoomGetShowThrottleNative(rec *r)
{
    return own_num(r, "showThrottle");
}

EXPORT void DalmevelRoomSetShowThrottleNative(rec *r, int32_t t)
{
    set_own_num(r, "showThrottle", t);
}

EXPORT uint32_t DalmevelRoomGetShowThrottleTimerIntervalNative(rec *r)
{
    return own_num(r, "showThrottleTimerInterval");
}

EXPORT void DalmevelRoomSetShowThrottleTimerIntervalNative(rec *r, uint32_t seconds)
{
    set_own_num(r, "showThrottleTimerInterval", seconds);
}

EXPORT uint32_t DalmevelRoomGetShowThrottleWindowSizeChangeThresholdNative(rec *r)
{
    return own_num(r, "showThrottleWindowSizeChangeThreshold");
}

EXPORT void DalmevelRoomSetShowThrottleWindowSizeChangeThresholdNative(rec *r, uint32_t percentage)
{
    set_own_num(r, "showThrottleWindowSizeChangeThreshold", percentage);
}

EXPORT void DalmevelRoomShowStatisticsDialogNative(rec *r)
{
    set_own_num(r, "statisticsDialogShown", 1);
}

EXPORT void DalmevelRoomResizeStatisticsDialogNative(rec *r, int32_t width, int32_t height)
{
    set_own_num(r, "statisticsDialogWidth", width);
    set_own_num(r, "statisticsDialogHeight", height);
}

EXPORT void DalmevelRoomHideStatisticsDialogNative(rec *r)
{
    set_own_num(r, "statisticsDialogShown", 0);
}

static const char *const stat_names[] = {
    "maxAudioSources", "maxVideoSources", "maxSendBitRate", "maxReceiveBitRate", "media",
    "statisticsDialogShown", "statisticsDialogWidth", "statisticsDialogHeight", NULL,
};

EXPORT bool DalmevelRoomGetStatsNative(rec *r, void *stats)
{
    rec *s = stats;
    if (!s)
        return false;
    rec_set_str(s, "id", rec_str(r, "id"));
    rec_set_num(s, "participants", entered(r)->n);
    rec_set_num(s, "messages", rec_vec(r, "log")->n);
    for (int i = 0; stat_names[i]; i++)
        rec_set_num(s, stat_names[i], own_num(r, stat_names[i]));
    return true;
}

/* ---- what the room is ---- */

EXPORT void *DalmevelRoomGetIdNative(rec *r)
{
    return (void *)rec_str(r, "id");
}

EXPORT int32_t DalmevelRoomGetTypeNative(rec *r)
{
    return rec_num(r, "type");
}

EXPORT void *DalmevelRoomGetUserNative(rec *r)
{
    return user_of(r);
}

EXPORT bool DalmevelRoomGetRoomPropertiesNative(rec *r, OnGetRoomPropertiesResult_fn onGetRoomPropertiesResult)
{
    if (onGetRoomPropertiesResult)
        onGetRoomPropertiesResult(r, OK, rec_clone(rec_sub(r, "props")));
    return true;
}

EXPORT bool DalmevelRoomSetRoomPropertiesNative(rec *r, void *roomProperties, OnSetRoomPropertiesResult_fn onSetRoomPropertiesResult)
{
    int32_t result = !roomProperties ? SET_PROPS_NOT_ACCEPTABLE : !can_moderate(r) ? SET_PROPS_UNAUTHORIZED : SET_PROPS_OK;
    if (result == SET_PROPS_OK)
        rec_assign(rec_sub(r, "props"), roomProperties);
    if (onSetRoomPropertiesResult)
        onSetRoomPropertiesResult(r, result);
    if (result != SET_PROPS_OK)
        return true;
    vec *o = others(r);
    for (int i = 0; i < o->n; i++) {
        rec *h = o->items[i];
        OnRoomPropertiesChanged_fn f = fn(h, "onRoomPropertiesChanged");
        if (f)
            f(h, rec_clone(rec_sub(r, "props")));
    }
    vec_free(o);
    return true;
}

/* The subject reaches the caller's subject listener and those of everyone in the room. */
EXPORT bool DalmevelRoomSetSubjectNative(rec *r, void *subject)
{
    rec_set_str(r, "subject", subject);
    vec *o = others(r);
    vec_push(o, r);
    for (int i = 0; i < o->n; i++) {
        rec *h = o->items[i];
        OnSetSubject_fn f = fn(h, "onSetSubject");
        if (f)
            f(h, (void *)rec_str(r, "subject"));
    }
    vec_free(o);
    return true;
}

EXPORT void DalmevelRoomSetFavoriteNative(rec *r, int32_t isFavorite, OnSetFavoriteResult_fn onSetFavoriteResult)
{
    rec *u = user_of(r);
    if (u) {
        vec *favorites = rec_vec(u, "favoriteRooms");
        vec_remove(favorites, r->base);
        if (isFavorite)
            vec_push(favorites, r->base);
    }
    if (onSetFavoriteResult)
        onSetFavoriteResult(r, isFavorite != 0, u ? FAVORITE_OK : FAVORITE_MISC_LOCAL_ERROR);
}

EXPORT void DalmevelRoomDeleteNative(rec *r, OnDeleteResult_fn onDeleteResult)
{
    int32_t result = can_moderate(r) ? OK : UNAUTHORIZED;
    if (result == OK)
        rec_set_num(r, "deleted", 1);
    if (onDeleteResult)
        onDeleteResult(r, result);
}

/* ---- invites ---- */

/* The invite is marked pending first, so that the invitee may accept it while it is delivered. */
static void invite(rec *r, const char *invitee, const char *message, OnInviteResult_fn onInviteResult)
{
    vec *invited = rec_vec(r, "invited");
    int32_t result = INVITE_MISC_ERROR;
    if (!rec_num(r, "deleted") && invitee && *invitee) {
        add_str(invited, invitee);
        result = service_invite(r->base, user_of(r), invitee, message) ? INVITE_OK : INVITE_USER_IS_OFFLINE;
        if (result != INVITE_OK)
            remove_str(invited, invitee);
    }
    set_fn(r, "onInviteResult", onInviteResult);
    if (onInviteResult)
        onInviteResult(r, (void *)invitee, result);
}

EXPORT bool DalmevelRoomInviteNative(rec *r, void *userId, void *message, OnInviteResult_fn onInviteResult)
{
    invite(r, userId, message, onInviteResult);
    return true;
}

EXPORT bool DalmevelRoomInviteNNative(rec *r, void *userIds, void *message, OnInviteResult_fn onInviteResult)
{
    vec *ids = userIds;
    for (int i = 0; ids && i < ids->n; i++)
        invite(r, ids->items[i], message, onInviteResult);
    return true;
}

/* Everyone named in the room's members, but the caller. */
EXPORT bool DalmevelRoomInviteAllNative(rec *r, void *message, OnInviteResult_fn onInviteResult)
{
    vec members = {0};
    vec_copy(&members, rec_vec(rec_sub(r, "props"), "members"));
    for (int i = 0; i < members.n; i++)
        if (strcmp(members.items[i], uid(r)) != 0)
            invite(r, members.items[i], message, onInviteResult);
    vec_clear(&members);
    return true;
}

EXPORT bool DalmevelRoomCancelInviteNative(rec *r, void *inviteeId)
{
    vec *invited = rec_vec(r, "invited");
    if (!has_str(invited, inviteeId))
        return false;
    remove_str(invited, inviteeId);
    service_cancel_invite(r->base, inviteeId, "");
    return true;
}

/* ---- chat ---- */

static uint64_t now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_REALTIME, &t);
    return (uint64_t)t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

/* A message record: id (1, 2... per room), time (ms since 1970, rising), body and sender. */
static rec *new_message(rec *r, const char *body)
{
    vec *log = rec_vec(r, "log");
    rec *m = rec_new();
    uint64_t last = log->n ? rec_num(log->items[log->n - 1], "time") : 0, now = now_ms();
    rec_set_num(r, "lastMessageId", rec_num(r, "lastMessageId") + 1);
    rec_set_num(m, "id", rec_num(r, "lastMessageId"));
    rec_set_num(m, "time", now > last ? now : last + 1);
    rec_set_str(m, "body", body);
    rec_set_str(m, "senderId", uid(r));
    rec_set_str(m, "senderName", rec_str(participant(r), "name"));
    vec_push(log, m);
    return m;
}

EXPORT bool DalmevelRoomSendMessageNative(rec *r, void *message)
{
    size_t len = message ? strlen(message) : 0;
    if (!is_in(r) || len == 0 || len > 2000)
        return false;
    rec *m = new_message(r, message);
    OnMessageAcknowledged_fn ack = fn(r, "onMessageAcknowledged");
    if (ack)
        ack(r, m);
    vec *o = others(r);
    for (int i = 0; i < o->n; i++) {
        rec *h = o->items[i];
        OnMessageReceived_fn f = fn(h, "onMessageReceived");
        if (f)
            f(h, participant(r), m);
    }
    vec_free(o);
    return true;
}

static int find_message(rec *r, int64_t messageId)
{
    vec *log = rec_vec(r, "log");
    for (int i = 0; i < log->n; i++)
        if (rec_num(log->items[i], "id") == messageId)
            return i;
    return -1;
}

EXPORT bool DalmevelRoomSendMessageAcknowledgedNative(rec *r, int64_t messageId)
{
    if (!is_in(r) || find_message(r, messageId) < 0)
        return false;
    vec *o = others(r);
    for (int i = 0; i < o->n; i++) {
        rec *h = o->items[i];
        OnMessageRead_fn f = fn(h, "onMessageRead");
        if (f)
            f(h, participant(r), messageId);
    }
    vec_free(o);
    return true;
}

EXPORT bool DalmevelRoomSendMessageTypingIndicationNative(rec *r, int32_t typingIndication)
{
    if (!is_in(r))
        return false;
    vec *o = others(r);
    for (int i = 0; i < o->n; i++) {
        rec *h = o->items[i];
        OnMessageTypingIndication_fn f = fn(h, "onMessageTypingIndication");
        if (f)
            f(h, participant(r), typingIndication);
    }
    vec_free(o);
    return true;
}

/* Hands the log's messages from index from (inclusive) to to (exclusive), oldest first. */
static void history(rec *r, int from, int to, OnGetHistoryResults_fn cb)
{
    vec *log = rec_vec(r, "log"), *records = vec_new();
    if (from < 0)
        from = 0;
    for (int i = from; i < to && i < log->n; i++)
        vec_push(records, log->items[i]);
    if (cb)
        cb(r, records, log->n, records->n ? SEARCH_OK : SEARCH_NO_RECORDS);
    vec_free(records);
}

EXPORT bool DalmevelRoomGetHistoryNative(rec *r, uint32_t numMessages, OnGetHistoryResults_fn onGetHistoryResults)
{
    int n = rec_vec(r, "log")->n, last = numMessages < (uint32_t)n ? (int)numMessages : n;
    history(r, n - last, n, onGetHistoryResults);
    return true;
}

/* The message itself, with up to numMessagesBefore before it and numMessagesAfter after it. */
EXPORT bool DalmevelRoomGetHistoryByIdNative(rec *r, int64_t messageId, uint32_t numMessagesBefore, uint32_t numMessagesAfter, OnGetHistoryResults_fn onGetHistoryResults)
{
    int i = find_message(r, messageId);
    if (i < 0)
        history(r, 0, 0, onGetHistoryResults);
    else
        history(r, i - (int)numMessagesBefore, i + 1 + (int)numMessagesAfter, onGetHistoryResults);
    return true;
}

/* Up to numMessagesBefore sent at or before time, and up to numMessagesAfter sent after it. */
EXPORT bool DalmevelRoomGetHistoryByTimeNative(rec *r, uint64_t time, uint32_t numMessagesBefore, uint32_t numMessagesAfter, OnGetHistoryResults_fn onGetHistoryResults)
{
    vec *log = rec_vec(r, "log");
    int i = 0;
    while (i < log->n && (uint64_t)rec_num(log->items[i], "time") <= time)
        i++;
    history(r, i - (int)numMessagesBefore, i + (int)numMessagesAfter, onGetHistoryResults);
    return true;
}

/* The messages whose body holds the text, page by page: pageSize of them from the index-th on. */
EXPORT bool DalmevelRoomMessageSearchNative(rec *r, void *searchText, uint32_t index, uint32_t pageSize, OnMessageSearchResults_fn onMessageSearchResults)
{
    vec *log = rec_vec(r, "log"), *records = vec_new();
    uint32_t found = 0;
    for (int i = 0; i < log->n && records->n < (int)pageSize; i++)
        if (strstr(rec_str(log->items[i], "body"), searchText ? searchText : "") && found++ >= index)
            vec_push(records, log->items[i]);
    if (onMessageSearchResults)
        onMessageSearchResults(r, searchText, records, records->n ? SEARCH_OK : SEARCH_NO_RECORDS);
    vec_free(records);
    return true;
}

/* ---- moderation ---- */

/* The other handles in the room of the user userId (all other users' handles for NULL). */
static vec *targets(rec *r, const char *userId)
{
    vec *o = others(r), *t = vec_new();
    for (int i = 0; i < o->n; i++) {
        const char *id = uid(o->items[i]);
        if (userId ? strcmp(id, userId) == 0 : strcmp(id, uid(r)) != 0)
            vec_push(t, o->items[i]);
    }
    vec_free(o);
    return t;
}

/* A moderation request from r about userId (or, for NULL, everyone): false unless both are in. */
static bool moderate(rec *r, const char *userId, const char *userContext)
{
    vec *t = targets(r, userId);
    bool there = is_in(r) && (!userId || t->n > 0 || strcmp(userId, uid(r)) == 0);
    vec_free(t);
    if (!there)
        return false;
    OnModerationResult_fn f = fn(r, "onModerationResult");
    if (f)
        f(r, can_moderate(r) ? OK : UNAUTHORIZED, (void *)userContext);
    return true;
}

EXPORT bool DalmevelRoomRequestAudioSilenceForAllNative(rec *r, void *userContext)
{
    return moderate(r, NULL, userContext);
}

EXPORT bool DalmevelRoomRequestAudioSilenceForParticipantNative(rec *r, void *userId, void *userContext)
{
    return moderate(r, userId, userContext);
}

EXPORT bool DalmevelRoomRequestVideoSilenceForAllNative(rec *r, void *userContext)
{
    return moderate(r, NULL, userContext);
}

EXPORT bool DalmevelRoomRequestVideoSilenceForParticipantNative(rec *r, void *userId, void *userContext)
{
    return moderate(r, userId, userContext);
}

EXPORT bool DalmevelRoomRevokeAudioForAllNative(rec *r, int32_t revoke, void *userContext)
{
    (void)revoke;
    return moderate(r, NULL, userContext);
}

EXPORT bool DalmevelRoomRevokeAudioForParticipantNative(rec *r, void *userId, int32_t revoke, void *userContext)
{
    (void)revoke;
    return moderate(r, userId, userContext);
}

EXPORT bool DalmevelRoomRevokeVideoForAllNative(rec *r, int32_t revoke, void *userContext)
{
    (void)revoke;
    return moderate(r, NULL, userContext);
}

EXPORT bool DalmevelRoomRevokeVideoForParticipantNative(rec *r, void *userId, int32_t revoke, void *userContext)
{
    (void)revoke;
    return moderate(r, userId, userContext);
}

/* Boots userId's handles, or (NULL) every other user's: false if unauthorised or none is there. */
static bool boot(rec *r, const char *userId)
{
    if (!is_in(r) || !can_moderate(r))
        return false;
    vec *t = targets(r, userId);
    bool any = t->n > 0;
    for (int i = 0; i < t->n; i++)
        part(t->items[i], EXIT_BOOTED);
    vec_free(t);
    return any;
}

EXPORT bool DalmevelRoomBootParticipantNative(rec *r, void *userId, void *reason)
{
    (void)reason;
    return boot(r, userId);
}

EXPORT bool DalmevelRoomBootAllParticipantsNative(rec *r, void *reason)
{
    (void)reason;
    return boot(r, NULL);
}

/* ---- role change: a pass code per role, kept in the room as "passCode0", "passCode1" ---- */

static const char *pass_code_slot(int32_t role)
{
    return role == ROLE_MODERATOR ? "passCode0" : role == ROLE_NONE ? "passCode1" : NULL;
}

EXPORT bool DalmevelRoomSetRoleChangeAuthorizationNative(rec *r, int32_t role, void *auth, OnSetRoleChangeAuthorizationResult_fn onSetRoleChangeAuthorizationResult, void *userContext)
{
    rec *a = auth;
    const char *code = a && rec_num(a, "hasPassCode") ? rec_str(a, "passCode") : "";
    int32_t result = !can_moderate(r) ? UNAUTHORIZED : !pass_code_slot(role) || (a && !*code) ? INVALID_INPUT : OK;
    if (result == OK)
        rec_set_str(r, pass_code_slot(role), code);
    if (onSetRoleChangeAuthorizationResult)
        onSetRoleChangeAuthorizationResult(r, result, userContext);
    return true;
}

EXPORT bool DalmevelRoomRemoveRoleChangeAuthorizationNative(rec *r, int32_t role, OnRemoveRoleChangeAuthorizationResult_fn onRemoveRoleChangeAuthorizationResult, void *userContext)
{
    int32_t result = !can_moderate(r) ? UNAUTHORIZED : !pass_code_slot(role) ? MISC_LOCAL_ERROR : OK;
    if (result == OK)
        rec_set_str(r, pass_code_slot(role), "");
    if (onRemoveRoleChangeAuthorizationResult)
        onRemoveRoleChangeAuthorizationResult(r, result, userContext);
    return true;
}

/* The role is granted with the pass code set for it: a moderator joins the room's moderators. */
EXPORT bool DalmevelRoomRequestRoleChangeNative(rec *r, int32_t newRole, void *auth, OnRequestRoleChangeResult_fn onRequestRoleChangeResult, void *userContext)
{
    rec *a = auth;
    const char *code_slot = pass_code_slot(newRole), *code = code_slot ? rec_str(r, code_slot) : "";
    int32_t result = !code_slot ? MISC_LOCAL_ERROR : *code && a && strcmp(rec_str(a, "passCode"), code) == 0 ? OK : UNAUTHORIZED;
    vec *moderators = rec_vec(rec_sub(r, "props"), "moderators");
    if (result == OK && newRole == ROLE_MODERATOR)
        add_str(moderators, uid(r));
    else if (result == OK)
        remove_str(moderators, uid(r));
    if (onRequestRoleChangeResult)
        onRequestRoleChangeResult(r, result, userContext);
    return true;
}

/* ---- event listeners, one slot per callback on the handle they are registered on ---- */

EXPORT bool DalmevelRoomRegisterMessageEventListenerNative(rec *r, OnMessageReceived_fn onMessageReceived, OnMessageAcknowledged_fn onMessageAcknowledged, OnMessageRead_fn onMessageRead, OnMessageTypingIndication_fn onMessageTypingIndication)
{
    set_fn(r, "onMessageReceived", onMessageReceived);
    set_fn(r, "onMessageAcknowledged", onMessageAcknowledged);
    set_fn(r, "onMessageRead", onMessageRead);
    set_fn(r, "onMessageTypingIndication", onMessageTypingIndication);
    return true;
}

EXPORT bool DalmevelRoomUnregisterMessageEventListenerNative(rec *r)
{
    return DalmevelRoomRegisterMessageEventListenerNative(r, NULL, NULL, NULL, NULL);
}

EXPORT bool DalmevelRoomRegisterModerationResultEventListenerNative(rec *r, OnModerationResult_fn onModerationResult)
{
    set_fn(r, "onModerationResult", onModerationResult);
    return true;
}

EXPORT bool DalmevelRoomUnRegisterModerationResultEventListenerNative(rec *r)
{
    return DalmevelRoomRegisterModerationResultEventListenerNative(r, NULL);
}

EXPORT bool DalmevelRoomRegisterParticipantEventListenerNative(rec *r, OnParticipantJoined_fn onParticipantJoined, OnParticipantLeft_fn onParticipantLeft, OnDynamicParticipantChanged_fn onDynamicParticipantChanged, OnLoudestParticipantChanged_fn onLoudestParticipantChanged)
{
    set_fn(r, "onParticipantJoined", onParticipantJoined);
    set_fn(r, "onParticipantLeft", onParticipantLeft);
    set_fn(r, "onDynamicParticipantChanged", onDynamicParticipantChanged);
    set_fn(r, "onLoudestParticipantChanged", onLoudestParticipantChanged);
    /* Registered in a room, the listener hears the current selection and loudest once. */
    rec_own(r, "loudest")->ptr = NULL;
    if (is_in(r))
        tell_selection(r);
    return true;
}

EXPORT bool DalmevelRoomUnregisterParticipantEventListenerNative(rec *r)
{
    return DalmevelRoomRegisterParticipantEventListenerNative(r, NULL, NULL, NULL, NULL);
}

EXPORT bool DalmevelRoomRegisterRoomPropertiesEventListenerNative(rec *r, OnRoomPropertiesChanged_fn onRoomPropertiesChanged)
{
    set_fn(r, "onRoomPropertiesChanged", onRoomPropertiesChanged);
    return true;
}

EXPORT bool DalmevelRoomUnregisterRoomPropertiesEventListenerNative(rec *r)
{
    return DalmevelRoomRegisterRoomPropertiesEventListenerNative(r, NULL);
}

EXPORT bool DalmevelRoomRegisterSubjectEventListenerNative(rec *r, OnSetSubject_fn onSetSubject)
{
    set_fn(r, "onSetSubject", onSetSubject);
    return true;
}

EXPORT bool DalmevelRoomUnregisterSubjectEventListenerNative(rec *r)
{
    return DalmevelRoomRegisterSubjectEventListenerNative(r, NULL);
}

/* Nothing here moves the picture-in-picture: the listener hears where it is (nowhere) once. */
EXPORT bool DalmevelRoomRegisterPipEventListenerNative(rec *r, OnPipLocationChanged_fn onPipLocationChanged)
{
    set_fn(r, "onPipLocationChanged", onPipLocationChanged);
    if (onPipLocationChanged)
        onPipLocationChanged(r, 0, 0, 0, 0, 0);
    return true;
}

EXPORT bool DalmevelRoomUnregisterPipEventListenerNative(rec *r)
{
    set_fn(r, "onPipLocationChanged", NULL);
    return true;
}

/* No recorder ever joins a room here: the listener hears so once. */
EXPORT bool DalmevelRoomRegisterRecorderInCallEventListenerNative(rec *r, RecorderInCall_fn recorderInCall)
{
    set_fn(r, "recorderInCall", recorderInCall);
    if (recorderInCall)
        recorderInCall(r, 0);
    return true;
}

EXPORT bool DalmevelRoomUnregisterRecorderInCallEventListenerNative(rec *r)
{
    set_fn(r, "recorderInCall", NULL);
    return true;
}

/* The listener hears the resources (all CPU free, the bit rates set) and the max video sources. */
EXPORT bool DalmevelRoomRegisterResourceManagerEventListenerNative(rec *r, OnAvailableResourcesChanged_fn onAvailableResourcesChanged, OnMaxRemoteSourcesChanged_fn onMaxRemoteSourcesChanged)
{
    set_fn(r, "onAvailableResourcesChanged", onAvailableResourcesChanged);
    set_fn(r, "onMaxRemoteSourcesChanged", onMaxRemoteSourcesChanged);
    tell_resources(r);
    tell_max_sources(r);
    return true;
}

EXPORT bool DalmevelRoomUnregisterResourceManagerEventListenerNative(rec *r)
{
    set_fn(r, "onAvailableResourcesChanged", NULL);
    set_fn(r, "onMaxRemoteSourcesChanged", NULL);
    return true;
}

/* Unprocessed audio is always supported here; it starts with a microphone added without AES. */
EXPORT bool DalmevelRoomRegisterUnprocessedAudioEventListenerNative(rec *r, OnUnprocessedAudioSupportChanged_fn onUnprocessedAudioSupportChanged, OnUnprocessedAudioStarted_fn onUnprocessedAudioStarted)
{
    set_fn(r, "onUnprocessedAudioSupportChanged", onUnprocessedAudioSupportChanged);
    set_fn(r, "onUnprocessedAudioStarted", onUnprocessedAudioStarted);
    if (onUnprocessedAudioSupportChanged)
        onUnprocessedAudioSupportChanged(r, 1);
    if (onUnprocessedAudioStarted)
        onUnprocessedAudioStarted(r, own_num(r, "unprocessedAudio") != 0);
    return true;
}

EXPORT bool DalmevelRoomUnregisterUnprocessedAudioEventListenerNative(rec *r)
{
    set_fn(r, "onUnprocessedAudioSupportChanged", NULL);
    set_fn(r, "onUnprocessedAudioStarted", NULL);
    return true;
}
