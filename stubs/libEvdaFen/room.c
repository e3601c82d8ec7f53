/*
 * Stand-in for libEvdaFen (see standin.h): Room: entering, media, devices, chat, invites, moderation and the room event listeners.
 */
#include "standin.h"

HANDLE(Room)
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

EXPORT bool DalmevelRoomAcceptIncomingNative(rec *r, OnIncomingEntered_fn onIncomingEntered, OnIncomingExited_fn onIncomingExited)
{
    return 0;
}

EXPORT bool DalmevelRoomAcquireMediaRouteNative(rec *r, OnMediaRouteAcquired_fn onMediaRouteAcquired, OnMediaRouteAcquireFailed_fn onMediaRouteAcquireFailed)
{
    return 0;
}

EXPORT void DalmevelRoomAddLocalCameraNative(rec *r, void *localCamera, int32_t removeOthers)
{
}

EXPORT void DalmevelRoomAddLocalMicrophoneNative(rec *r, void *localMicrophone, int32_t removeOthers, int32_t isAES)
{
}

EXPORT void DalmevelRoomAddLocalMonitorNative(rec *r, void *localMonitor, int32_t removeOthers)
{
}

EXPORT void DalmevelRoomAddLocalRendererNative(rec *r, void *localRenderer, int32_t removeOthers)
{
}

EXPORT void DalmevelRoomAddLocalSpeakerNative(rec *r, void *localSpeaker, int32_t removeOthers, int32_t isAES)
{
}

EXPORT void DalmevelRoomAddLocalWindowShareNative(rec *r, void *localWindowShare, int32_t removeOthers)
{
}

EXPORT void DalmevelRoomAddVirtualVideoSourceNative(rec *r, void *virtualVideoSource, int32_t removeOthers)
{
}

EXPORT void DalmevelRoomAddVirtualWindowShareNative(rec *r, void *virtualWindowShare, int32_t removeOthers)
{
}

EXPORT bool DalmevelRoomBootAllParticipantsNative(rec *r, void *reason)
{
    return 0;
}

EXPORT bool DalmevelRoomBootParticipantNative(rec *r, void *userId, void *reason)
{
    return 0;
}

EXPORT bool DalmevelRoomCancelInviteNative(rec *r, void *inviteeId)
{
    return 0;
}

EXPORT void DalmevelRoomDeleteNative(rec *r, OnDeleteResult_fn onDeleteResult)
{
}

EXPORT bool DalmevelRoomDisableMediaNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomEnableMediaNative(rec *r, OnMediaEnabled_fn onMediaEnabled, OnMediaFailed_fn onMediaFailed, OnMediaDisabled_fn onMediaDisabled)
{
    return 0;
}

EXPORT bool DalmevelRoomEnterNative(rec *r, void *password, OnEntered_fn onEntered, OnExited_fn onExited)
{
    return 0;
}

EXPORT bool DalmevelRoomGetHistoryByIdNative(rec *r, int64_t messageId, uint32_t numMessagesBefore, uint32_t numMessagesAfter, OnGetHistoryResults_fn onGetHistoryResults)
{
    return 0;
}

EXPORT bool DalmevelRoomGetHistoryByTimeNative(rec *r, uint64_t time, uint32_t numMessagesBefore, uint32_t numMessagesAfter, OnGetHistoryResults_fn onGetHistoryResults)
{
    return 0;
}

EXPORT bool DalmevelRoomGetHistoryNative(rec *r, uint32_t numMessages, OnGetHistoryResults_fn onGetHistoryResults)
{
    return 0;
}

EXPORT void *DalmevelRoomGetIdNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomGetRoomPropertiesNative(rec *r, OnGetRoomPropertiesResult_fn onGetRoomPropertiesResult)
{
    return 0;
}

EXPORT void DalmevelRoomGetSelectedLocalCamerasNative(rec *r, void *cameras)
{
}

EXPORT void DalmevelRoomGetSelectedLocalMicrophonesNative(rec *r, void *mics)
{
}

EXPORT void DalmevelRoomGetSelectedLocalMonitorsNative(rec *r, void *monitors)
{
}

EXPORT void DalmevelRoomGetSelectedLocalRenderersNative(rec *r, void *renderers)
{
}

EXPORT void DalmevelRoomGetSelectedLocalSpeakersNative(rec *r, void *speakers)
{
}

