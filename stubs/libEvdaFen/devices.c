/*
 * Stand-in for libEvdaFen (see standin.h): the device, call, endpoint and participant handles, LocalCamera and RemoteWindowShare.
 */
#include <stdio.h>
#include "standin.h"

HANDLE(Call)

HANDLE(Endpoint)

SHARED(LocalMicrophone)

SHARED(LocalMonitor)

SHARED(LocalRenderer)

SHARED(LocalSpeaker)

SHARED(LocalWindowShare)

SHARED(Participant)

/* A new device made from NULL gets its id and name from the number of its kind made so far,
 * and what init gives it. */
static rec *new_device(rec *other, const char *kind, const char *label, int *made, void (*init)(rec *))
{
    rec *d = rec_copy(other);
    if (!other) {
        char buf[64];
        ++*made;
        snprintf(buf, sizeof buf, "%s-%d", kind, *made);
        rec_set_str(d, "id", buf);
        snprintf(buf, sizeof buf, "%s %d", label, *made);
        rec_set_str(d, "name", buf);
        if (init)
            init(d);
    }
    return d;
}

/* Like SHARED, with the id and name of a new device worked out when it is made. */
#define DEVICE(K, KIND, LABEL, INIT) \
    static int K##_made; \
    EXPORT rec *Dalmevel##K##ConstructCopyNative(rec *other) { return new_device(other, KIND, LABEL, &K##_made, INIT); } \
    EXPORT void Dalmevel##K##DestructNative(rec *o) { rec_release(o); } \
    EXPORT void *Dalmevel##K##GetUserDataNative(rec *o) { return o->base->userdata; } \
    EXPORT void Dalmevel##K##SetUserDataNative(rec *o, void *d) { o->base->userdata = d; }

/* A renderer lists the ids of the sources added to it; it returns how many it then shows. */
static uint64_t renderer_add(rec *source, rec *renderer)
{
    if (!renderer)
        return 0;
    vec *v = rec_vec(renderer, "sources");
    if (vec_find_str(v, rec_str(source, "id")) >= 0)
        return 0;
    vec_push_str(v, rec_str(source, "id"));
    return v->n;
}

static bool renderer_remove(rec *source, rec *renderer)
{
    if (!renderer)
        return false;
    vec *v = rec_vec(renderer, "sources");
    int i = vec_find_str(v, rec_str(source, "id"));
    if (i < 0)
        return false;
    char *id = v->items[i];
    vec_remove(v, id);
    free(id);
    return true;
}

/* The position of a source is kept on the renderer, in a sub-record named by the source's id. */
static bool renderer_place(rec *source, rec *renderer, int32_t x, int32_t y, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    if (!renderer || vec_find_str(rec_vec(renderer, "sources"), rec_str(source, "id")) < 0)
        return false;
    rec *p = rec_sub(renderer, rec_str(source, "id"));
    rec_set_num(p, "x", x);
    rec_set_num(p, "y", y);
    rec_set_num(p, "width", width);
    rec_set_num(p, "height", height);
    rec_set_num(p, "frameInterval", frameInterval);
    return true;
}

/* Bounds hold when no minimum is above its maximum; they are kept only then. */
static bool set_bounds(rec *c, uint32_t minWidth, uint32_t minHeight, uint32_t maxWidth, uint32_t maxHeight, uint64_t maxFrameInterval, uint64_t minFrameInterval, uint32_t aspectRatioWidth, uint32_t aspectRatioHeight, uint32_t temporalSpatialTradeOff)
{
    if (minWidth > maxWidth || minHeight > maxHeight || minFrameInterval > maxFrameInterval)
        return false;
    rec_set_num(c, "minWidth", minWidth);
    rec_set_num(c, "minHeight", minHeight);
    rec_set_num(c, "maxWidth", maxWidth);
    rec_set_num(c, "maxHeight", maxHeight);
    rec_set_num(c, "maxFrameInterval", maxFrameInterval);
    rec_set_num(c, "minFrameInterval", minFrameInterval);
    rec_set_num(c, "aspectRatioWidth", aspectRatioWidth);
    rec_set_num(c, "aspectRatioHeight", aspectRatioHeight);
    rec_set_num(c, "temporalSpatialTradeOff", temporalSpatialTradeOff);
    return true;
}

