/*
 * Stand-in for libEvdaFen (see standin.h): the device, call, endpoint and participant handles, LocalCamera and RemoteWindowShare.
 */
#include "standin.h"

HANDLE(Call)

HANDLE(Endpoint)

HANDLE(LocalMicrophone)

HANDLE(LocalMonitor)

HANDLE(LocalRenderer)

HANDLE(LocalSpeaker)

HANDLE(LocalWindowShare)

HANDLE(Participant)

HANDLE(LocalCamera)
TABLE(DalmevelLocalCameraGetVideoCapabilitiesGetcapabilitiesArrayNative, DalmevelLocalCameraGetVideoCapabilitiesFreecapabilitiesArrayNative)
SETARRAY(DalmevelLocalCameraSetCapabilitiesConstraintSetcapabilitiesArrayNative, vec_set_ptrs)
SETARRAY(DalmevelLocalCameraSetConstraintsSetcapabilitiesArrayNative, vec_set_ptrs)
VECTOR(DalmevelLocalCameraVectorDalmevelVideoCapabilityAllocateNative, DalmevelLocalCameraVectorDalmevelVideoCapabilityDeallocateNative)

EXPORT uint64_t DalmevelLocalCameraAddToLocalRendererNative(rec *c, void *localRenderer)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraAddToRemoteRendererNative(rec *c, void *remoteRenderer)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraAllowRemoteCameraControlNative(rec *c, int32_t allow)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraControlPTZNative(rec *c, int32_t pan, int32_t tilt, int32_t zoom)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraControlPTZStartNative(rec *c, int32_t cmd, uint64_t timeout)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraControlPTZStopNative(rec *c)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraGetBacklightCompensationNative(rec *c)
{
    return 0;
}

EXPORT void *DalmevelLocalCameraGetControlCapabilitiesNative(rec *c)
{
    return 0;
}

EXPORT int32_t DalmevelLocalCameraGetFramerateTradeOffProfileNative(rec *c)
{
    return 0;
}

EXPORT void *DalmevelLocalCameraGetIdNative(rec *c)
{
    return 0;
}

EXPORT void *DalmevelLocalCameraGetNameNative(rec *c)
{
    return 0;
}

EXPORT int32_t DalmevelLocalCameraGetPositionNative(rec *c)
{
    return 0;
}

EXPORT void *DalmevelLocalCameraGetPreviewLabelNative(rec *c)
{
    return 0;
}

EXPORT int32_t DalmevelLocalCameraGetResolutionTradeOffProfileNative(rec *c)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraGetVideoCapabilitiesNative(rec *c, void *capabilities)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraIsControlDigitalNative(rec *c)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraIsPausedNative(rec *c)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraIsSuspendedNative(rec *c)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraRemoveFromLocalRendererNative(rec *c, void *localRenderer)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraRemoveFromRemoteRendererNative(rec *c, void *remoteRenderer)
{
    return 0;
}

EXPORT void DalmevelLocalCameraResumeNative(rec *c)
{
}

EXPORT bool DalmevelLocalCameraSetAspectRatioConstraintNative(rec *c, uint32_t aspectRatioWidth, uint32_t aspectRatioHeight)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetBacklightCompensationNative(rec *c, int32_t backlightCompensation)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetBoundsConstraintNative(rec *c, uint32_t minWidth, uint32_t minHeight, uint32_t maxWidth, uint32_t maxHeight, uint64_t maxFrameInterval, uint64_t minFrameInterval, uint32_t aspectRatioWidth, uint32_t aspectRatioHeight, uint32_t temporalSpatialTradeOff)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetCapabilitiesConstraintNative(rec *c, void *capabilities, uint32_t temporalSpatialTradeOff)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetConstraintsNative(rec *c, uint32_t minWidth, uint32_t minHeight, uint32_t maxWidth, uint32_t maxHeight, uint32_t maxFrameInterval, uint32_t minFrameInterval, uint32_t aspectRatioWidth, uint32_t aspectRatioHeight, uint32_t temporalSpatialTradeOff, void *capabilities)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetControlCapabilitiesNative(rec *c, void *caps)
{
    return 0;
}

EXPORT void DalmevelLocalCameraSetControlDigitalNative(rec *c, int32_t digital)
{
}

EXPORT bool DalmevelLocalCameraSetFramerateTradeOffProfileNative(rec *c, int32_t profile)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetMaxConstraintNative(rec *c, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetNudgeTimesNative(rec *c, uint64_t panTime, uint64_t tiltTime, uint64_t zoomTime)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetPositionInLocalRendererNative(rec *c, void *localRenderer, int32_t x, int32_t y, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetPreviewLabelNative(rec *c, void *previewLabel)
{
    return 0;
}

EXPORT bool DalmevelLocalCameraSetResolutionTradeOffProfileNative(rec *c, int32_t profile)
{
    return 0;
}

EXPORT void DalmevelLocalCameraSetTargetBitRateNative(rec *c, uint32_t bitRate)
{
}

EXPORT bool DalmevelLocalCameraShowCameraControlNative(rec *c, int32_t show)
{
    return 0;
}

HANDLE(RemoteWindowShare)

EXPORT uint64_t DalmevelRemoteWindowShareAddToLocalRendererNative(rec *w, void *renderer)
{
    return 0;
}

EXPORT void *DalmevelRemoteWindowShareGetIdNative(rec *w)
{
    return 0;
}

EXPORT void *DalmevelRemoteWindowShareGetNameNative(rec *w)
{
    return 0;
}

EXPORT bool DalmevelRemoteWindowShareRemoveFromLocalRendererNative(rec *w, void *renderer)
{
    return 0;
}

EXPORT bool DalmevelRemoteWindowShareSetPositionInLocalRendererNative(rec *w, void *localRenderer, int32_t x, int32_t y, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    return 0;
}