EXPORT void DalmevelRoomGetSelectedLocalWindowSharesNative(rec *r, void *windowShares)
{
}

EXPORT int32_t DalmevelRoomGetShowThrottleNative(rec *r)
{
    return 0;
}

EXPORT uint32_t DalmevelRoomGetShowThrottleTimerIntervalNative(rec *r)
{
    return 0;
}

EXPORT uint32_t DalmevelRoomGetShowThrottleWindowSizeChangeThresholdNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomGetStatsNative(rec *r, void *stats)
{
    return 0;
}

EXPORT int32_t DalmevelRoomGetTypeNative(rec *r)
{
    return 0;
}

EXPORT void *DalmevelRoomGetUserNative(rec *r)
{
    return 0;
}

EXPORT void DalmevelRoomHideStatisticsDialogNative(rec *r)
{
}

EXPORT bool DalmevelRoomInviteAllNative(rec *r, void *message, OnInviteResult_fn onInviteResult)
{
    return 0;
}

EXPORT bool DalmevelRoomInviteNNative(rec *r, void *userIds, void *message, OnInviteResult_fn onInviteResult)
{
    return 0;
}

EXPORT bool DalmevelRoomInviteNative(rec *r, void *userId, void *message, OnInviteResult_fn onInviteResult)
{
    return 0;
}

EXPORT bool DalmevelRoomLeaveNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomMessageSearchNative(rec *r, void *searchText, uint32_t index, uint32_t pageSize, OnMessageSearchResults_fn onMessageSearchResults)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterMessageEventListenerNative(rec *r, OnMessageReceived_fn onMessageReceived, OnMessageAcknowledged_fn onMessageAcknowledged, OnMessageRead_fn onMessageRead, OnMessageTypingIndication_fn onMessageTypingIndication)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterModerationResultEventListenerNative(rec *r, OnModerationResult_fn onModerationResult)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterParticipantEventListenerNative(rec *r, OnParticipantJoined_fn onParticipantJoined, OnParticipantLeft_fn onParticipantLeft, OnDynamicParticipantChanged_fn onDynamicParticipantChanged, OnLoudestParticipantChanged_fn onLoudestParticipantChanged)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterPipEventListenerNative(rec *r, OnPipLocationChanged_fn onPipLocationChanged)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterRecorderInCallEventListenerNative(rec *r, RecorderInCall_fn recorderInCall)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterResourceManagerEventListenerNative(rec *r, OnAvailableResourcesChanged_fn onAvailableResourcesChanged, OnMaxRemoteSourcesChanged_fn onMaxRemoteSourcesChanged)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterRoomPropertiesEventListenerNative(rec *r, OnRoomPropertiesChanged_fn onRoomPropertiesChanged)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterSubjectEventListenerNative(rec *r, OnSetSubject_fn onSetSubject)
{
    return 0;
}

EXPORT bool DalmevelRoomRegisterUnprocessedAudioEventListenerNative(rec *r, OnUnprocessedAudioSupportChanged_fn onUnprocessedAudioSupportChanged, OnUnprocessedAudioStarted_fn onUnprocessedAudioStarted)
{
    return 0;
}

EXPORT bool DalmevelRoomRejectIncomingNative(rec *r)
{
    return 0;
}

EXPORT void DalmevelRoomRemoveLocalCameraNative(rec *r, void *localCamera)
{
}

EXPORT void DalmevelRoomRemoveLocalMicrophoneNative(rec *r, void *localMicrophone)
{
}

EXPORT void DalmevelRoomRemoveLocalMonitorNative(rec *r, void *localMonitor)
{
}

EXPORT void DalmevelRoomRemoveLocalRendererNative(rec *r, void *localRenderer)
{
}

EXPORT void DalmevelRoomRemoveLocalSpeakerNative(rec *r, void *localSpeaker)
{
}

EXPORT void DalmevelRoomRemoveLocalWindowShareNative(rec *r, void *localWindowShare)
{
}

EXPORT bool DalmevelRoomRemoveRoleChangeAuthorizationNative(rec *r, int32_t role, OnRemoveRoleChangeAuthorizationResult_fn onRemoveRoleChangeAuthorizationResult, void *userContext)
{
    return 0;
}

EXPORT void DalmevelRoomRemoveVirtualVideoSourceNative(rec *r, void *virtualVideoSource)
{
}