/* Trade-off profiles are High, Medium and Low (0 to 2). */
static bool set_profile(rec *c, const char *name, int32_t profile)
{
    if (profile < 0 || profile > 2)
        return false;
    rec_set_num(c, name, profile);
    return true;
}

/* Every stand-in camera can capture 640x360 and 1280x720 at 30 frames a second and 1920x1080 at
 * 15 (frame intervals in nanoseconds): its video capabilities, records of its own. */
static void camera_init(rec *c)
{
    static const uint64_t caps[][3] = {{640, 360, 33333333}, {1280, 720, 33333333}, {1920, 1080, 66666666}};
    for (int i = 0; i < 3; i++) {
        char name[32];
        snprintf(name, sizeof name, "capability%d", i);
        rec *cap = rec_sub(c, name);
        rec_set_num(cap, "width", caps[i][0]);
        rec_set_num(cap, "height", caps[i][1]);
        rec_set_num(cap, "frameInterval", caps[i][2]);
        vec_push(rec_vec(c, "capabilities"), cap);
    }
}

/* A constraint is the camera's own capabilities among those given; none of them, none is set. */
static bool constrain(rec *c, vec *given)
{
    vec *own = rec_vec(c, "capabilities"), picked = {0};
    for (int i = 0; given && i < given->n; i++)
        for (int j = 0; j < own->n; j++)
            if (own->items[j] == given->items[i])
                vec_push(&picked, given->items[i]);
    if (!picked.n)
        return false;
    vec_clear(rec_vec(c, "constraint"));
    *rec_vec(c, "constraint") = picked;
    return true;
}

DEVICE(LocalCamera, "camera", "Camera", camera_init)
TABLE(DalmevelLocalCameraGetVideoCapabilitiesGetcapabilitiesArrayNative, DalmevelLocalCameraGetVideoCapabilitiesFreecapabilitiesArrayNative)
SETARRAY(DalmevelLocalCameraSetCapabilitiesConstraintSetcapabilitiesArrayNative, vec_set_ptrs)
SETARRAY(DalmevelLocalCameraSetConstraintsSetcapabilitiesArrayNative, vec_set_ptrs)
VECTOR(DalmevelLocalCameraVectorDalmevelVideoCapabilityAllocateNative, DalmevelLocalCameraVectorDalmevelVideoCapabilityDeallocateNative)

EXPORT const char *DalmevelLocalCameraGetIdNative(rec *c)
{
    return rec_str(c, "id");
}

EXPORT const char *DalmevelLocalCameraGetNameNative(rec *c)
{
    return rec_str(c, "name");
}

/* Nothing here tells a camera's side, so it stays Unknown (0). */
EXPORT int32_t DalmevelLocalCameraGetPositionNative(rec *c)
{
    return (int32_t)rec_num(c, "position");
}

EXPORT uint64_t DalmevelLocalCameraAddToLocalRendererNative(rec *c, rec *localRenderer)
{
    return renderer_add(c, localRenderer);
}

EXPORT bool DalmevelLocalCameraRemoveFromLocalRendererNative(rec *c, rec *localRenderer)
{
    return renderer_remove(c, localRenderer);
}

EXPORT bool DalmevelLocalCameraSetPositionInLocalRendererNative(rec *c, rec *localRenderer, int32_t x, int32_t y, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    return renderer_place(c, localRenderer, x, y, width, height, frameInterval);
}

EXPORT bool DalmevelLocalCameraAddToRemoteRendererNative(rec *c, rec *remoteRenderer)
{
    return renderer_add(c, remoteRenderer) > 0;
}

EXPORT bool DalmevelLocalCameraRemoveFromRemoteRendererNative(rec *c, rec *remoteRenderer)
{
    return renderer_remove(c, remoteRenderer);
}

/* The capabilities the camera is constrained to, else all of them. */
EXPORT bool DalmevelLocalCameraGetVideoCapabilitiesNative(rec *c, vec *capabilities)
{
    if (!capabilities)
        return false;
    vec *constraint = rec_vec(c, "constraint");
    vec_copy(capabilities, constraint->n ? constraint : rec_vec(c, "capabilities"));
    return capabilities->n > 0;
}

