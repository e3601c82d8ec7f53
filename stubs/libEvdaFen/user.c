/*
 * Stand-in for libEvdaFen (see standin.h): User and the in-process service: users, logins, roster, rooms as far as User reaches them, licence.
 */
#include "standin.h"

HANDLE(User)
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

EXPORT bool DalmevelUserAddRosterContactNative(rec *u, void *userId)
{
    return 0;
}

EXPORT bool DalmevelUserAdvancedSearchRoomsNative(rec *u, void *fieldSet, void *fieldRelations, void *fieldValues, void *searchToken, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return 0;
}

EXPORT bool DalmevelUserAdvancedSearchUsersNative(rec *u, void *fieldSet, void *fieldValues, void *searchToken, uint32_t index, uint32_t pageSize, OnUserSearchResults_fn onUserSearchResults)
{
    return 0;
}

EXPORT bool DalmevelUserAllowSubscriberNative(rec *u, void *userId)
{
    return 0;
}

EXPORT bool DalmevelUserBlockSubscriberNative(rec *u, void *userId)
{
    return 0;
}

EXPORT void *DalmevelUserConstructNative(void *endpoint)
{
    return 0;
}

EXPORT bool DalmevelUserCreateCallNative(rec *u, void *userId, void *createToken, OnCallCreated_fn onCallCreated)
{
    return 0;
}

EXPORT bool DalmevelUserCreateRoomFromIdNative(rec *u, void *id, void *createToken, OnRoomCreated_fn onRoomCreated)
{
    return 0;
}

EXPORT bool DalmevelUserCreateRoomFromKeyNative(rec *u, void *roomKey, void *createToken, OnRoomCreated_fn onRoomCreated)
{
    return 0;
}

EXPORT bool DalmevelUserCreateRoomWithIdNative(rec *u, void *id, void *createToken, OnRoomCreated_fn onRoomCreated)
{
    return 0;
}

EXPORT bool DalmevelUserCreateScheduledRoomNative(rec *u, void *schedule, void *createToken, OnRoomCreated_fn onRoomCreated)
{
    return 0;
}

EXPORT bool DalmevelUserCreateTestCallRoomNative(rec *u, void *createToken, OnRoomCreated_fn onRoomCreated)
{
    return 0;
}

EXPORT bool DalmevelUserCreateTopicRoomNative(rec *u, void *name, void *description, void *createToken, OnRoomCreated_fn onRoomCreated)
{
    return 0;
}

EXPORT bool DalmevelUserGetAuthTypesNative(rec *u, void *host, uint32_t port, void *serviceType, OnAuthTypes_fn onAuthTypes, OnAuthTypesWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return 0;
}

EXPORT bool DalmevelUserGetContactNative(rec *u, void *userId, OnGetContactResult_fn onGetContactResult)
{
    return 0;
}

EXPORT bool DalmevelUserGetConversationRoomNative(rec *u, void *userIds, void *createToken, OnRoomCreated_fn onRoomCreated)
{
    return 0;
}

EXPORT bool DalmevelUserGetCurrentRosterNative(rec *u, void *roster)
{
    return 0;
}

EXPORT void *DalmevelUserGetEndpointNative(rec *u)
{
    return 0;
}

EXPORT bool DalmevelUserGetFavoriteRoomsNative(rec *u, uint32_t index, uint32_t pageSize, OnFavoriteRoomResults_fn onFavoriteRoomResults)
{
    return 0;
}

EXPORT void *DalmevelUserGetIdNative(rec *u)
{
    return 0;
}

EXPORT bool DalmevelUserGetPasswordResetUrlNative(rec *u, OnPasswordResetUrl_fn onPasswordResetUrl)
{
    return 0;
}

EXPORT bool DalmevelUserGetRecentRoomsNative(rec *u, uint32_t index, uint32_t pageSize, OnRecentRoomResults_fn onRecentRoomResults)
{
    return 0;
}

EXPORT bool DalmevelUserGetStatsNative(rec *r, void *stats)
{
    return 0;
}

EXPORT void *DalmevelUserGetWebProxyAddressNative(rec *u)
{
    return 0;
}

EXPORT bool DalmevelUserInvalidateTokenOnLogoutNative(rec *user, int32_t invalidate)
{
    return 0;
}

EXPORT bool DalmevelUserLoginAsGuestNative(rec *u, void *displayName, void *roomKey, void *host, uint32_t port, void *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return 0;
}

EXPORT bool DalmevelUserLoginNative(rec *u, void *username, void *password, void *host, uint32_t port, void *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return 0;
}

EXPORT bool DalmevelUserLoginWithAccessTokenNative(rec *u, void *accessToken, void *host, uint32_t port, void *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return 0;
}