EXPORT void DalmevelRoomRemoveVirtualWindowShareNative(rec *r, void *virtualWindowShare)
{
}

EXPORT bool DalmevelRoomReportLocalParticipantOnJoinedNative(rec *r, int32_t reportLocalParticipant)
{
    return 0;
}

EXPORT bool DalmevelRoomRequestAudioSilenceForAllNative(rec *r, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomRequestAudioSilenceForParticipantNative(rec *r, void *userId, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomRequestRoleChangeNative(rec *r, int32_t newRole, void *auth, OnRequestRoleChangeResult_fn onRequestRoleChangeResult, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomRequestVideoSilenceForAllNative(rec *r, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomRequestVideoSilenceForParticipantNative(rec *r, void *userId, void *userContext)
{
    return 0;
}

EXPORT void DalmevelRoomResizeStatisticsDialogNative(rec *r, int32_t width, int32_t height)
{
}

EXPORT bool DalmevelRoomRevokeAudioForAllNative(rec *r, int32_t revoke, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomRevokeAudioForParticipantNative(rec *r, void *userId, int32_t revoke, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomRevokeVideoForAllNative(rec *r, int32_t revoke, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomRevokeVideoForParticipantNative(rec *r, void *userId, int32_t revoke, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomSendMessageAcknowledgedNative(rec *r, int64_t messageId)
{
    return 0;
}

EXPORT bool DalmevelRoomSendMessageNative(rec *r, void *message)
{
    return 0;
}

EXPORT bool DalmevelRoomSendMessageTypingIndicationNative(rec *r, int32_t typingIndication)
{
    return 0;
}

EXPORT bool DalmevelRoomSetDynamicGenerationPositionNative(rec *r, uint32_t generation, int32_t x, int32_t y, uint32_t width, uint32_t height, uint64_t frameInterval)
{
    return 0;
}

EXPORT bool DalmevelRoomSetDynamicLocalRendererNative(rec *r, void *renderer)
{
    return 0;
}

EXPORT void DalmevelRoomSetFavoriteNative(rec *r, int32_t isFavorite, OnSetFavoriteResult_fn onSetFavoriteResult)
{
}

EXPORT bool DalmevelRoomSetMaxAudioSourcesNative(rec *r, uint32_t count)
{
    return 0;
}

EXPORT void DalmevelRoomSetMaxReceiveBitRateNative(rec *r, uint32_t bitRate)
{
}

EXPORT void DalmevelRoomSetMaxSendBitRateNative(rec *r, uint32_t bitRate)
{
}

EXPORT bool DalmevelRoomSetMaxVideoSourcesNative(rec *r, uint32_t count)
{
    return 0;
}

EXPORT bool DalmevelRoomSetRoleChangeAuthorizationNative(rec *r, int32_t role, void *auth, OnSetRoleChangeAuthorizationResult_fn onSetRoleChangeAuthorizationResult, void *userContext)
{
    return 0;
}

EXPORT bool DalmevelRoomSetRoomPropertiesNative(rec *r, void *roomProperties, OnSetRoomPropertiesResult_fn onSetRoomPropertiesResult)
{
    return 0;
}

EXPORT void DalmevelRoomSetShowThrottleNative(rec *r, int32_t t)
{
}

EXPORT void DalmevelRoomSetShowThrottleTimerIntervalNative(rec *r, uint32_t seconds)
{
}

EXPORT void DalmevelRoomSetShowThrottleWindowSizeChangeThresholdNative(rec *r, uint32_t percentage)
{
}

EXPORT bool DalmevelRoomSetSubjectNative(rec *r, void *subject)
{
    return 0;
}

EXPORT void DalmevelRoomShowStatisticsDialogNative(rec *r)
{
}

EXPORT bool DalmevelRoomUnRegisterModerationResultEventListenerNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomUnregisterMessageEventListenerNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomUnregisterParticipantEventListenerNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomUnregisterPipEventListenerNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomUnregisterRecorderInCallEventListenerNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomUnregisterResourceManagerEventListenerNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomUnregisterRoomPropertiesEventListenerNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomUnregisterSubjectEventListenerNative(rec *r)
{
    return 0;
}

EXPORT bool DalmevelRoomUnregisterUnprocessedAudioEventListenerNative(rec *r)
{
    return 0;
}