EXPORT bool DalmevelLocalCameraSetCapabilitiesConstraintNative(rec *c, vec *capabilities, uint32_t temporalSpatialTradeOff)
{
    if (!constrain(c, capabilities))
        return false;
    rec_set_num(c, "temporalSpatialTradeOff", temporalSpatialTradeOff);
    return true;
}

/* The bounds, and the capabilities constraint when capabilities are given. */
EXPORT bool DalmevelLocalCameraSetConstraintsNative(rec *c, uint32_t minWidth, uint32_t minHeight, uint32_t maxWidth, uint32_t maxHeight, uint32_t maxFrameInterval, uint32_t minFrameInterval, uint32_t aspectRatioWidth, uint32_t aspectRatioHeight, uint32_t temporalSpatialTradeOff, vec *capabilities)
{
    if (!capabilities || !set_bounds(c, minWidth, minHeight, maxWidth, maxHeight, maxFrameInterval, minFrameInterval, aspectRatioWidth, aspectRatioHeight, temporalSpatialTradeOff))
        return false;
    return !capabilities->n || constrain(c, capabilities);
}

EXPORT bool DalmevelLocalCameraSetBoundsConstraintNative(rec *c, uint32_t minWidth, uint32_t minHeight, uint32_t maxWidth, uint32_t maxHeight, uint64_t maxFrameInterval, uint64_t minFrameInterval, uint32_t aspectRatioWidth, uint32_t aspectRatioHeight, uint32_t temporalSpatialTradeOff)
{
    return set_bounds(c, minWidth, minHeight, maxWidth, maxHeight, maxFrameInterval, minFrameInterval, aspectRatioWidth, aspectRatioHeight, temporalSpatialTradeOff);
}

/* The maximum may not fall below the minimum already set. */
EXPORT bool DalmevelLocalCameraSetMaxConstraintNative(rec *c, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    if (width < rec_num(c, "minWidth") || height < rec_num(c, "minHeight"))
        return false;
    rec_set_num(c, "maxWidth", width);
    rec_set_num(c, "maxHeight", height);
    rec_set_num(c, "minFrameInterval", frameInterval);
    return true;
}

/* An aspect ratio needs both sides, or neither for none. */
EXPORT bool DalmevelLocalCameraSetAspectRatioConstraintNative(rec *c, uint32_t aspectRatioWidth, uint32_t aspectRatioHeight)
{
    if (!aspectRatioWidth != !aspectRatioHeight)
        return false;
    rec_set_num(c, "aspectRatioWidth", aspectRatioWidth);
    rec_set_num(c, "aspectRatioHeight", aspectRatioHeight);
    return true;
}

EXPORT int32_t DalmevelLocalCameraGetFramerateTradeOffProfileNative(rec *c)
{
    return (int32_t)rec_num(c, "framerateTradeOffProfile");
}

EXPORT bool DalmevelLocalCameraSetFramerateTradeOffProfileNative(rec *c, int32_t profile)
{
    return set_profile(c, "framerateTradeOffProfile", profile);
}

EXPORT int32_t DalmevelLocalCameraGetResolutionTradeOffProfileNative(rec *c)
{
    return (int32_t)rec_num(c, "resolutionTradeOffProfile");
}

EXPORT bool DalmevelLocalCameraSetResolutionTradeOffProfileNative(rec *c, int32_t profile)
{
    return set_profile(c, "resolutionTradeOffProfile", profile);
}

/* A step move is refused while a continuous move runs, or when it moves nothing. */
EXPORT bool DalmevelLocalCameraControlPTZNative(rec *c, int32_t pan, int32_t tilt, int32_t zoom)
{
    if (rec_num(c, "ptzMoving") || (!pan && !tilt && !zoom))
        return false;
    rec_set_num(c, "pan", rec_num(c, "pan") + pan);
    rec_set_num(c, "tilt", rec_num(c, "tilt") + tilt);
    rec_set_num(c, "zoom", rec_num(c, "zoom") + zoom);
    return true;
}

EXPORT bool DalmevelLocalCameraControlPTZStartNative(rec *c, int32_t cmd, uint64_t timeout)
{
    if (rec_num(c, "ptzMoving"))
        return false;
    rec_set_num(c, "ptzMoving", 1);
    rec_set_num(c, "ptzDirection", cmd);
    rec_set_num(c, "ptzTimeout", timeout);
    return true;
}