EXPORT bool DalmevelUserLoginWithCACNative(rec *u, void *certificate, void *host, uint32_t port, void *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return 0;
}

EXPORT bool DalmevelUserLoginWithRefreshTokenNative(rec *u, void *refreshToken, void *host, uint32_t port, void *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return 0;
}

EXPORT bool DalmevelUserLoginWithSAMLNative(rec *u, void *key, void *host, uint32_t port, void *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return 0;
}

EXPORT bool DalmevelUserLoginWithTenantTokenNative(rec *u, void *provisionToken, void *host, uint32_t port, void *serviceType, OnLoginComplete_fn onLoginComplete, OnLoggedOut_fn onLoggedOut, OnConnectionStatusChanged_fn onConnectionStatusChanged, OnTokenReceived_fn onTokenReceived, OnWebProxyCredentialsRequest_fn onWebProxyCredentialsRequest)
{
    return 0;
}

EXPORT bool DalmevelUserLogoutNative(rec *user)
{
    return 0;
}

EXPORT bool DalmevelUserPauseUpdateNotificationNative(rec *u, int32_t pauseUpdateNotification)
{
    return 0;
}

EXPORT bool DalmevelUserRegisterCallEventListenerNative(rec *u, OnCallCreatedByInvite_fn onCallCreatedByInvite)
{
    return 0;
}

EXPORT bool DalmevelUserRegisterContactEventListenerNative(rec *u, OnUpdateSelf_fn onUpdateSelf, OnUpdateRosterContact_fn onUpdateRosterContact, OnRemoveRosterContact_fn onRemoveRosterContact)
{
    return 0;
}

EXPORT bool DalmevelUserRegisterLicenseEventListenerNative(rec *u, OnLicenseReceived_fn onLicenseReceived, OnGetLicenseKey_fn onGetLicenseKey)
{
    return 0;
}

EXPORT bool DalmevelUserRegisterRoomEventListenerNative(rec *u, OnRoomCreatedByInvite_fn onRoomCreatedByInvite, OnRoomInviteCancelled_fn onRoomInviteCancelled)
{
    return 0;
}

EXPORT bool DalmevelUserRemoveRosterContactNative(rec *u, void *userId)
{
    return 0;
}

EXPORT bool DalmevelUserSearchConversationRoomsNative(rec *u, void *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return 0;
}

EXPORT bool DalmevelUserSearchRoomsNative(rec *u, void *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return 0;
}

EXPORT bool DalmevelUserSearchRoomsWithNameNative(rec *u, void *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return 0;
}

EXPORT bool DalmevelUserSearchRoomsWithOwnerNative(rec *u, void *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return 0;
}

EXPORT bool DalmevelUserSearchRoomsWithSubjectNative(rec *u, void *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return 0;
}

EXPORT bool DalmevelUserSearchTopicRoomsNative(rec *u, void *searchText, uint32_t index, uint32_t pageSize, OnRoomSearchResults_fn onRoomSearchResults)
{
    return 0;
}

EXPORT bool DalmevelUserSearchUsersNative(rec *u, void *searchText, uint32_t index, uint32_t pageSize, OnUserSearchResults_fn onUserSearchResults)
{
    return 0;
}

EXPORT void DalmevelUserSetCANative(rec *u, void *ca, void *caFilePath, void *caDir)
{
}

EXPORT bool DalmevelUserSetDisplayNameNative(rec *u, void *displayName)
{
    return 0;
}

EXPORT void DalmevelUserSetTCPTransportNative(rec *u, int32_t enable)
{
}

EXPORT void DalmevelUserSetUDPTransportNative(rec *u, int32_t enable)
{
}

EXPORT void DalmevelUserSetWebProxyAddressCredentialsNative(rec *u, void *proxyAddress, void *username, void *password)
{
}

EXPORT void DalmevelUserSetWebProxyTransportAddressNative(rec *u, void *name, uint32_t port)
{
}

EXPORT void DalmevelUserSetWebProxyTransportNative(rec *u, int32_t enable)
{
}

EXPORT bool DalmevelUserUnregisterCallEventListenerNative(rec *u)
{
    return 0;
}

EXPORT bool DalmevelUserUnregisterContactEventListenerNative(rec *u)
{
    return 0;
}

EXPORT bool DalmevelUserUnregisterLicenseEventListenerNative(rec *u)
{
    return 0;
}

EXPORT bool DalmevelUserUnregisterRoomEventListenerNative(rec *u)
{
    return 0;
}

EXPORT bool DalmevelUserUpdatePresenceNative(rec *u, int32_t state, void *status)
{
    return 0;
}
