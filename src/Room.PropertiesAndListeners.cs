/*
 * Copies room settings and participant profiles between public managed fields and native objects
 * reached through pointers, and declares the callback interfaces and native callback signatures
 * used for room events and asynchronous results. In RoomProperties, GetObjectPtr writes every
 * managed field into the native object and returns its pointer. It turns strings into temporary
 * UTF-8 buffers and lists into temporary pointer arrays, calls one native setter per field, and
 * then frees what it allocated. The constructor goes the other way: it reads each field through a
 * native getter, copies arrays into managed lists, and then releases the native arrays.
 * RoomParticipantProfile repeats this two-way pattern for its five fields, and changes to managed
 * fields reach native memory only when GetObjectPtr runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Security;
namespace EvdaFen
{
    public partial class Room : IDisposable
    {
        public partial class RoomProperties
        {
            /// <summary>
            /// Writes the managed state into the native object at objPtr and returns that same
            /// pointer, so callers such as native setters always receive up-to-date values. It
            /// works in three phases: allocate and marshal, call the setters, then free. Each
            /// temporary buffer is released only after every setter has run, so this relies on the
            /// native setters not keeping the passed pointers. All six list fields, defaultProfile
            /// and schedule must be non-null, because Count and GetObjectPtr are called on them
            /// directly.
            /// </summary>
            public IntPtr GetObjectPtr()
            {
                // Reserves one pointer-sized slot per administrator. For example, with three
                // administrators on a 64-bit process the block is 3 * 8 = 24 bytes, and the string
                // pointers go at offsets 0, 8 and 16.
                IntPtr managedAdministrators = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(System.IntPtr)) * administrators.Count);
                // Counts the slots actually filled by the loop below. The count is passed to the
                // native setter and also bounds the loop that later frees the element strings.
                int managedAdministratorsSize = 0;
                // A null string is replaced with an empty string before marshalling, so the
                // marshaller always gets a non-null value and the native side sees an empty string
                // rather than the null case.
                IntPtr managedCalendarInviteBody = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(calendarInviteBody != null? calendarInviteBody : String.Empty);
                IntPtr managedCalendarInviteHTMLBody = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(calendarInviteHTMLBody != null? calendarInviteHTMLBody : String.Empty);
                IntPtr managedCalendarInviteSubject = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(calendarInviteSubject != null? calendarInviteSubject : String.Empty);
                IntPtr managedDescription = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(description != null? description : String.Empty);
                IntPtr managedDesignatedPresenter = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(designatedPresenter != null? designatedPresenter : String.Empty);
                // creationTime is a plain 64-bit value, so it needs no buffer and nothing has to
                // be freed for it.
                UInt64 managedCreationTime = creationTime;
                IntPtr managedLanguage = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(language != null? language : String.Empty);
                IntPtr managedLoggingLocation = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(loggingLocation != null? loggingLocation : String.Empty);
                // The members, moderators, outcasts, owners and participant-profile arrays below
                // are sized the same way as administrators: Count slots of IntPtr size each. With
                // an empty list the loop writes nothing and the native setter receives a size of
                // 0.
                IntPtr managedMembers = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(System.IntPtr)) * members.Count);
                int managedMembersSize = 0;
                IntPtr managedModeratorUrl = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(moderatorUrl != null? moderatorUrl : String.Empty);
                IntPtr managedModerators = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(System.IntPtr)) * moderators.Count);
                int managedModeratorsSize = 0;
                IntPtr managedName = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(name != null? name : String.Empty);
                IntPtr managedOutcasts = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(System.IntPtr)) * outcasts.Count);
                int managedOutcastsSize = 0;
                IntPtr managedOwners = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(System.IntPtr)) * owners.Count);
                int managedOwnersSize = 0;
                IntPtr managedParticipantProfiles = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(System.IntPtr)) * participantProfiles.Count);
                int managedParticipantProfilesSize = 0;
                IntPtr managedPassword = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(password != null? password : String.Empty);
                IntPtr managedWebLink = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(webLink != null? webLink : String.Empty);
                
                // Fills each slot with a newly marshalled UTF-8 copy of one name, with null
                // entries turned into empty strings. The slot address is the base plus index times
                // pointer size, so the second entry on a 64-bit process lands 8 bytes in.
                foreach(string elemadministratorsAdministrators in administrators) {
                    Marshal.WriteIntPtr(managedAdministrators + managedAdministratorsSize * Marshal.SizeOf(typeof(System.IntPtr)), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(elemadministratorsAdministrators != null? elemadministratorsAdministrators : String.Empty));
                    managedAdministratorsSize++;
                }
                foreach(string elemmembersMembers in members) {
                    Marshal.WriteIntPtr(managedMembers + managedMembersSize * Marshal.SizeOf(typeof(System.IntPtr)), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(elemmembersMembers != null? elemmembersMembers : String.Empty));
                    managedMembersSize++;
                }
                foreach(string elemmoderatorsModerators in moderators) {
                    Marshal.WriteIntPtr(managedModerators + managedModeratorsSize * Marshal.SizeOf(typeof(System.IntPtr)), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(elemmoderatorsModerators != null? elemmoderatorsModerators : String.Empty));
                    managedModeratorsSize++;
                }
                foreach(string elemoutcastsOutcasts in outcasts) {
                    Marshal.WriteIntPtr(managedOutcasts + managedOutcastsSize * Marshal.SizeOf(typeof(System.IntPtr)), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(elemoutcastsOutcasts != null? elemoutcastsOutcasts : String.Empty));
                    managedOutcastsSize++;
                }
                foreach(string elemownersOwners in owners) {
                    Marshal.WriteIntPtr(managedOwners + managedOwnersSize * Marshal.SizeOf(typeof(System.IntPtr)), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(elemownersOwners != null? elemownersOwners : String.Empty));
                    managedOwnersSize++;
                }
                // Profile slots hold the profile's own native object pointer, which GetObjectPtr
                // returns after first pushing that profile's managed fields into it. No new memory
                // is allocated per element here.
                foreach(Room.RoomProperties.RoomParticipantProfile elemparticipantProfilesParticipantProfiles in participantProfiles) {
                    Marshal.WriteIntPtr(managedParticipantProfiles + managedParticipantProfilesSize * Marshal.SizeOf(typeof(System.IntPtr)), elemparticipantProfilesParticipantProfiles.GetObjectPtr());
                    managedParticipantProfilesSize++;
                }
                // Each list setter receives the array base and the filled count, so the native
                // side reads exactly that many pointers.
                DalmevelRoomPropertiesSetadministratorsNative(objPtr, managedAdministrators, managedAdministratorsSize);
                DalmevelRoomPropertiesSetcalendarInviteBodyNative(objPtr, managedCalendarInviteBody);
                DalmevelRoomPropertiesSetcalendarInviteHTMLBodyNative(objPtr, managedCalendarInviteHTMLBody);
                DalmevelRoomPropertiesSetcalendarInviteSubjectNative(objPtr, managedCalendarInviteSubject);
                // Boolean, numeric and enum-like fields are passed by value. Only strings and
                // lists use the temporary buffers freed at the end.
                DalmevelRoomPropertiesSetcreationTimeNative(objPtr, managedCreationTime);
                // Calling the nested object's GetObjectPtr syncs its managed fields into its
                // native object before the pointer is handed to this setter. Schedule is handled
                // the same way below.
                DalmevelRoomPropertiesSetdefaultProfileNative(objPtr, defaultProfile.GetObjectPtr());
                DalmevelRoomPropertiesSetdescriptionNative(objPtr, managedDescription);
                DalmevelRoomPropertiesSetdesignatedPresenterNative(objPtr, managedDesignatedPresenter);
                DalmevelRoomPropertiesSethasCalendarInviteTextNative(objPtr, hasCalendarInviteText);
                DalmevelRoomPropertiesSethasPasswordNative(objPtr, hasPassword);
                DalmevelRoomPropertiesSetisBroadcastingEnabledNative(objPtr, isBroadcastingEnabled);
                DalmevelRoomPropertiesSetisLoggingEnabledNative(objPtr, isLoggingEnabled);
                DalmevelRoomPropertiesSetisLoggingPausedNative(objPtr, isLoggingPaused);
                DalmevelRoomPropertiesSetisLoggingSupportedNative(objPtr, isLoggingSupported);
                DalmevelRoomPropertiesSetisMembersOnlyNative(objPtr, isMembersOnly);
                DalmevelRoomPropertiesSetisModeratedNative(objPtr, isModerated);
                DalmevelRoomPropertiesSetisPasswordProtectedNative(objPtr, isPasswordProtected);
                DalmevelRoomPropertiesSetisPeertoPeerCallWithLegacyNative(objPtr, isPeertoPeerCallWithLegacy);
                DalmevelRoomPropertiesSetisPublicNative(objPtr, isPublic);
                DalmevelRoomPropertiesSetisRoleChangeAllowedNative(objPtr, isRoleChangeAllowed);
                DalmevelRoomPropertiesSetisSecureNative(objPtr, isSecure);
                DalmevelRoomPropertiesSetisWaitingRoomEnabledNative(objPtr, isWaitingRoomEnabled);
                DalmevelRoomPropertiesSetlanguageNative(objPtr, managedLanguage);
                DalmevelRoomPropertiesSetloggingLocationNative(objPtr, managedLoggingLocation);
                DalmevelRoomPropertiesSetmaxParticipantsNative(objPtr, maxParticipants);
                DalmevelRoomPropertiesSetmembersNative(objPtr, managedMembers, managedMembersSize);
                DalmevelRoomPropertiesSetmoderatorUrlNative(objPtr, managedModeratorUrl);
                DalmevelRoomPropertiesSetmoderatorsNative(objPtr, managedModerators, managedModeratorsSize);
                DalmevelRoomPropertiesSetnameNative(objPtr, managedName);
                DalmevelRoomPropertiesSetoutcastsNative(objPtr, managedOutcasts, managedOutcastsSize);
                DalmevelRoomPropertiesSetownersNative(objPtr, managedOwners, managedOwnersSize);
                DalmevelRoomPropertiesSetparticipantProfilesNative(objPtr, managedParticipantProfiles, managedParticipantProfilesSize);
                DalmevelRoomPropertiesSetpasswordNative(objPtr, managedPassword);
                DalmevelRoomPropertiesSetscheduleNative(objPtr, schedule.GetObjectPtr());
                DalmevelRoomPropertiesSetwebLinkNative(objPtr, managedWebLink);
                // Frees the per-element strings first, because their addresses are read back out
                // of the pointer arrays, which are still allocated at this point. Freeing an array
                // before its elements would lose those addresses.
                for(int i = 0; i < managedAdministratorsSize ; i++) 
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(System.Runtime.InteropServices.Marshal.ReadIntPtr(managedAdministrators + i * Marshal.SizeOf(typeof(System.IntPtr))));
                for(int i = 0; i < managedMembersSize ; i++) 
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(System.Runtime.InteropServices.Marshal.ReadIntPtr(managedMembers + i * Marshal.SizeOf(typeof(System.IntPtr))));
                for(int i = 0; i < managedModeratorsSize ; i++) 
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(System.Runtime.InteropServices.Marshal.ReadIntPtr(managedModerators + i * Marshal.SizeOf(typeof(System.IntPtr))));
                for(int i = 0; i < managedOutcastsSize ; i++) 
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(System.Runtime.InteropServices.Marshal.ReadIntPtr(managedOutcasts + i * Marshal.SizeOf(typeof(System.IntPtr))));
                for(int i = 0; i < managedOwnersSize ; i++) 
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(System.Runtime.InteropServices.Marshal.ReadIntPtr(managedOwners + i * Marshal.SizeOf(typeof(System.IntPtr))));
                // The single-string buffers are freed after the setters have finished with them,
                // since freeing earlier would hand native code pointers to released memory.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedWebLink);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedPassword);
                // Only the pointer array is freed for participant profiles. Its elements are the
                // profiles' own native objects, not temporary buffers, so no per-element loop
                // precedes this line.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedParticipantProfiles);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedOwners);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedOutcasts);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedName);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedModerators);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedModeratorUrl);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedMembers);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedLoggingLocation);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedLanguage);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedDesignatedPresenter);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedDescription);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedCalendarInviteSubject);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedCalendarInviteHTMLBody);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedCalendarInviteBody);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(managedAdministrators);
                    // Returns the same pointer the instance was built with; this method allocates
                    // no new native object.
                    return objPtr;
            }
            /// <summary>
            /// Wraps an existing native room-properties object and copies all of its fields into
            /// managed fields once. Later native changes are not seen by this instance unless a new
            /// one is constructed. objPtr is stored first because every getter below reads through
            /// it.
            /// </summary>
            public RoomProperties(IntPtr obj) {
                objPtr = obj;
                // Each list is read in two steps. The first getter returns a native list handle.
                // The Array call then returns the address of a pointer array and writes its
                // element count into the ref size variable.
                List<string> gotAdministrators = new List<string>();
                int gotAdministratorsSize = 0;
                // The size starts at 0 and is filled by the native call. If it stays 0, the loop
                // below reads nothing and the list ends up empty.
                IntPtr gotAdministratorsAddr = DalmevelRoomPropertiesGetadministratorsArrayNative(DalmevelRoomPropertiesGetadministratorsNative(objPtr), ref gotAdministratorsSize);
                for (int i = 0; i < gotAdministratorsSize ; i++) {
                    // Reads the i-th pointer at base plus i times the pointer size. Marshal.SizeOf
                    // on an IntPtr value gives that size, which is 8 on a 64-bit process, so index
                    // 2 is read at offset 16. Each UTF-8 string is then copied into a managed
                    // string.
                    gotAdministrators.Add((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(System.Runtime.InteropServices.Marshal.ReadIntPtr(gotAdministratorsAddr + i * Marshal.SizeOf(gotAdministratorsAddr))));
                }
                // The default profile wrapper reads its own fields right away in its constructor.
                // The same happens for the schedule object built below.
                RoomParticipantProfile getdefaultProfile = new RoomParticipantProfile(DalmevelRoomPropertiesGetdefaultProfileNative(objPtr));
                List<string> gotMembers = new List<string>();
                int gotMembersSize = 0;
                IntPtr gotMembersAddr = DalmevelRoomPropertiesGetmembersArrayNative(DalmevelRoomPropertiesGetmembersNative(objPtr), ref gotMembersSize);
                for (int i = 0; i < gotMembersSize ; i++) {
                    gotMembers.Add((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(System.Runtime.InteropServices.Marshal.ReadIntPtr(gotMembersAddr + i * Marshal.SizeOf(gotMembersAddr))));
                }
                List<string> gotModerators = new List<string>();
                int gotModeratorsSize = 0;
                IntPtr gotModeratorsAddr = DalmevelRoomPropertiesGetmoderatorsArrayNative(DalmevelRoomPropertiesGetmoderatorsNative(objPtr), ref gotModeratorsSize);
                for (int i = 0; i < gotModeratorsSize ; i++) {
                    gotModerators.Add((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(System.Runtime.InteropServices.Marshal.ReadIntPtr(gotModeratorsAddr + i * Marshal.SizeOf(gotModeratorsAddr))));
                }
                List<string> gotOutcasts = new List<string>();
                int gotOutcastsSize = 0;
                IntPtr gotOutcastsAddr = DalmevelRoomPropertiesGetoutcastsArrayNative(DalmevelRoomPropertiesGetoutcastsNative(objPtr), ref gotOutcastsSize);
                for (int i = 0; i < gotOutcastsSize ; i++) {
                    gotOutcasts.Add((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(System.Runtime.InteropServices.Marshal.ReadIntPtr(gotOutcastsAddr + i * Marshal.SizeOf(gotOutcastsAddr))));
                }
                List<string> gotOwners = new List<string>();
                int gotOwnersSize = 0;
                IntPtr gotOwnersAddr = DalmevelRoomPropertiesGetownersArrayNative(DalmevelRoomPropertiesGetownersNative(objPtr), ref gotOwnersSize);
                for (int i = 0; i < gotOwnersSize ; i++) {
                    gotOwners.Add((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(System.Runtime.InteropServices.Marshal.ReadIntPtr(gotOwnersAddr + i * Marshal.SizeOf(gotOwnersAddr))));
                }
                // Profiles are gathered like the string lists, but each element pointer is wrapped
                // in a RoomParticipantProfile instead of being converted to text.
                List<RoomParticipantProfile> gotParticipantProfiles = new List<RoomParticipantProfile>();
                int gotParticipantProfilesSize = 0;
                IntPtr gotParticipantProfilesAddr = DalmevelRoomPropertiesGetparticipantProfilesArrayNative(DalmevelRoomPropertiesGetparticipantProfilesNative(objPtr), ref gotParticipantProfilesSize);
                for (int i = 0; i < gotParticipantProfilesSize ; i++) {
                    // Each new profile keeps the element pointer as its objPtr and immediately
                    // copies the camera, chat, microphone, userId and windowShare values.
                    gotParticipantProfiles.Add(new RoomParticipantProfile(System.Runtime.InteropServices.Marshal.ReadIntPtr(gotParticipantProfilesAddr + i * Marshal.SizeOf(gotParticipantProfilesAddr))));
                }
                // The schedule is read before the field assignments, along with the lists, so all
                // nested objects and arrays exist before any field is set.
                EventSchedule getschedule = new EventSchedule(DalmevelRoomPropertiesGetscheduleNative(objPtr));
                administrators = gotAdministrators;
                // Single strings are converted straight from the pointer returned by each getter.
                // Nothing here frees those pointers.
                calendarInviteBody = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetcalendarInviteBodyNative(objPtr));
                calendarInviteHTMLBody = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetcalendarInviteHTMLBodyNative(objPtr));
                calendarInviteSubject = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetcalendarInviteSubjectNative(objPtr));
                // Scalar fields are copied directly, with no conversion.
                creationTime = DalmevelRoomPropertiesGetcreationTimeNative(objPtr);
                defaultProfile = getdefaultProfile;
                description = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetdescriptionNative(objPtr));
                designatedPresenter = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetdesignatedPresenterNative(objPtr));
                hasCalendarInviteText = DalmevelRoomPropertiesGethasCalendarInviteTextNative(objPtr);
                hasPassword = DalmevelRoomPropertiesGethasPasswordNative(objPtr);
                isBroadcastingEnabled = DalmevelRoomPropertiesGetisBroadcastingEnabledNative(objPtr);
                isLoggingEnabled = DalmevelRoomPropertiesGetisLoggingEnabledNative(objPtr);
                isLoggingPaused = DalmevelRoomPropertiesGetisLoggingPausedNative(objPtr);
                isLoggingSupported = DalmevelRoomPropertiesGetisLoggingSupportedNative(objPtr);
                isMembersOnly = DalmevelRoomPropertiesGetisMembersOnlyNative(objPtr);
                isModerated = DalmevelRoomPropertiesGetisModeratedNative(objPtr);
                isPasswordProtected = DalmevelRoomPropertiesGetisPasswordProtectedNative(objPtr);
                isPeertoPeerCallWithLegacy = DalmevelRoomPropertiesGetisPeertoPeerCallWithLegacyNative(objPtr);
                isPublic = DalmevelRoomPropertiesGetisPublicNative(objPtr);
                isRoleChangeAllowed = DalmevelRoomPropertiesGetisRoleChangeAllowedNative(objPtr);
                isSecure = DalmevelRoomPropertiesGetisSecureNative(objPtr);
                isWaitingRoomEnabled = DalmevelRoomPropertiesGetisWaitingRoomEnabledNative(objPtr);
                language = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetlanguageNative(objPtr));
                loggingLocation = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetloggingLocationNative(objPtr));
                maxParticipants = DalmevelRoomPropertiesGetmaxParticipantsNative(objPtr);
                members = gotMembers;
                moderatorUrl = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetmoderatorUrlNative(objPtr));
                moderators = gotModerators;
                name = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetnameNative(objPtr));
                outcasts = gotOutcasts;
                owners = gotOwners;
                participantProfiles = gotParticipantProfiles;
                password = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetpasswordNative(objPtr));
                schedule = getschedule;
                webLink = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomPropertiesGetwebLinkNative(objPtr));
                // Releases the six native arrays in the reverse order of reading, passing back the
                // same address and count that were obtained. All strings were already copied into
                // managed lists by this point, so the managed values do not depend on these
                // arrays.
                DalmevelRoomPropertiesFreeparticipantProfilesArrayNative(gotParticipantProfilesAddr, gotParticipantProfilesSize);
                DalmevelRoomPropertiesFreeownersArrayNative(gotOwnersAddr, gotOwnersSize);
                DalmevelRoomPropertiesFreeoutcastsArrayNative(gotOutcastsAddr, gotOutcastsSize);
                DalmevelRoomPropertiesFreemoderatorsArrayNative(gotModeratorsAddr, gotModeratorsSize);
                DalmevelRoomPropertiesFreemembersArrayNative(gotMembersAddr, gotMembersSize);
                DalmevelRoomPropertiesFreeadministratorsArrayNative(gotAdministratorsAddr, gotAdministratorsSize);
            }


            /// <summary>
            /// Static helpers that create and destroy native participant-profile objects and pair
            /// each one with a managed wrapper.
            /// </summary>
            public class RoomParticipantProfileFactory 
            {
                /// <summary>
                /// Name of the native library that both imports in this factory bind to.
                /// </summary>
                private const string importLib = "libEvdaFen";

                #region RoomParticipantProfileFactory NativeHook
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                public extern static IntPtr DalmevelRoomParticipantProfileConstructDefaultNative();
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                public extern static void DalmevelRoomParticipantProfileDestructNative(IntPtr obj);
                #endregion

                /// <summary>
                /// Builds a native profile with default settings and wraps it. The wrapper's fields
                /// start out as whatever defaults the native object reports.
                /// </summary>
                public static RoomParticipantProfile Create()
                {
                    return new RoomParticipantProfile(DalmevelRoomParticipantProfileConstructDefaultNative());
                }

                /// <summary>
                /// Passes the pointer through GetObjectPtr, which first writes the managed fields
                /// into the native object and then returns the pointer that is destructed. The
                /// wrapper still holds that pointer afterwards.
                /// </summary>
                public static void Destroy(RoomParticipantProfile obj)
                {
                    DalmevelRoomParticipantProfileDestructNative(obj.GetObjectPtr());
                }
            }
            
            /// <summary>
            /// Managed mirror of one native participant profile: four control-mode settings and a
            /// user id, read once on construction and written back by GetObjectPtr.
            /// </summary>
            public class RoomParticipantProfile 
            {
                private const string importLib = "libEvdaFen";

                #region RoomParticipantProfile NativeHook
                /// <summary>
                /// The control-mode getters return a 32-bit native integer that is mapped onto the
                /// RoomProfileControlMode enum.
                /// </summary>
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                [return: MarshalAs(UnmanagedType.I4)]
                extern static Room.RoomProfileControlMode DalmevelRoomParticipantProfileGetcameraNative(IntPtr obj);
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                [return: MarshalAs(UnmanagedType.I4)]
                extern static void DalmevelRoomParticipantProfileSetcameraNative(IntPtr obj, Room.RoomProfileControlMode camera);
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                [return: MarshalAs(UnmanagedType.I4)]
                extern static Room.RoomProfileControlMode DalmevelRoomParticipantProfileGetchatNative(IntPtr obj);
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                [return: MarshalAs(UnmanagedType.I4)]
                extern static void DalmevelRoomParticipantProfileSetchatNative(IntPtr obj, Room.RoomProfileControlMode chat);
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                [return: MarshalAs(UnmanagedType.I4)]
                extern static Room.RoomProfileControlMode DalmevelRoomParticipantProfileGetmicrophoneNative(IntPtr obj);
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                [return: MarshalAs(UnmanagedType.I4)]
                extern static void DalmevelRoomParticipantProfileSetmicrophoneNative(IntPtr obj, Room.RoomProfileControlMode microphone);
                /// <summary>
                /// The user id crosses the boundary as a raw pointer to UTF-8 text, not as a
                /// marshalled string, so callers convert it with MarshalPtrToUtf8.
                /// </summary>
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                extern static IntPtr DalmevelRoomParticipantProfileGetuserIdNative(IntPtr obj);
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                extern static void DalmevelRoomParticipantProfileSetuserIdNative(IntPtr obj, IntPtr userId);
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                [return: MarshalAs(UnmanagedType.I4)]
                extern static Room.RoomProfileControlMode DalmevelRoomParticipantProfileGetwindowShareNative(IntPtr obj);
                [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
                [return: MarshalAs(UnmanagedType.I4)]
                extern static void DalmevelRoomParticipantProfileSetwindowShareNative(IntPtr obj, Room.RoomProfileControlMode windowShare);
                #endregion

                /// <summary>
                /// Native profile object this wrapper reads from and writes to. It is set only by
                /// the constructor.
                /// </summary>
                private IntPtr objPtr;
                /// <summary>
                /// Public settings; edits made here stay in managed memory until GetObjectPtr
                /// copies them to the native object.
                /// </summary>
                public Room.RoomProfileControlMode camera;
                public Room.RoomProfileControlMode chat;
                public Room.RoomProfileControlMode microphone;
                /// <summary>
                /// A null user id is sent to native code as an empty string.
                /// </summary>
                public string userId;
                public Room.RoomProfileControlMode windowShare;
                /// <summary>
                /// Pushes all five fields into the native object and returns its pointer.
                /// RoomProperties.GetObjectPtr and the factory's Destroy both depend on this sync
                /// happening first.
                /// </summary>
                public IntPtr GetObjectPtr()
                {
                    // The temporary UTF-8 copy exists only for the duration of the setter call
                    // below.
                    IntPtr managedUserId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId != null? userId : String.Empty);
                    DalmevelRoomParticipantProfileSetcameraNative(objPtr, camera);
                    DalmevelRoomParticipantProfileSetchatNative(objPtr, chat);
                    DalmevelRoomParticipantProfileSetmicrophoneNative(objPtr, microphone);
                    DalmevelRoomParticipantProfileSetuserIdNative(objPtr, managedUserId);
                    DalmevelRoomParticipantProfileSetwindowShareNative(objPtr, windowShare);
                    // Freed immediately after the userId setter, so this code relies on the native
                    // side not keeping the pointer.
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(managedUserId);
                    return objPtr;
                }
                /// <summary>
                /// Copies the native values into the public fields once. Later native changes are
                /// not reflected here unless a new wrapper is built.
                /// </summary>
                public RoomParticipantProfile(IntPtr obj) {
                    objPtr = obj;
                    camera = DalmevelRoomParticipantProfileGetcameraNative(objPtr);
                    chat = DalmevelRoomParticipantProfileGetchatNative(objPtr);
                    microphone = DalmevelRoomParticipantProfileGetmicrophoneNative(objPtr);
                    // The returned text pointer is copied into a managed string and is not freed
                    // here.
                    userId = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoomParticipantProfileGetuserIdNative(objPtr));
                    windowShare = DalmevelRoomParticipantProfileGetwindowShareNative(objPtr);
                }
            }
        }
        
        /// <summary>
        /// Receives moderation outcomes together with the caller-supplied userContext string, so
        /// each result can be matched to the request that produced it.
        /// </summary>
        public interface IRegisterModerationResultEventListener
        {
            
            void OnModerationResult(Room.RoomModerationResult result, string userContext);
        }
        
        /// <summary>
        /// Receives participant join and leave events, the current dynamic selection as a managed
        /// list, and loudest-speaker changes.
        /// </summary>
        public interface IRegisterParticipantEventListener
        {
            
            void OnParticipantJoined(Participant participant);
            void OnParticipantLeft(Participant participant);
            /// <summary>
            /// Delivers a managed List; the matching native callback signature below passes this
            /// list as a raw pointer.
            /// </summary>
            void OnDynamicParticipantChanged(List<Participant> selectedParticipants);
            /// <summary>
            /// The two flags come with the participant in the same call.
            /// </summary>
            void OnLoudestParticipantChanged(Participant participant, bool isAudioOnly, bool isStatic);
        }

        /// <summary>
        /// Receives position and size updates for the PIP window.
        /// </summary>
        public interface IRegisterPipEventListener
        {
            /// <summary>
            /// Notification that the location of the PIP changed
            /// </summary>
            /// <param name="x">The x position for the top left corner of the PIP window</param>
            /// <param name="y">The y position for the top left corner of the PIP window</param>
            /// <param name="width">The width of the PIP</param>
            /// <param name="height">The height of the PIP</param>
            /// <param name="isExpanded">Indicate whether the PIP is currently expanded</param>
            void OnPipLocationChanged(int x, int y, uint width, uint height, bool isExpanded);
        }
        
        /// <summary>
        /// Receives a single flag each time the recorder-in-call state is reported.
        /// </summary>
        public interface IRegisterRecorderInCallEventListener
        {
            void RecorderInCall(bool recorderInCall);
        }
        
        /// <summary>
        /// Receives resource-availability and remote-source-limit updates.
        /// </summary>
        public interface IRegisterResourceManagerEventListener
        {
            /// <summary>
            /// Notification that the current system has changed
            /// </summary>
            /// <param name="cpuEncode">The available CPU encode units (0..DALMEVEL_UNITS_MAX)</param>
            /// <param name="cpuDecode">The available CPU decode units (0..DALMEVEL_UNITS_MAX)</param>
            /// <param name="bandwidthSend">The available outgoing bandwidth (bits per second)</param>
            /// <param name="bandwidthReceive">The available incoming bandwidth (bits per second)</param>
            void OnAvailableResourcesChanged(uint cpuEncode, uint cpuDecode, uint bandwidthSend, uint bandwidthReceive);

            /// <summary>
            /// The new limit arrives as an unsigned count.
            /// </summary>
            void OnMaxRemoteSourcesChanged(uint maxRemoteSources);
        }
        
        /// <summary>
        /// Receives a full RoomProperties snapshot after a change. The instance copies its fields
        /// at construction, as shown above.
        /// </summary>
        public interface IRegisterRoomPropertiesEventListener
        {
            /// <summary>
            /// Notification that the room properties have been changed
            /// </summary>
            /// <param name="roomProperties">See Room.RoomProperties</param>
            void OnRoomPropertiesChanged(Room.RoomProperties roomProperties);
        }

        /// <summary>
        /// Receives the room subject as a managed string.
        /// </summary>
        public interface IRegisterSubjectEventListener
        {
            /// <summary>
            /// Notification that the room subject has been changed
            /// </summary>
            /// <param name="subject">The current room subject</param>
            void OnSetSubject(string subject);
        }

        /// <summary>
        /// Receives chat traffic: incoming messages, acknowledgements, read receipts and typing
        /// indications.
        /// </summary>
        public interface IRegisterMessageEventListener
        {
            /// <summary>
            /// Notification that a chat message has been received
            /// </summary>
            /// <param name="participant">The participant who sent the chat message</param>
            /// <param name="chatMessage">See ChatMessage</param>
            void OnMessageReceived(Participant participant, ChatMessage chatMessage);
            /// <summary>
            /// Notification that a chat message has been acknowledged
            /// </summary>
            /// <param name="chatMessage">The message that was acknowledged</param>
            void OnMessageAcknowledged(ChatMessage chatMessage);

            /// <summary>
            /// Notification that a message has been read
            /// </summary>
            /// <param name="participant">The participant who is reading the message</param>
            /// <param name="messageId">The message that was read</param>
            void OnMessageRead(Participant participant, long messageId);

            /// <summary>
            /// Notification that the user is typing a chat message
            ///
            /// The chat UI should only display the typing indication only if the indication is 'Start'
            /// </summary>
            /// <param name="participant">The participant who is sending the messaging indication</param>
            /// <param name="typingIndication">Indicates whether user just started/stopped typing</param>
            void OnMessageTypingIndication(Participant participant, ChatMessage.ChatMessageTypingIndication typingIndication);
        }

        /// <summary>
        /// Receives unprocessed-audio capability and start/stop notifications.
        /// </summary>
        public interface IRegisterUnprocessedAudioEventListener
        {

            /// <summary>
            /// This optional notification is provided allow to the client application to detect platforms incompatible 
            /// with the unprocessed audio operation. An application can choose to implement this callback or just depend
            /// on the error codes that are returned from start and stop operations.
            /// </summary>
            /// <param name="supported">Indicate if the system as a whole is capable of providing unprocessed audio</param>
            void OnUnprocessedAudioSupportChanged(bool supported);

            /// <summary>
            /// Notification that the Unprocessed audio started or stopped
            /// </summary>
            /// <param name="started">True is the Unprocessed audio is raw is starting, False if is stopping</param>
            void OnUnprocessedAudioStarted(bool started);
        }

        /// <summary>
        /// Native-callable signatures using the cdecl convention, so native code can invoke managed
        /// methods. Each takes the native room pointer first. Any delegate instance handed to
        /// native code must stay referenced for as long as native code may call it, or the garbage
        /// collector may reclaim it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnAvailableResourcesChanged(IntPtr room, uint cpuEncode, uint cpuDecode, uint bandwidthSend, uint bandwidthReceive);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnDeleteResult(IntPtr room, Room.RoomDeleteResult result);
        /// <summary>
        /// The selection arrives as a raw native pointer. A handler must convert it into the
        /// List&lt;Participant&gt; that the listener interface expects.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnDynamicParticipantChanged(IntPtr room, IntPtr selectedParticipants);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnEntered(IntPtr room, Room.RoomEnterResult result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnExited(IntPtr room, Room.RoomExitReason reason);
        /// <summary>
        /// Records arrive as a raw pointer with a separate 64-bit size. IGetHistory receives them
        /// as a managed List&lt;ChatMessage&gt;.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnGetHistoryResults(IntPtr room, IntPtr records, long historySize, Room.RoomSearchResult result);
        /// <summary>
        /// The properties pointer is meant to be wrapped, for example by the RoomProperties(IntPtr)
        /// constructor, before it reaches IGetRoomProperties.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnGetRoomPropertiesResult(IntPtr room, Room.RoomGetPropertiesResult result, IntPtr roomProperties);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnIncomingEntered(IntPtr room, Room.RoomEnterResult result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnIncomingExited(IntPtr room, Room.RoomExitReason reason);
        /// <summary>
        /// The invitee id comes as a raw UTF-8 pointer, while IInvite receives it as a managed
        /// String.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnInviteResult(IntPtr room, IntPtr inviteeId, Room.RoomInviteResult result);
        /// <summary>
        /// Result interfaces below receive the outcome of asynchronous room operations. Their
        /// method names match the native callback signatures above, minus the room pointer.
        /// </summary>
        public interface IAcceptIncoming
        {
            void OnIncomingEntered(Room.RoomEnterResult result);
            void OnIncomingExited(Room.RoomExitReason reason);
        }
        /// <summary>
        /// Reports either a successful media-route acquisition or a failure reason.
        /// </summary>
        public interface IAcquireMediaRoute
        {
            void OnMediaRouteAcquired();
            void OnMediaRouteAcquireFailed(Room.RoomMediaFailReason reason);
        }
        /// <summary>
        /// Reports the outcome of a room delete request.
        /// </summary>
        public interface IDelete
        {
            void OnDeleteResult(Room.RoomDeleteResult result);
        }
        /// <summary>
        /// Reports media being enabled, failing with a reason, or being disabled with a reason.
        /// </summary>
        public interface IEnableMedia
        {
            void OnMediaEnabled();
            void OnMediaFailed(Room.RoomMediaFailReason reason);
            void OnMediaDisabled(Room.RoomMediaDisableReason reason);
        }
        /// <summary>
        /// Reports the enter result and, later, the exit reason for the same room.
        /// </summary>
        public interface IEnter
        {
            void OnEntered(Room.RoomEnterResult result);
            void OnExited(Room.RoomExitReason reason);
        }
        /// <summary>
        /// Delivers chat history records, the total history size and a search status.
        /// </summary>
        public interface IGetHistory
        {
            void OnGetHistoryResults(List<ChatMessage> records, long historySize, Room.RoomSearchResult result);
        }
        /// <summary>
        /// Delivers a result code alongside a properties wrapper.
        /// </summary>
        public interface IGetRoomProperties
        {
            void OnGetRoomPropertiesResult(Room.RoomGetPropertiesResult result, Room.RoomProperties roomProperties);
        }
        /// <summary>
        /// Delivers the invitee id together with the invite result.
        /// </summary>
        public interface IInvite
        {
            void OnInviteResult(String inviteeId, Room.RoomInviteResult result);
        }

        /// <summary>
        /// Returns the search text along with the matching records, so each result can be matched
        /// to its query.
        /// </summary>
        public interface IMessageSearch
        {
            void OnMessageSearchResults(string searchText, List<ChatMessage> records, Room.RoomSearchResult result);
        }

        /// <summary>
        /// Echoes userContext back with the result, as the role-change request interface below does
        /// too.
        /// </summary>
        public interface IRemoveRoleChangeAuthorization
        {
            void OnRemoveRoleChangeAuthorizationResult(Room.RoomRemoveRoleChangeAuthorizationResult result, string userContext);
        }
        /// <summary>
        /// Reports the outcome of a role-change request along with the caller's userContext.
        /// </summary>
        public interface IRequestRoleChange
        {
            void OnRequestRoleChangeResult(Room.RoomRequestRoleChangeResult result, string userContext);
        }
        /// <summary>
        /// Reports the requested favorite flag together with the result code.
        /// </summary>
        public interface ISetFavorite
        {
            void OnSetFavoriteResult(bool isFavorite, Room.RoomSetFavoriteResult result);
        }
        /// <summary>
        /// Reports the outcome of granting role-change authorization along with the caller's
        /// userContext.
        /// </summary>
        public interface ISetRoleChangeAuthorization
        {
            void OnSetRoleChangeAuthorizationResult(Room.RoomSetRoleChangeAuthorizationResult result, string userContext);
        }
        /// <summary>
        /// Reports only a result code; no properties object is passed back.
        /// </summary>
        public interface ISetRoomProperties
        {
            void OnSetRoomPropertiesResult(Room.RoomSetPropertiesResult result);
        }
    }
}