EXPORT bool DalmevelLocalCameraControlPTZStopNative(rec *c)
{
    if (!rec_num(c, "ptzMoving"))
        return false;
    rec_set_num(c, "ptzMoving", 0);
    return true;
}

EXPORT bool DalmevelLocalCameraSetNudgeTimesNative(rec *c, uint64_t panTime, uint64_t tiltTime, uint64_t zoomTime)
{
    rec_set_num(c, "panTime", panTime);
    rec_set_num(c, "tiltTime", tiltTime);
    rec_set_num(c, "zoomTime", zoomTime);
    return true;
}

/* The camera keeps a copy of the capabilities record it is given; until then, an empty one. */
EXPORT rec *DalmevelLocalCameraGetControlCapabilitiesNative(rec *c)
{
    return rec_sub(c, "controlCapabilities");
}

EXPORT bool DalmevelLocalCameraSetControlCapabilitiesNative(rec *c, rec *caps)
{
    if (!caps)
        return false;
    rec_set_sub(c, "controlCapabilities", caps);
    return true;
}

EXPORT bool DalmevelLocalCameraIsControlDigitalNative(rec *c)
{
    return rec_num(c, "controlDigital") != 0;
}

EXPORT void DalmevelLocalCameraSetControlDigitalNative(rec *c, int32_t digital)
{
    rec_set_num(c, "controlDigital", digital != 0);
}

EXPORT bool DalmevelLocalCameraAllowRemoteCameraControlNative(rec *c, int32_t allow)
{
    rec_set_num(c, "remoteControlAllowed", allow != 0);
    return true;
}

EXPORT bool DalmevelLocalCameraShowCameraControlNative(rec *c, int32_t show)
{
    rec_set_num(c, "controlShown", show != 0);
    return true;
}

EXPORT bool DalmevelLocalCameraGetBacklightCompensationNative(rec *c)
{
    return rec_num(c, "backlightCompensation") != 0;
}

EXPORT bool DalmevelLocalCameraSetBacklightCompensationNative(rec *c, int32_t backlightCompensation)
{
    rec_set_num(c, "backlightCompensation", backlightCompensation != 0);
    return true;
}

EXPORT const char *DalmevelLocalCameraGetPreviewLabelNative(rec *c)
{
    return rec_str(c, "previewLabel");
}

EXPORT bool DalmevelLocalCameraSetPreviewLabelNative(rec *c, const char *previewLabel)
{
    rec_set_str(c, "previewLabel", previewLabel);
    return true;
}

/* Nothing here pauses or suspends a camera; Resume clears both. */
EXPORT bool DalmevelLocalCameraIsPausedNative(rec *c)
{
    return rec_num(c, "paused") != 0;
}

EXPORT bool DalmevelLocalCameraIsSuspendedNative(rec *c)
{
    return rec_num(c, "suspended") != 0;
}

EXPORT void DalmevelLocalCameraResumeNative(rec *c)
{
    rec_set_num(c, "paused", 0);
    rec_set_num(c, "suspended", 0);
}

EXPORT void DalmevelLocalCameraSetTargetBitRateNative(rec *c, uint32_t bitRate)
{
    rec_set_num(c, "targetBitRate", bitRate);
}

DEVICE(RemoteWindowShare, "windowshare", "Window share", NULL)

EXPORT const char *DalmevelRemoteWindowShareGetIdNative(rec *w)
{
    return rec_str(w, "id");
}

EXPORT const char *DalmevelRemoteWindowShareGetNameNative(rec *w)
{
    return rec_str(w, "name");
}

EXPORT uint64_t DalmevelRemoteWindowShareAddToLocalRendererNative(rec *w, rec *renderer)
{
    return renderer_add(w, renderer);
}

EXPORT bool DalmevelRemoteWindowShareRemoveFromLocalRendererNative(rec *w, rec *renderer)
{
    return renderer_remove(w, renderer);
}

EXPORT bool DalmevelRemoteWindowShareSetPositionInLocalRendererNative(rec *w, rec *localRenderer, int32_t x, int32_t y, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    return renderer_place(w, localRenderer, x, y, width, height, frameInterval);
}
