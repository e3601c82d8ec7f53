/*
 * Stand-in for libEvdaFen (see standin.h): the value records. Each getter gives back what its
 * setter last stored; a fresh record holds zeros and empty strings.
 */
#include "standin.h"

KIND(CalendarConnProps)

KIND(Contact)

KIND(EndpointStats)

KIND(FormField)

KIND(FormFieldOption)

KIND(GenerationDiff)
NUM(GenerationDiff, newIndex, int32_t)
NUM(GenerationDiff, oldIndex, int32_t)
PTR(GenerationDiff, participant)

KIND(LatencyTestDataStats)

KIND(LatencyTestStats)
LIST(LatencyTestStats, latencyTestDataStats, vec_set_ptrs)

KIND(LocalMicrophoneStats)

NUM(LocalRendererStats, format, int32_t)
NUM(LocalRendererStats, frameIntervalMeasured, uint64_t)
NUM(LocalRendererStats, frameIntervalSet, uint64_t)
NUM(LocalRendererStats, height, uint64_t)
STR(LocalRendererStats, id)
STR(LocalRendererStats, name)
NUM(LocalRendererStats, totalFrames, uint32_t)
NUM(LocalRendererStats, totalPixels, uint32_t)
NUM(LocalRendererStats, width, uint64_t)

KIND(LocalRendererStreamStats)

KIND(LocalSpeakerStats)

KIND(LocalSpeakerStreamStats)

KIND(LogStats)

KIND(MeetingAttendee)

KIND(MeetingInfo)

STR(Property, name)
STR(Property, value)

KIND(RateShaperStats)
NUM(RateShaperStats, delayNormal, uint32_t)
NUM(RateShaperStats, delayRetransmit, uint32_t)
NUM(RateShaperStats, dropNormal, uint32_t)
NUM(RateShaperStats, packetsNormal, uint32_t)
NUM(RateShaperStats, packetsRetransmit, uint32_t)

KIND(RemoteVideoSourceStats)

KIND(RoleAuthorization)
BOOL(RoleAuthorization, hasPassCode)
STR(RoleAuthorization, passCode)

KIND(RoomInfo)

KIND(RoomParticipantProfile)
NUM(RoomParticipantProfile, camera, int32_t)
NUM(RoomParticipantProfile, chat, int32_t)
NUM(RoomParticipantProfile, microphone, int32_t)
STR(RoomParticipantProfile, userId)
NUM(RoomParticipantProfile, windowShare, int32_t)

KIND(RoomProperties)
LIST(RoomProperties, administrators, vec_set_strs)
STR(RoomProperties, calendarInviteBody)
STR(RoomProperties, calendarInviteHTMLBody)
STR(RoomProperties, calendarInviteSubject)
NUM(RoomProperties, creationTime, uint64_t)
SUB(RoomProperties, defaultProfile)
STR(RoomProperties, description)
STR(RoomProperties, designatedPresenter)
BOOL(RoomProperties, hasCalendarInviteText)
BOOL(RoomProperties, hasPassword)
BOOL(RoomProperties, isBroadcastingEnabled)
BOOL(RoomProperties, isLoggingEnabled)
BOOL(RoomProperties, isLoggingPaused)
BOOL(RoomProperties, isLoggingSupported)
BOOL(RoomProperties, isMembersOnly)
BOOL(RoomProperties, isModerated)
BOOL(RoomProperties, isPasswordProtected)
BOOL(RoomProperties, isPeertoPeerCallWithLegacy)
BOOL(RoomProperties, isPublic)
BOOL(RoomProperties, isRoleChangeAllowed)
BOOL(RoomProperties, isSecure)
BOOL(RoomProperties, isWaitingRoomEnabled)
STR(RoomProperties, language)
STR(RoomProperties, loggingLocation)
NUM(RoomProperties, maxParticipants, uint32_t)
LIST(RoomProperties, members, vec_set_strs)
STR(RoomProperties, moderatorUrl)
LIST(RoomProperties, moderators, vec_set_strs)
STR(RoomProperties, name)
LIST(RoomProperties, outcasts, vec_set_strs)
LIST(RoomProperties, owners, vec_set_strs)
LIST(RoomProperties, participantProfiles, vec_set_recs)
STR(RoomProperties, password)
SUB(RoomProperties, schedule)
STR(RoomProperties, webLink)

KIND(TenantCapabilities)
LIST(TenantCapabilities, LoginAttemptInfo, vec_set_ptrs)
STR(TenantCapabilities, WSGMicroserviceAddress)
STR(TenantCapabilities, changePasswordUrl)
LIST(TenantCapabilities, endpointBehavior, vec_set_ptrs)
BOOL(TenantCapabilities, isClientSideRoomModerationEnabled)
BOOL(TenantCapabilities, isCreatePublicRoomEnabled)
BOOL(TenantCapabilities, isGuestEnabled)
BOOL(TenantCapabilities, isLoginBannerEnabled)
BOOL(TenantCapabilities, isOpusAudioEnabled)
BOOL(TenantCapabilities, isPersonalRoomEnabled)
BOOL(TenantCapabilities, isPrivateChatEnabled)
BOOL(TenantCapabilities, isPublicChatEnabled)
BOOL(TenantCapabilities, isRoomModerationEnabled)
BOOL(TenantCapabilities, isScheduledRoomEnabled)
BOOL(TenantCapabilities, isSdk220Enabled)
BOOL(TenantCapabilities, isTestCallEnabled)
BOOL(TenantCapabilities, isTytoCareEnabled)
BOOL(TenantCapabilities, isWSGMicroserviceEnabled)
BOOL(TenantCapabilities, isWelcomeBannerEnabled)
STR(TenantCapabilities, loginBannerData)
NUM(TenantCapabilities, maximumRoomPinLength, int32_t)
NUM(TenantCapabilities, minimumRoomPinLength, int32_t)
STR(TenantCapabilities, welcomeBannerData)

KIND(UserAuthenticationInfo)
NUM(UserAuthenticationInfo, authType, int32_t)
SUB(UserAuthenticationInfo, property)

KIND(UserLoginInfo)
STR(UserLoginInfo, result)
STR(UserLoginInfo, sourceIp)
STR(UserLoginInfo, timestamp)

KIND(VideoPlane)
PTR(VideoPlane, buffer)
NUM(VideoPlane, height, uint64_t)
NUM(VideoPlane, offset, uint64_t)
NUM(VideoPlane, pitch, uint64_t)
NUM(VideoPlane, size, uint64_t)
NUM(VideoPlane, width, uint64_t)
