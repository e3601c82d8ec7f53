/*
 * Declares the managed side of a native room-properties object: a nested partial class that holds
 * a handle to the native object, one public field per property, and the cdecl entry points in
 * libEvdaFen that read and write those properties. Each public field has a matching Get and Set
 * native function taking the handle as its first argument. Scalar and boolean properties cross by
 * value, while strings, the default profile and the schedule cross as pointers. The six
 * list-valued properties need a longer sequence: fetch the native container, turn it into an
 * element table with a reported size, read the elements, then free the table.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    public partial class Room
    {
        /// <summary>
        /// The rest of RoomProperties: its own native pointer, the public fields that
        /// GetObjectPtr and the constructor in Room.PropertiesAndListeners.cs copy to and from
        /// the native object, and the native getters and setters those two methods call.
        /// </summary>
        public partial class RoomProperties
        {
            /// <summary>
            /// Has to be const because DllImport's library argument must be a compile-time
            /// constant. The runtime resolves the bare name per platform, e.g. trying
            /// libEvdaFen.dll on Windows and libEvdaFen.so on Linux.
            /// </summary>
            private const string importLib = "libEvdaFen";

            /// <summary>
            /// The native room-properties object this wrapper reads from and writes back to. It is
            /// borrowed, not owned: RoomPropertiesFactory.Destroy is the release path.
            /// </summary>
            private IntPtr objPtr;

            /// <summary>
            /// One of six list fields; together with members, moderators, outcasts, owners and
            /// participantProfiles, it is the only kind of property whose native form is a
            /// container read through the array-table calls rather than a single value.
            /// </summary>
            public List<string> administrators;
            public string calendarInviteBody;
            public string calendarInviteHTMLBody;
            public string calendarInviteSubject;
            /// <summary>
            /// Matches the ulong used by both native creationTime functions, so the full unsigned
            /// 64-bit range passes through with no sign or width conversion.
            /// </summary>
            public ulong creationTime;
            /// <summary>
            /// A managed object on this side, but the native getter and setter exchange it only as
            /// an IntPtr. It is a single pointer, not an element of the participantProfiles list.
            /// </summary>
            public RoomParticipantProfile defaultProfile;
            public string description;
            public string designatedPresenter;
            /// <summary>
            /// Held separately from the three calendarInvite strings. Nothing declared here derives
            /// it from whether those strings are empty or null.
            /// </summary>
            public bool hasCalendarInviteText;
            /// <summary>
            /// Read and written through its own native pair, independently of isPasswordProtected
            /// and the password string. The declarations here impose no rule linking the three.
            /// </summary>
            public bool hasPassword;
            public bool isBroadcastingEnabled;
            public bool isLoggingEnabled;
            public bool isLoggingPaused;
            public bool isLoggingSupported;
            public bool isMembersOnly;
            public bool isModerated;
            public bool isPasswordProtected;
            public bool isPeertoPeerCallWithLegacy;
            public bool isPublic;
            public bool isRoleChangeAllowed;
            public bool isSecure;
            public bool isWaitingRoomEnabled;
            public string language;
            public string loggingLocation;
            /// <summary>
            /// Unsigned 32-bit to match the native uint, so it cannot hold a negative limit; the
            /// largest value is 4294967295, and 0 is a legal value at this level.
            /// </summary>
            public uint maxParticipants;
            /// <summary>
            /// Like the other List fields, it is a plain public field, so it accepts null or an
            /// empty list on assignment with no check here.
            /// </summary>
            public List<string> members;
            public List<string> moderators;
            public string moderatorUrl;
            public string name;
            public List<string> outcasts;
            public List<string> owners;
            /// <summary>
            /// The only list whose elements are not strings. Its native array table therefore holds
            /// profile object pointers rather than UTF-8 string pointers.
            /// </summary>
            public List<RoomParticipantProfile> participantProfiles;
            public string password;
            /// <summary>
            /// Exchanged with native code as an IntPtr to a schedule object, like defaultProfile,
            /// rather than as a string or scalar.
            /// </summary>
            public EventSchedule schedule;
            public string webLink;

            #region RoomProperties NativeHook
            // Strings cross as UTF-8 pointers (IntPtr). A list getter returns the native
            // container; Get<x>ArrayNative turns it into a table of element pointers and reports
            // its size, and Free<x>ArrayNative frees that table only. A list setter takes a
            // buffer of pointer-sized slots and its element count.
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetadministratorsNative(IntPtr obj);
            /// <summary>
            /// The ref int is filled in by the native side with the element count. C# needs the
            /// variable definitely assigned before the call, so callers initialise it (typically to
            /// 0) even though the value going in is not the one that matters.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetadministratorsArrayNative(IntPtr obj, ref int size);
            /// <summary>
            /// Takes the count that the array call reported. Any element pointers read from the
            /// table have to be consumed before this call, because afterwards they point into
            /// released memory.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesFreeadministratorsArrayNative(IntPtr obj, int size);
            /// <summary>
            /// The count must match the slots actually filled. For two names on a 64-bit process,
            /// the buffer is 2 * IntPtr.Size = 16 bytes and size is 2.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetadministratorsNative(IntPtr obj, IntPtr administrators, int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetcalendarInviteBodyNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetcalendarInviteBodyNative(IntPtr obj, IntPtr calendarInviteBody);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetcalendarInviteHTMLBodyNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetcalendarInviteHTMLBodyNative(IntPtr obj, IntPtr calendarInviteHTMLBody);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetcalendarInviteSubjectNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetcalendarInviteSubjectNative(IntPtr obj, IntPtr calendarInviteSubject);
            /// <summary>
            /// The return value needs no MarshalAs because ulong is blittable, unlike the bool
            /// getters further down.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern ulong DalmevelRoomPropertiesGetcreationTimeNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetcreationTimeNative(IntPtr obj, ulong creationTime);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetdefaultProfileNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetdefaultProfileNative(IntPtr obj, IntPtr defaultProfile);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetdescriptionNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetdescriptionNative(IntPtr obj, IntPtr description);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetdesignatedPresenterNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetdesignatedPresenterNative(IntPtr obj, IntPtr designatedPresenter);
            /// <summary>
            /// The MarshalAs(I1) on the getter tells the marshaller that the native function
            /// returns a one-byte boolean. Without it, a bool return is read as a four-byte value,
            /// so bytes beyond the real result would be included in the test for true.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGethasCalendarInviteTextNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSethasCalendarInviteTextNative(IntPtr obj, bool hasCalendarInviteText);
            /// <summary>
            /// Same one-byte return convention as the other bool getters. hasPassword is fetched
            /// independently of the password string getter further down.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGethasPasswordNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSethasPasswordNative(IntPtr obj, bool hasPassword);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisBroadcastingEnabledNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisBroadcastingEnabledNative(IntPtr obj, bool isBroadcastingEnabled);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisLoggingEnabledNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisLoggingEnabledNative(IntPtr obj, bool isLoggingEnabled);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisLoggingPausedNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisLoggingPausedNative(IntPtr obj, bool isLoggingPaused);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisLoggingSupportedNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisLoggingSupportedNative(IntPtr obj, bool isLoggingSupported);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisMembersOnlyNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisMembersOnlyNative(IntPtr obj, bool isMembersOnly);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisModeratedNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisModeratedNative(IntPtr obj, bool isModerated);
            /// <summary>
            /// Both isPasswordProtected and hasPassword have their own getter and setter; neither
            /// call here reads or writes the other.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisPasswordProtectedNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisPasswordProtectedNative(IntPtr obj, bool isPasswordProtected);
            /// <summary>
            /// The native name keeps the same capitalisation as the managed field,
            /// isPeertoPeerCallWithLegacy. The entry point is looked up by this exact string, so
            /// renaming the extern changes which export is sought.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisPeertoPeerCallWithLegacyNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisPeertoPeerCallWithLegacyNative(IntPtr obj, bool isPeertoPeerCallWithLegacy);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisPublicNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisPublicNative(IntPtr obj, bool isPublic);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisRoleChangeAllowedNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisRoleChangeAllowedNative(IntPtr obj, bool isRoleChangeAllowed);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisSecureNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisSecureNative(IntPtr obj, bool isSecure);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelRoomPropertiesGetisWaitingRoomEnabledNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetisWaitingRoomEnabledNative(IntPtr obj, bool isWaitingRoomEnabled);
            /// <summary>
            /// Returns a pointer to a UTF-8 string, which the caller decodes; the managed field
            /// gets a copy, not the native buffer.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetlanguageNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetlanguageNative(IntPtr obj, IntPtr language);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetloggingLocationNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetloggingLocationNative(IntPtr obj, IntPtr loggingLocation);
            /// <summary>
            /// Returned by value as a blittable uint, so no pointer handling or freeing is
            /// involved, unlike the string getters around it.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern uint DalmevelRoomPropertiesGetmaxParticipantsNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetmaxParticipantsNative(IntPtr obj, uint maxParticipants);
            /// <summary>
            /// Like the other list getters, it returns the native container, not the element table.
            /// The pointer is only a starting point for the matching ArrayNative call.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetmembersNative(IntPtr obj);
            /// <summary>
            /// Reports through ref size how many entries the returned table holds. A size of 0
            /// means there are no element pointers to read, but the table was still obtained
            /// through this call.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetmembersArrayNative(IntPtr obj, ref int size);
            /// <summary>
            /// Frees only the table produced by the members array call; the container returned by
            /// the plain members getter is not released here.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesFreemembersArrayNative(IntPtr obj, int size);
            /// <summary>
            /// Replaces the native members list from a buffer of string pointers and a count. For
            /// an empty list, the count is 0.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetmembersNative(IntPtr obj, IntPtr members, int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetmoderatorsNative(IntPtr obj);
            /// <summary>
            /// Works the same way as the members and administrators array calls. The reported size
            /// gives the number of pointer-sized slots, read at offsets 0, IntPtr.Size, 2 *
            /// IntPtr.Size and so on.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetmoderatorsArrayNative(IntPtr obj, ref int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesFreemoderatorsArrayNative(IntPtr obj, int size);
            /// <summary>
            /// As with the other list setters, the count is an int, so the number of entries passed
            /// in one call is bounded by int.MaxValue.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetmoderatorsNative(IntPtr obj, IntPtr moderators, int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetmoderatorUrlNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetmoderatorUrlNative(IntPtr obj, IntPtr moderatorUrl);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetnameNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetnameNative(IntPtr obj, IntPtr name);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetoutcastsNative(IntPtr obj);
            /// <summary>
            /// Reports the outcasts count through ref size. That same count is what the matching
            /// Free call expects afterwards.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetoutcastsArrayNative(IntPtr obj, ref int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesFreeoutcastsArrayNative(IntPtr obj, int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetoutcastsNative(IntPtr obj, IntPtr outcasts, int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetownersNative(IntPtr obj);
            /// <summary>
            /// Same table-and-size pattern as the other string lists, applied to owners.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetownersArrayNative(IntPtr obj, ref int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesFreeownersArrayNative(IntPtr obj, int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetownersNative(IntPtr obj, IntPtr owners, int size);
            /// <summary>
            /// Returns the native container of participant profiles. Its table, obtained next,
            /// holds object pointers rather than string pointers.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetparticipantProfilesNative(IntPtr obj);
            /// <summary>
            /// Each slot in the returned table is a pointer to a native profile object. For three
            /// profiles on a 64-bit process, the table spans 24 bytes and size comes back as 3.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetparticipantProfilesArrayNative(IntPtr obj, ref int size);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesFreeparticipantProfilesArrayNative(IntPtr obj, int size);
            /// <summary>
            /// Takes a buffer of profile object pointers and their count, mirroring the getter's
            /// table layout.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetparticipantProfilesNative(IntPtr obj, IntPtr participantProfiles, int size);
            /// <summary>
            /// The password crosses as a UTF-8 string pointer like the other text properties.
            /// Nothing in this declaration distinguishes it from plain text such as name or
            /// description.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetpasswordNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetpasswordNative(IntPtr obj, IntPtr password);
            /// <summary>
            /// Returns a pointer to the native schedule object rather than a copied value. What the
            /// caller builds from it depends on the EventSchedule type.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetscheduleNative(IntPtr obj);
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetscheduleNative(IntPtr obj, IntPtr schedule);
            /// <summary>
            /// The last string property. Its getter and setter follow the same pointer-in,
            /// pointer-out convention as name, language and moderatorUrl.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelRoomPropertiesGetwebLinkNative(IntPtr obj);
            /// <summary>
            /// Like the other string setters, it takes an IntPtr rather than a string. The caller
            /// therefore produces the native UTF-8 buffer itself before the call.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelRoomPropertiesSetwebLinkNative(IntPtr obj, IntPtr webLink);
            #endregion
        }
    }
}
