/*
 * Wraps one native user object from libEvdaFen for managed callers. Each public method converts
 * its arguments to native form, calls an imported function with the stored object pointer, frees
 * the temporary buffers and returns the native flag. Results that arrive later come through static
 * handlers. These find the managed User again through a weak GCHandle stored as the native
 * object's user data, then forward to the listener most recently stored for that kind of request.
 * Three nested wrappers (authentication info, login info, tenant capabilities) copy native fields
 * into public fields when built and copy them back whenever GetObjectPtr is called. Dispose
 * detaches the handle before it destroys the native object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    /// <summary>
    /// Owns one native user object through objPtr, plus one weak GCHandle that the native side
    /// keeps as user data; Dispose releases both together. Listener objects and the delegate
    /// instances handed to native code are kept in instance fields, one slot per callback kind. A
    /// later request of the same kind therefore replaces the listener that results from earlier,
    /// still pending requests will reach.
    /// </summary>
    public class User : IDisposable
    {
        /// <summary>
        /// Pairs a default native constructor with its destructor for UserAuthenticationInfo. The
        /// wrapper itself frees nothing, so an object obtained from Create is released only by
        /// passing it to Destroy.
        /// </summary>
        public class UserAuthenticationInfoFactory
        {
            private const string importLib = "libEvdaFen";

            /// <summary>
            /// Returns a fresh native object with default field values. The pointer stays usable
            /// until the destructor import below is called on it.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr DalmevelUserAuthenticationInfoConstructDefaultNative();

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            public static extern void DalmevelUserAuthenticationInfoDestructNative(IntPtr obj);

            /// <summary>
            /// The wrapper constructor reads the new object's fields at once, so the returned
            /// instance starts with the native defaults in authType and property.
            /// </summary>
            public static User.UserAuthenticationInfo Create()
            {
                return new User.UserAuthenticationInfo(User.UserAuthenticationInfoFactory.DalmevelUserAuthenticationInfoConstructDefaultNative());
            }

            /// <summary>
            /// Goes through GetObjectPtr instead of reading the pointer directly. The managed
            /// fields are therefore written into the native object just before it is destroyed, and
            /// obj must not be used afterwards because its pointer then refers to a destroyed
            /// object.
            /// </summary>
            public static void Destroy(User.UserAuthenticationInfo obj)
            {
                User.UserAuthenticationInfoFactory.DalmevelUserAuthenticationInfoDestructNative(obj.GetObjectPtr());
            }
        }

        /// <summary>
        /// Managed snapshot of a native authentication-info object. The constructor copies authType
        /// and property out, callers may edit the public fields, and GetObjectPtr copies them back
        /// in. An edit reaches native code only when GetObjectPtr runs, for example when Destroy is
        /// called.
        /// </summary>
        public class UserAuthenticationInfo
        {
            private const string importLib = "libEvdaFen";
            /// <summary>
            /// The native object this snapshot was read from and is written back to. It is set once
            /// in the constructor and never changed.
            /// </summary>
            private IntPtr objPtr;

            /// <summary>
            /// Crosses the boundary as a 4-byte integer holding the enum's position, so
            /// UserauthtypeSaml travels as 6 and UserauthtypeCac as 7.
            /// </summary>
            public User.UserAuthType authType;
            /// <summary>
            /// Wraps the native property pointer read at construction. GetObjectPtr calls
            /// GetObjectPtr on it without checking, so it must not be set to null before a
            /// write-back.
            /// </summary>
            public Property property;

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I4)]
            private static extern User.UserAuthType DalmevelUserAuthenticationInfoGetauthTypeNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I4)]
            private static extern void DalmevelUserAuthenticationInfoSetauthTypeNative(IntPtr obj, User.UserAuthType authType);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelUserAuthenticationInfoGetpropertyNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelUserAuthenticationInfoSetpropertyNative(IntPtr obj, IntPtr property);

            /// <summary>
            /// Writes back, then returns the pointer. The authType setter runs first; then the
            /// property's own GetObjectPtr supplies the pointer passed to the property setter. Code
            /// that hands this pointer to native code therefore sends the current managed values,
            /// not the ones read at construction.
            /// </summary>
            public IntPtr GetObjectPtr()
            {
                User.UserAuthenticationInfo.DalmevelUserAuthenticationInfoSetauthTypeNative(this.objPtr, this.authType);
                User.UserAuthenticationInfo.DalmevelUserAuthenticationInfoSetpropertyNative(this.objPtr, this.property.GetObjectPtr());
                return this.objPtr;
            }

            /// <summary>
            /// Fetches the native property pointer and wraps it before it reads authType. The
            /// wrapper is assigned to the field last, after both native reads have returned.
            /// </summary>
            public UserAuthenticationInfo(IntPtr obj)
            {
                this.objPtr = obj;
                Property property = new Property(User.UserAuthenticationInfo.DalmevelUserAuthenticationInfoGetpropertyNative(this.objPtr));
                this.authType = User.UserAuthenticationInfo.DalmevelUserAuthenticationInfoGetauthTypeNative(this.objPtr);
                this.property = property;
            }
        }

        /// <summary>
        /// Same create and destroy pairing as the authentication-info factory, for native
        /// login-attempt records.
        /// </summary>
        public class UserLoginInfoFactory
        {
            private const string importLib = "libEvdaFen";

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr DalmevelUserLoginInfoConstructDefaultNative();

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            public static extern void DalmevelUserLoginInfoDestructNative(IntPtr obj);

            public static User.UserLoginInfo Create()
            {
                return new User.UserLoginInfo(User.UserLoginInfoFactory.DalmevelUserLoginInfoConstructDefaultNative());
            }

            /// <summary>
            /// GetObjectPtr writes result, sourceIp and timestamp into the native record before the
            /// destructor runs, so the final managed values are what the record holds when it is
            /// destroyed.
            /// </summary>
            public static void Destroy(User.UserLoginInfo obj)
            {
                User.UserLoginInfoFactory.DalmevelUserLoginInfoDestructNative(obj.GetObjectPtr());
            }
        }

        /// <summary>
        /// Managed snapshot of a native login-attempt record holding three strings. It follows the
        /// same contract as UserAuthenticationInfo: values are read in the constructor and written
        /// back on each GetObjectPtr.
        /// </summary>
        public class UserLoginInfo
        {
            private const string importLib = "libEvdaFen";
            private IntPtr objPtr;

            /// <summary>
            /// These may be set to null. GetObjectPtr sends a null as an empty string, so the
            /// native setters never receive a zero pointer from these fields.
            /// </summary>
            public string result;
            public string sourceIp;
            public string timestamp;

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelUserLoginInfoGetresultNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelUserLoginInfoSetresultNative(IntPtr obj, IntPtr result);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelUserLoginInfoGetsourceIpNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelUserLoginInfoSetsourceIpNative(IntPtr obj, IntPtr sourceIp);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelUserLoginInfoGettimestampNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelUserLoginInfoSettimestampNative(IntPtr obj, IntPtr timestamp);

            /// <summary>
            /// Converts each string to its own UTF-8 buffer, passes the buffer to the matching
            /// setter, and frees all three buffers once every setter has returned. The buffers
            /// exist only for the span of this method.
            /// </summary>
            public IntPtr GetObjectPtr()
            {
                IntPtr nativeResult = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.result ?? string.Empty);
                IntPtr nativeSourceIp = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.sourceIp ?? string.Empty);
                IntPtr nativeTimestamp = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.timestamp ?? string.Empty);
                User.UserLoginInfo.DalmevelUserLoginInfoSetresultNative(this.objPtr, nativeResult);
                User.UserLoginInfo.DalmevelUserLoginInfoSetsourceIpNative(this.objPtr, nativeSourceIp);
                User.UserLoginInfo.DalmevelUserLoginInfoSettimestampNative(this.objPtr, nativeTimestamp);
                // Freed in reverse order of allocation. The order does not change the result, but
                // each buffer must be freed exactly once, and only after its setter has returned.
                Marshal.FreeHGlobal(nativeTimestamp);
                Marshal.FreeHGlobal(nativeSourceIp);
                Marshal.FreeHGlobal(nativeResult);
                return this.objPtr;
            }

            /// <summary>
            /// Copies the three native strings into managed strings right away. A later change to
            /// the native record is therefore not seen in these fields until a new wrapper is
            /// built.
            /// </summary>
            public UserLoginInfo(IntPtr obj)
            {
                this.objPtr = obj;
                this.result = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.UserLoginInfo.DalmevelUserLoginInfoGetresultNative(this.objPtr));
                this.sourceIp = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.UserLoginInfo.DalmevelUserLoginInfoGetsourceIpNative(this.objPtr));
                this.timestamp = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.UserLoginInfo.DalmevelUserLoginInfoGettimestampNative(this.objPtr));
            }
        }

        /// <summary>
        /// Create and destroy pairing for TenantCapabilities. Destroy goes through GetObjectPtr,
        /// which writes back every field and each entry of both lists before the native destructor
        /// runs.
        /// </summary>
        public class TenantCapabilitiesFactory
        {
            private const string importLib = "libEvdaFen";

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr DalmevelTenantCapabilitiesConstructDefaultNative();

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            public static extern void DalmevelTenantCapabilitiesDestructNative(IntPtr obj);

            public static User.TenantCapabilities Create()
            {
                return new User.TenantCapabilities(User.TenantCapabilitiesFactory.DalmevelTenantCapabilitiesConstructDefaultNative());
            }

            public static void Destroy(User.TenantCapabilities obj)
            {
                User.TenantCapabilitiesFactory.DalmevelTenantCapabilitiesDestructNative(obj.GetObjectPtr());
            }
        }

        /// <summary>
        /// Managed snapshot of a tenant's capability set, as delivered with a login result. It
        /// holds two lists of nested wrappers, four strings, fifteen flags and two integers. The
        /// constructor pulls everything out of native memory, and GetObjectPtr pushes every field
        /// back, calling GetObjectPtr on each list element as well.
        /// </summary>
        public class TenantCapabilities
        {
            private const string importLib = "libEvdaFen";
            private IntPtr objPtr;

            /// <summary>
            /// Filled by the constructor from the native list. GetObjectPtr sizes its pointer block
            /// from Count, so the list must be non-null, though it may be empty, whenever the
            /// object is written back.
            /// </summary>
            public List<User.UserLoginInfo> LoginAttemptInfo;
            public string WSGMicroserviceAddress;
            public string changePasswordUrl;
            /// <summary>
            /// Same rule as LoginAttemptInfo: GetObjectPtr reads Count and walks the list, so it
            /// must be non-null when the object is written back.
            /// </summary>
            public List<Property> endpointBehavior;
            public bool isClientSideRoomModerationEnabled;
            public bool isCreatePublicRoomEnabled;
            public bool isGuestEnabled;
            public bool isLoginBannerEnabled;
            public bool isOpusAudioEnabled;
            public bool isPersonalRoomEnabled;
            public bool isPrivateChatEnabled;
            public bool isPublicChatEnabled;
            public bool isRoomModerationEnabled;
            public bool isScheduledRoomEnabled;
            public bool isSdk220Enabled;
            public bool isTestCallEnabled;
            public bool isTytoCareEnabled;
            public bool isWSGMicroserviceEnabled;
            public bool isWelcomeBannerEnabled;
            public string loginBannerData;
            /// <summary>
            /// The two pin-length bounds pass through unchanged in both directions. Nothing in this
            /// class compares them, so a minimum above the maximum would be sent as given.
            /// </summary>
            public int maximumRoomPinLength;
            public int minimumRoomPinLength;
            public string welcomeBannerData;

            /// <summary>
            /// Returns the native list of login attempts. The constructor only passes it to the
            /// Array import, which flattens it; this pointer itself is never freed here.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelTenantCapabilitiesGetLoginAttemptInfoNative(IntPtr obj);

            /// <summary>
            /// Takes a pointer block and its element count in the layout GetObjectPtr builds: one
            /// object pointer per entry, laid out back to back.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesSetLoginAttemptInfoNative(IntPtr obj, IntPtr LoginAttemptInfo, int size);

            /// <summary>
            /// Flattens a native list into a block of object pointers and writes the element count
            /// through size. The caller must later pass that block and count to the matching Free
            /// import.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelTenantCapabilitiesGetLoginAttemptInfoArrayNative(IntPtr obj, ref int size);

            /// <summary>
            /// Releases a block from the Array getter. The constructor calls it with the same count
            /// the getter reported.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesFreeLoginAttemptInfoArrayNative(IntPtr obj, int size);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelTenantCapabilitiesGetWSGMicroserviceAddressNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesSetWSGMicroserviceAddressNative(IntPtr obj, IntPtr WSGMicroserviceAddress);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelTenantCapabilitiesGetchangePasswordUrlNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesSetchangePasswordUrlNative(IntPtr obj, IntPtr changePasswordUrl);

            /// <summary>
            /// Getter, setter, flatten and free imports for the endpoint-behavior list, with the
            /// same contracts as the four login-attempt imports above.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelTenantCapabilitiesGetendpointBehaviorNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesSetendpointBehaviorNative(IntPtr obj, IntPtr endpointBehavior, int size);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelTenantCapabilitiesGetendpointBehaviorArrayNative(IntPtr obj, ref int size);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesFreeendpointBehaviorArrayNative(IntPtr obj, int size);

            /// <summary>
            /// Each flag getter returns a one-byte boolean (I1 marshalling), so any nonzero byte
            /// from native code reads as true.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisClientSideRoomModerationEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisClientSideRoomModerationEnabledNative(IntPtr obj, bool isClientSideRoomModerationEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisCreatePublicRoomEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisCreatePublicRoomEnabledNative(IntPtr obj, bool isCreatePublicRoomEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisGuestEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisGuestEnabledNative(IntPtr obj, bool isGuestEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisLoginBannerEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisLoginBannerEnabledNative(IntPtr obj, bool isLoginBannerEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisOpusAudioEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisOpusAudioEnabledNative(IntPtr obj, bool isOpusAudioEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisPersonalRoomEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisPersonalRoomEnabledNative(IntPtr obj, bool isPersonalRoomEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisPrivateChatEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisPrivateChatEnabledNative(IntPtr obj, bool isPrivateChatEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisPublicChatEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisPublicChatEnabledNative(IntPtr obj, bool isPublicChatEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisRoomModerationEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisRoomModerationEnabledNative(IntPtr obj, bool isRoomModerationEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisScheduledRoomEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisScheduledRoomEnabledNative(IntPtr obj, bool isScheduledRoomEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisSdk220EnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisSdk220EnabledNative(IntPtr obj, bool isSdk220Enabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisTestCallEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisTestCallEnabledNative(IntPtr obj, bool isTestCallEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisTytoCareEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisTytoCareEnabledNative(IntPtr obj, bool isTytoCareEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisWSGMicroserviceEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisWSGMicroserviceEnabledNative(IntPtr obj, bool isWSGMicroserviceEnabled);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern bool DalmevelTenantCapabilitiesGetisWelcomeBannerEnabledNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            private static extern void DalmevelTenantCapabilitiesSetisWelcomeBannerEnabledNative(IntPtr obj, bool isWelcomeBannerEnabled);

            /// <summary>
            /// Banner text and the two other strings cross as UTF-8 pointers: getters return native
            /// text that the constructor copies out, and setters take buffers GetObjectPtr frees
            /// after the call.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelTenantCapabilitiesGetloginBannerDataNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesSetloginBannerDataNative(IntPtr obj, IntPtr loginBannerData);

            /// <summary>
            /// Plain 32-bit integers. They need no conversion and no freeing in either direction.
            /// </summary>
            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern int DalmevelTenantCapabilitiesGetmaximumRoomPinLengthNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesSetmaximumRoomPinLengthNative(IntPtr obj, int maximumRoomPinLength);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern int DalmevelTenantCapabilitiesGetminimumRoomPinLengthNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesSetminimumRoomPinLengthNative(IntPtr obj, int minimumRoomPinLength);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr DalmevelTenantCapabilitiesGetwelcomeBannerDataNative(IntPtr obj);

            [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
            private static extern void DalmevelTenantCapabilitiesSetwelcomeBannerDataNative(IntPtr obj, IntPtr welcomeBannerData);

            /// <summary>
            /// Builds native forms of every field, pushes them through the setters, frees the
            /// temporary memory and returns the same objPtr. Each list is sent as a block of
            /// pointers, and each element's own GetObjectPtr supplies its pointer, so nested
            /// login-attempt records are written back too before the block is handed over.
            /// </summary>
            public IntPtr GetObjectPtr()
            {
                // Room for one pointer per entry. With 3 entries and 8-byte pointers this is 24
                // bytes.
                IntPtr loginAttemptInfoArray = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * this.LoginAttemptInfo.Count);
                // Counts the entries actually written. It ends equal to the list's Count and
                // becomes the size argument of the setter.
                int loginAttemptInfoCount = 0;
                IntPtr nativeWSGMicroserviceAddress = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.WSGMicroserviceAddress ?? string.Empty);
                IntPtr nativeChangePasswordUrl = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.changePasswordUrl ?? string.Empty);
                IntPtr endpointBehaviorArray = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * this.endpointBehavior.Count);
                int endpointBehaviorCount = 0;
                IntPtr nativeLoginBannerData = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.loginBannerData ?? string.Empty);
                IntPtr nativeWelcomeBannerData = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(this.welcomeBannerData ?? string.Empty);
                // Entry i is stored at offset i times the pointer size, so the third entry lands
                // at offset 16 in a 64-bit process.
                foreach (User.UserLoginInfo loginAttemptInfo in this.LoginAttemptInfo)
                {
                    Marshal.WriteIntPtr(loginAttemptInfoArray + loginAttemptInfoCount * Marshal.SizeOf<IntPtr>(), loginAttemptInfo.GetObjectPtr());
                    loginAttemptInfoCount++;
                }
                // Endpoint behaviors use the same layout, with each pointer coming from that
                // Property's GetObjectPtr.
                foreach (Property behavior in this.endpointBehavior)
                {
                    Marshal.WriteIntPtr(endpointBehaviorArray + endpointBehaviorCount * Marshal.SizeOf<IntPtr>(), behavior.GetObjectPtr());
                    endpointBehaviorCount++;
                }
                // The setters run only after both pointer blocks and all four string buffers are
                // complete, so each setter receives finished data.
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetLoginAttemptInfoNative(this.objPtr, loginAttemptInfoArray, loginAttemptInfoCount);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetWSGMicroserviceAddressNative(this.objPtr, nativeWSGMicroserviceAddress);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetchangePasswordUrlNative(this.objPtr, nativeChangePasswordUrl);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetendpointBehaviorNative(this.objPtr, endpointBehaviorArray, endpointBehaviorCount);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisClientSideRoomModerationEnabledNative(this.objPtr, this.isClientSideRoomModerationEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisCreatePublicRoomEnabledNative(this.objPtr, this.isCreatePublicRoomEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisGuestEnabledNative(this.objPtr, this.isGuestEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisLoginBannerEnabledNative(this.objPtr, this.isLoginBannerEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisOpusAudioEnabledNative(this.objPtr, this.isOpusAudioEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisPersonalRoomEnabledNative(this.objPtr, this.isPersonalRoomEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisPrivateChatEnabledNative(this.objPtr, this.isPrivateChatEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisPublicChatEnabledNative(this.objPtr, this.isPublicChatEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisRoomModerationEnabledNative(this.objPtr, this.isRoomModerationEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisScheduledRoomEnabledNative(this.objPtr, this.isScheduledRoomEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisSdk220EnabledNative(this.objPtr, this.isSdk220Enabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisTestCallEnabledNative(this.objPtr, this.isTestCallEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisTytoCareEnabledNative(this.objPtr, this.isTytoCareEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisWSGMicroserviceEnabledNative(this.objPtr, this.isWSGMicroserviceEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetisWelcomeBannerEnabledNative(this.objPtr, this.isWelcomeBannerEnabled);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetloginBannerDataNative(this.objPtr, nativeLoginBannerData);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetmaximumRoomPinLengthNative(this.objPtr, this.maximumRoomPinLength);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetminimumRoomPinLengthNative(this.objPtr, this.minimumRoomPinLength);
                User.TenantCapabilities.DalmevelTenantCapabilitiesSetwelcomeBannerDataNative(this.objPtr, nativeWelcomeBannerData);
                // All six temporary blocks are released after the last setter has returned; none
                // of them outlives this call.
                Marshal.FreeHGlobal(nativeWelcomeBannerData);
                Marshal.FreeHGlobal(nativeLoginBannerData);
                Marshal.FreeHGlobal(endpointBehaviorArray);
                Marshal.FreeHGlobal(nativeChangePasswordUrl);
                Marshal.FreeHGlobal(nativeWSGMicroserviceAddress);
                Marshal.FreeHGlobal(loginAttemptInfoArray);
                return this.objPtr;
            }

            /// <summary>
            /// Reads the whole native object into managed fields. The two lists are collected first
            /// from flattened pointer blocks, and those blocks are released only at the very end,
            /// after every scalar and string field has been read.
            /// </summary>
            public TenantCapabilities(IntPtr obj)
            {
                this.objPtr = obj;
                List<User.UserLoginInfo> loginAttemptInfoList = new List<User.UserLoginInfo>();
                int loginAttemptInfoCount = 0;
                // The first call yields the native list; the Array call flattens it into a block
                // of pointers and writes the element count into loginAttemptInfoCount. Element i
                // is read at i times the pointer size, so with 8-byte pointers element 2 sits at
                // offset 16.
                IntPtr loginAttemptInfoArray = User.TenantCapabilities.DalmevelTenantCapabilitiesGetLoginAttemptInfoArrayNative(User.TenantCapabilities.DalmevelTenantCapabilitiesGetLoginAttemptInfoNative(this.objPtr), ref loginAttemptInfoCount);
                // Builds one wrapper per entry. When the count is 0 the loop does not run and the
                // list stays empty.
                for (int i = 0; i < loginAttemptInfoCount; i++)
                {
                    loginAttemptInfoList.Add(new User.UserLoginInfo(Marshal.ReadIntPtr(loginAttemptInfoArray + i * Marshal.SizeOf<IntPtr>(loginAttemptInfoArray))));
                }
                // Endpoint behaviors go through the same flatten-and-wrap steps, producing
                // Property wrappers.
                List<Property> endpointBehaviorList = new List<Property>();
                int endpointBehaviorCount = 0;
                IntPtr endpointBehaviorArray = User.TenantCapabilities.DalmevelTenantCapabilitiesGetendpointBehaviorArrayNative(User.TenantCapabilities.DalmevelTenantCapabilitiesGetendpointBehaviorNative(this.objPtr), ref endpointBehaviorCount);
                for (int j = 0; j < endpointBehaviorCount; j++)
                {
                    endpointBehaviorList.Add(new Property(Marshal.ReadIntPtr(endpointBehaviorArray + j * Marshal.SizeOf<IntPtr>(endpointBehaviorArray))));
                }
                // Each string read below is copied into a managed string as it is assigned, so
                // these fields keep their values independently of later native changes.
                this.LoginAttemptInfo = loginAttemptInfoList;
                this.WSGMicroserviceAddress = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.TenantCapabilities.DalmevelTenantCapabilitiesGetWSGMicroserviceAddressNative(this.objPtr));
                this.changePasswordUrl = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.TenantCapabilities.DalmevelTenantCapabilitiesGetchangePasswordUrlNative(this.objPtr));
                this.endpointBehavior = endpointBehaviorList;
                this.isClientSideRoomModerationEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisClientSideRoomModerationEnabledNative(this.objPtr);
                this.isCreatePublicRoomEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisCreatePublicRoomEnabledNative(this.objPtr);
                this.isGuestEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisGuestEnabledNative(this.objPtr);
                this.isLoginBannerEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisLoginBannerEnabledNative(this.objPtr);
                this.isOpusAudioEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisOpusAudioEnabledNative(this.objPtr);
                this.isPersonalRoomEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisPersonalRoomEnabledNative(this.objPtr);
                this.isPrivateChatEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisPrivateChatEnabledNative(this.objPtr);
                this.isPublicChatEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisPublicChatEnabledNative(this.objPtr);
                this.isRoomModerationEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisRoomModerationEnabledNative(this.objPtr);
                this.isScheduledRoomEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisScheduledRoomEnabledNative(this.objPtr);
                this.isSdk220Enabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisSdk220EnabledNative(this.objPtr);
                this.isTestCallEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisTestCallEnabledNative(this.objPtr);
                this.isTytoCareEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisTytoCareEnabledNative(this.objPtr);
                this.isWSGMicroserviceEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisWSGMicroserviceEnabledNative(this.objPtr);
                this.isWelcomeBannerEnabled = User.TenantCapabilities.DalmevelTenantCapabilitiesGetisWelcomeBannerEnabledNative(this.objPtr);
                this.loginBannerData = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.TenantCapabilities.DalmevelTenantCapabilitiesGetloginBannerDataNative(this.objPtr));
                this.maximumRoomPinLength = User.TenantCapabilities.DalmevelTenantCapabilitiesGetmaximumRoomPinLengthNative(this.objPtr);
                this.minimumRoomPinLength = User.TenantCapabilities.DalmevelTenantCapabilitiesGetminimumRoomPinLengthNative(this.objPtr);
                this.welcomeBannerData = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.TenantCapabilities.DalmevelTenantCapabilitiesGetwelcomeBannerDataNative(this.objPtr));
                // Each Free call receives the block and the count that its own Array call
                // reported. The wrappers built above hold entry pointers read out of these blocks,
                // not the blocks themselves.
                User.TenantCapabilities.DalmevelTenantCapabilitiesFreeendpointBehaviorArrayNative(endpointBehaviorArray, endpointBehaviorCount);
                User.TenantCapabilities.DalmevelTenantCapabilitiesFreeLoginAttemptInfoArrayNative(loginAttemptInfoArray, loginAttemptInfoCount);
            }
        }

        /// <summary>
        /// Members take implicit values from 0 in declaration order, and those numbers are what
        /// cross the native boundary. Inserting or reordering members would therefore change the
        /// meaning of every later value. Here Guest is 0 and Cac is 7.
        /// </summary>
        public enum UserAuthType
        {
            UserauthtypeGuest,
            UserauthtypePassword,
            UserauthtypeAccessToken,
            UserauthtypeRefreshToken,
            UserauthtypeProvisionToken,
            UserauthtypeFacebook,
            UserauthtypeSaml,
            UserauthtypeCac
        }

        /// <summary>
        /// Outcome passed to ICreateCall.OnCallCreated. OK is 0, and the local and remote
        /// miscellaneous errors are 3 and 4.
        /// </summary>
        public enum UserCallCreateResult
        {
            UsercallcreateresultOK,
            UsercallcreateresultNoResponse,
            UsercallcreateresultNotAllowed,
            UsercallcreateresultMiscLocalError,
            UsercallcreateresultMiscRemoteError
        }

        /// <summary>
        /// Reason passed to ILogin.OnConnectionStatusChanged. Values run from 0 (OK) to 6
        /// (ConnectionError).
        /// </summary>
        public enum UserConnectionStatusChangedReason
        {
            UserconnectionstatuschangedreasonOK,
            UserconnectionstatuschangedreasonLostContactWithServer,
            UserconnectionstatuschangedreasonNoCommunicationWithServer,
            UserconnectionstatuschangedreasonNoValidNetworkInterfaces,
            UserconnectionstatuschangedreasonNetworkInterfaceChanged,
            UserconnectionstatuschangedreasonMiscNetworkError,
            UserconnectionstatuschangedreasonConnectionError
        }

        /// <summary>
        /// Outcome passed to IGetAuthTypes.OnAuthTypes. It has 12 members valued 0 to 11, with
        /// TlsFailed at 6 and NoValidNetworkInterface last at 11.
        /// </summary>
        public enum UserGetAuthTypesResult
        {
            UsergetauthtypesresultOK,
            UsergetauthtypesresultConnectionFailed,
            UsergetauthtypesresultConnectionLost,
            UsergetauthtypesresultConnectionTimeout,
            UsergetauthtypesresultNoResponse,
            UsergetauthtypesresultWebProxyAuthenticationFailed,
            UsergetauthtypesresultTlsFailed,
            UsergetauthtypesresultServiceUnavailable,
            UsergetauthtypesresultMiscLocalError,
            UsergetauthtypesresultMiscRemoteError,
            UsergetauthtypesresultUnSupportedTenantVersion,
            UsergetauthtypesresultNoValidNetworkInterface
        }

        /// <summary>
        /// Outcome passed to IGetContact.OnGetContactResult, from 0 (OK) to 4 (MiscRemoteError).
        /// </summary>
        public enum UserGetContactResult
        {
            UsergetcontactresultOK,
            UsergetcontactresultNoResponse,
            UsergetcontactresultUnauthorized,
            UsergetcontactresultMiscLocalError,
            UsergetcontactresultMiscRemoteError
        }

        /// <summary>
        /// Outcome passed to ILogin.OnLoginComplete. It has 19 members valued 0 to 18, so
        /// InvalidPassword arrives as 7 and CertificateVerificationFailed as 16.
        /// </summary>
        public enum UserLoginResult
        {
            UserloginresultOK,
            UserloginresultConnectionFailed,
            UserloginresultConnectionLost,
            UserloginresultConnectionTimeout,
            UserloginresultNoResponse,
            UserloginresultTerminated,
            UserloginresultInvalidUser,
            UserloginresultInvalidPassword,
            UserloginresultMiscAuthError,
            UserloginresultCancelled,
            UserloginresultMiscError,
            UserloginresultWebProxyAuthenticationRequired,
            UserloginresultServiceUnavailable,
            UserloginresultRoomIsFull,
            UserloginresultRoomIsDisabled,
            UserloginresultTlsFailed,
            UserloginresultCertificateVerificationFailed,
            UserloginresultUnsupportedTenantVersion,
            UserloginresultNoValidNetworkInterface
        }

        /// <summary>
        /// Reason passed to ILogin.OnLoggedOut. It has 20 members, so LoggedInElsewhere arrives as
        /// 6 and EpClientStartFailure as 19.
        /// </summary>
        public enum UserLogoutReason
        {
            UserlogoutreasonLoggedOut,
            UserlogoutreasonConnectionLost,
            UserlogoutreasonConnectionTimeout,
            UserlogoutreasonNoResponse,
            UserlogoutreasonTerminated,
            UserlogoutreasonMiscError,
            UserlogoutreasonLoggedInElsewhere,
            UserlogoutreasonNetworkInterfaceChanged,
            UserlogoutreasonOutOfLicenses,
            UserlogoutreasonEpClientBadConnection,
            UserlogoutreasonEpClientBadVersion,
            UserlogoutreasonEpClientBadSessionId,
            UserlogoutreasonEpClientBadComms,
            UserlogoutreasonEpClientRebootRequested,
            UserlogoutreasonEpClientShutdownRequested,
            UserlogoutreasonEpClientRestartRequested,
            UserlogoutreasonEpClientInternalError,
            UserlogoutreasonEndpointNotBound,
            UserlogoutreasonInvalidAuth,
            UserlogoutreasonEpClientStartFailure
        }

        /// <summary>
        /// Outcome passed to ICreateRoomFromId.OnRoomCreated by every room-creating method.
        /// DuplicateName is 6 and NotSupported is 8.
        /// </summary>
        public enum UserRoomCreateResult
        {
            UserroomcreateresultOK,
            UserroomcreateresultNoResponse,
            UserroomcreateresultNotFound,
            UserroomcreateresultUnauthorized,
            UserroomcreateresultMiscLocalError,
            UserroomcreateresultMiscRemoteError,
            UserroomcreateresultDuplicateName,
            UserroomcreateresultLimitReached,
            UserroomcreateresultNotSupported
        }

        /// <summary>
        /// Written as 4-byte integers into the field-set block of AdvancedSearchUsers: UID as 0,
        /// EMAIL as 1, NAME as 2, TELNO as 3.
        /// </summary>
        public enum UserSearchField
        {
            UsersearchfieldUID,
            UsersearchfieldEMAIL,
            UsersearchfieldNAME,
            UsersearchfieldTELNO
        }

        /// <summary>
        /// Status shared by the room and user search callbacks and by the favorite and recent room
        /// results. OK is 0 and NoRecords is 1.
        /// </summary>
        public enum UserSearchResult
        {
            UsersearchresultOK,
            UsersearchresultNoRecords,
            UsersearchresultNoResponse,
            UsersearchresultMiscLocalError,
            UsersearchresultMiscRemoteError
        }

        /// <summary>
        /// Values run from 0 (Idle) to 4 (RequestingAuthenticationTypes), with LoggedIn at 2 and
        /// Reconnecting at 3.
        /// </summary>
        public enum UserState
        {
            UserstateIdle,
            UserstateLoggingIn,
            UserstateLoggedIn,
            UserstateReconnecting,
            UserstateRequestingAuthenticationTypes
        }

        /// <summary>
        /// Tells ILogin.OnTokenReceived which kind of token arrived: 0 for a refresh token, 1 for
        /// an access token.
        /// </summary>
        public enum UserTokenType
        {
            UsertokentypeRefreshToken,
            UsertokentypeAccessToken
        }

        /// <summary>
        /// Written as 4-byte integers into the field-set block of AdvancedSearchRooms, so Name goes
        /// out as 5 and NonMembers as 9.
        /// </summary>
        public enum RoomSearchField
        {
            RoomsearchfieldOwner,
            RoomsearchfieldAdmin,
            RoomsearchfieldModerator,
            RoomsearchfieldMember,
            RoomsearchfieldUser,
            RoomsearchfieldName,
            RoomsearchfieldSubject,
            RoomsearchfieldType,
            RoomsearchfieldPublic,
            RoomsearchfieldNonMembers
        }

        /// <summary>
        /// Written the same way into the relations block: AND as 0, OR as 1.
        /// </summary>
        public enum RoomSearchFieldRelation
        {
            RoomsearchfieldrelationAND,
            RoomsearchfieldrelationOR
        }

        /// <summary>
        /// Native callback signatures, all cdecl. The first argument of each is the native user
        /// pointer, which the matching static handler maps back to a managed User. The other IntPtr
        /// arguments carry native objects or strings that the handler wraps or converts.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnAuthTypes(IntPtr u, User.UserGetAuthTypesResult result, IntPtr authTypes);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnAuthTypesWebProxyCredentialsRequest(IntPtr u, IntPtr webProxyAddress);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnCallCreated(IntPtr u, IntPtr call, User.UserCallCreateResult result, IntPtr createToken);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnCallCreatedByInvite(IntPtr u, IntPtr call, IntPtr inviter);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnConnectionStatusChanged(IntPtr u, User.UserConnectionStatusChangedReason reason);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnFavoriteRoomResults(IntPtr u, User.UserSearchResult searchResult, IntPtr roomInfo);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnGetContactResult(IntPtr u, IntPtr contact, User.UserGetContactResult result);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnGetLicenseKey(IntPtr u, IntPtr licenseKey);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnLicenseReceived(IntPtr u, IntPtr licenseKey);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnLoggedOut(IntPtr u, User.UserLogoutReason reason);

        /// <summary>
        /// The secure flag and the capabilities pointer arrive with the login result. The handler
        /// turns the pointer into a TenantCapabilities snapshot before it calls the listener.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnLoginComplete(IntPtr u, User.UserLoginResult result, bool secure, IntPtr capabilities);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnPasswordResetUrl(IntPtr u, IntPtr passwordResetUrl);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnRecentRoomResults(IntPtr u, User.UserSearchResult searchResult, IntPtr roomInfo);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnRemoveRosterContact(IntPtr u, IntPtr uri);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnRoomCreated(IntPtr u, IntPtr room, User.UserRoomCreateResult result, IntPtr createToken);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnRoomCreatedByInvite(IntPtr u, IntPtr room, IntPtr inviter, IntPtr message);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnRoomInviteCancelled(IntPtr u, IntPtr roomInfo, IntPtr message);

        /// <summary>
        /// numRecords is a 64-bit count that is forwarded unchanged. The size of the list the
        /// handler builds comes from the flattened array instead.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnRoomSearchResults(IntPtr u, IntPtr searchText, User.UserSearchResult searchResult, IntPtr roomInfo, ulong numRecords);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnTokenReceived(IntPtr u, IntPtr token, User.UserTokenType tokenType);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnUpdateRosterContact(IntPtr u, IntPtr contact);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnUpdateSelf(IntPtr u, IntPtr contact);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnUserSearchResults(IntPtr u, IntPtr searchText, User.UserSearchResult searchResult, IntPtr contacts, ulong numRecords);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OnWebProxyCredentialsRequest(IntPtr u, IntPtr webProxyAddress);

        /// <summary>
        /// Set once Dispose has run, so a second Dispose, or the finalizer after an explicit
        /// Dispose, does nothing.
        /// </summary>
        private bool disposed;
        private const string importLib = "libEvdaFen";
        /// <summary>
        /// The native user object. Every instance method passes it as the first argument of its
        /// import.
        /// </summary>
        private IntPtr objPtr;
        /// <summary>
        /// Weak handle to this wrapper, stored in the native object's user data. Being weak, it
        /// does not keep the User alive, so callers must hold their own reference for as long as
        /// callbacks are expected.
        /// </summary>
        private GCHandle userDataHandle;
        /// <summary>
        /// Delegate instances given to native code as function pointers. Holding them in fields
        /// keeps them reachable by the garbage collector for as long as this User is. Each request
        /// method creates a fresh instance and overwrites the previous one.
        /// </summary>
        private User.OnAuthTypes _mOnAuthTypes;
        private User.OnAuthTypesWebProxyCredentialsRequest _mOnAuthTypesWebProxyCredentialsRequest;
        private User.OnCallCreated _mOnCallCreated;
        private User.OnCallCreatedByInvite _mOnCallCreatedByInvite;
        private User.OnConnectionStatusChanged _mOnConnectionStatusChanged;
        private User.OnFavoriteRoomResults _mOnFavoriteRoomResults;
        private User.OnGetContactResult _mOnGetContactResult;
        private User.OnGetLicenseKey _mOnGetLicenseKey;
        private User.OnLicenseReceived _mOnLicenseReceived;
        private User.OnLoggedOut _mOnLoggedOut;
        private User.OnLoginComplete _mOnLoginComplete;
        private User.OnPasswordResetUrl _mOnPasswordResetUrl;
        private User.OnRecentRoomResults _mOnRecentRoomResults;
        private User.OnRemoveRosterContact _mOnRemoveRosterContact;
        private User.OnRoomCreated _mOnRoomCreated;
        private User.OnRoomCreatedByInvite _mOnRoomCreatedByInvite;
        private User.OnRoomInviteCancelled _mOnRoomInviteCancelled;
        private User.OnRoomSearchResults _mOnRoomSearchResults;
        private User.OnTokenReceived _mOnTokenReceived;
        private User.OnUpdateRosterContact _mOnUpdateRosterContact;
        private User.OnUpdateSelf _mOnUpdateSelf;
        private User.OnUserSearchResults _mOnUserSearchResults;
        private User.OnWebProxyCredentialsRequest _mOnWebProxyCredentialsRequest;
        /// <summary>
        /// Listener slots read by the static handlers. One slot can serve several methods: every
        /// room-creation call shares the ICreateRoomFromId slot and every room search shares
        /// IAdvancedSearchRooms. The listener passed most recently therefore receives every later
        /// result of that kind.
        /// </summary>
        private User.IAdvancedSearchRooms _mIAdvancedSearchRooms;
        private User.IAdvancedSearchUsers _mIAdvancedSearchUsers;
        private User.ICreateCall _mICreateCall;
        private User.ICreateRoomFromId _mICreateRoomFromId;
        private User.IGetAuthTypes _mIGetAuthTypes;
        private User.IGetContact _mIGetContact;
        private User.IGetFavoriteRooms _mIGetFavoriteRooms;
        private User.IGetPasswordResetUrl _mIGetPasswordResetUrl;
        private User.IGetRecentRooms _mIGetRecentRooms;
        private User.ILogin _mILogin;
        private User.IRegisterCallEventListener _mIRegisterCallEventListener;
        private User.IRegisterContactEventListener _mIRegisterContactEventListener;
        private User.IRegisterLicenseEventListener _mIRegisterLicenseEventListener;
        private User.IRegisterRoomEventListener _mIRegisterRoomEventListener;

        /// <summary>
        /// Receives results from AdvancedSearchRooms and from all six simple room searches.
        /// searchText is the text native code reports back with the results.
        /// </summary>
        public interface IAdvancedSearchRooms
        {
            void OnRoomSearchResults(string searchText, User.UserSearchResult searchResult, List<RoomInfo> roomInfo, ulong numRecords);
        }

        /// <summary>
        /// Receives results from both AdvancedSearchUsers and SearchUsers, which share one listener
        /// slot.
        /// </summary>
        public interface IAdvancedSearchUsers
        {
            void OnUserSearchResults(string searchText, User.UserSearchResult searchResult, List<ContactInfo> contacts, ulong numRecords);
        }

        /// <summary>
        /// Receives the outcome of CreateCall. The Call is null when native code reports a zero
        /// call pointer.
        /// </summary>
        public interface ICreateCall
        {
            void OnCallCreated(Call call, User.UserCallCreateResult result, string createToken);
        }

        /// <summary>
        /// Receives results from every room-creating method: FromId, FromKey, WithId, scheduled,
        /// test-call and topic rooms, and conversation rooms.
        /// </summary>
        public interface ICreateRoomFromId
        {
            void OnRoomCreated(Room room, User.UserRoomCreateResult result, string createToken);
        }

        /// <summary>
        /// Both methods serve one GetAuthTypes request: one delivers the result list, the other
        /// asks for web proxy credentials.
        /// </summary>
        public interface IGetAuthTypes
        {
            void OnAuthTypes(User.UserGetAuthTypesResult result, List<User.UserAuthenticationInfo> authTypes);

            void OnAuthTypesWebProxyCredentialsRequest(string webProxyAddress);
        }

        public interface IGetContact
        {
            void OnGetContactResult(Contact contact, User.UserGetContactResult result);
        }

        public interface IGetFavoriteRooms
        {
            void OnFavoriteRoomResults(User.UserSearchResult searchResult, List<RoomInfo> roomInfo);
        }

        public interface IGetPasswordResetUrl
        {
            void OnPasswordResetUrl(string passwordResetUrl);
        }

        public interface IGetRecentRooms
        {
            void OnRecentRoomResults(User.UserSearchResult searchResult, List<RoomInfo> roomInfo);
        }

        /// <summary>
        /// One listener serves all seven login methods. Its callbacks for logout, connection
        /// changes, tokens and proxy credentials can keep arriving after OnLoginComplete, as long
        /// as native code invokes them.
        /// </summary>
        public interface ILogin
        {
            void OnLoginComplete(User.UserLoginResult result, bool secure, User.TenantCapabilities capabilities);

            void OnLoggedOut(User.UserLogoutReason reason);

            void OnConnectionStatusChanged(User.UserConnectionStatusChangedReason reason);

            void OnTokenReceived(string token, User.UserTokenType tokenType);

            void OnWebProxyCredentialsRequest(string webProxyAddress);
        }

        public interface IRegisterCallEventListener
        {
            void OnCallCreatedByInvite(Call call, Contact inviter);
        }

        /// <summary>
        /// Registered as a set by RegisterContactEventListener. OnRemoveRosterContact gets only the
        /// contact's uri string, while the two update callbacks get Contact wrappers.
        /// </summary>
        public interface IRegisterContactEventListener
        {
            void OnUpdateSelf(Contact contact);

            void OnUpdateRosterContact(Contact contact);

            void OnRemoveRosterContact(string uri);
        }

        /// <summary>
        /// Both receive the license key as a managed string converted from the native callback
        /// argument.
        /// </summary>
        public interface IRegisterLicenseEventListener
        {
            void OnLicenseReceived(string licenseKey);

            void OnGetLicenseKey(string licenseKey);
        }

        /// <summary>
        /// OnRoomCreatedByInvite gets a Room wrapper, reused if one is attached, and a new Contact
        /// for the inviter. OnRoomInviteCancelled gets a new RoomInfo wrapper.
        /// </summary>
        public interface IRegisterRoomEventListener
        {
            void OnRoomCreatedByInvite(Room room, Contact inviter, string message);

            void OnRoomInviteCancelled(RoomInfo roomInfo, string message);
        }

        /// <summary>
        /// Unlike the nested snapshot types, this returns the pointer without writing anything
        /// back.
        /// </summary>
        public IntPtr GetObjectPtr()
        {
            return this.objPtr;
        }

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserAddRosterContactNative(IntPtr u, IntPtr userId);

        /// <summary>
        /// Takes three native vectors and a search token. The callback pointer must stay callable
        /// until results arrive, which is why the delegate is also held in _mOnRoomSearchResults.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserAdvancedSearchRoomsNative(IntPtr u, IntPtr fieldSet, IntPtr fieldRelations, IntPtr fieldValues, IntPtr searchToken, uint index, uint pageSize, User.OnRoomSearchResults onRoomSearchResults);

        /// <summary>
        /// Loads size elements from a plain block into the vector obj. The enum, relation and
        /// string lists each have their own import of this shape.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserAdvancedSearchRoomsSetfieldSetArrayNative(IntPtr obj, IntPtr objArray, int size);

        /// <summary>
        /// Allocate and Deallocate pairs for native vectors. Each vector a method allocates is
        /// deallocated before that method returns.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserVectorDalmevelRoomSearchFieldAllocateNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserVectorDalmevelRoomSearchFieldDeallocateNative(IntPtr param);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserAdvancedSearchRoomsSetfieldRelationsArrayNative(IntPtr obj, IntPtr objArray, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserVectorDalmevelRoomSearchFieldRelationAllocateNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserVectorDalmevelRoomSearchFieldRelationDeallocateNative(IntPtr param);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserAdvancedSearchRoomsSetfieldValuesArrayNative(IntPtr obj, IntPtr objArray, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserVectorLmiStringAllocateNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserVectorLmiStringDeallocateNative(IntPtr param);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserAdvancedSearchUsersNative(IntPtr u, IntPtr fieldSet, IntPtr fieldValues, IntPtr searchToken, uint index, uint pageSize, User.OnUserSearchResults onUserSearchResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserAdvancedSearchUsersSetfieldSetArrayNative(IntPtr obj, IntPtr objArray, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserVectorDalmevelUserSearchFieldAllocateNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserVectorDalmevelUserSearchFieldDeallocateNative(IntPtr param);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserAdvancedSearchUsersSetfieldValuesArrayNative(IntPtr obj, IntPtr objArray, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserAllowSubscriberNative(IntPtr u, IntPtr userId);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserBlockSubscriberNative(IntPtr u, IntPtr userId);

        /// <summary>
        /// Takes the endpoint's native pointer, or zero when no endpoint is given.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserConstructNative(IntPtr endpoint);

        /// <summary>
        /// Creates a separate native user from an existing one; the IntPtr constructor uses it.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserConstructCopyNative(IntPtr other);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserCreateCallNative(IntPtr u, IntPtr userId, IntPtr createToken, User.OnCallCreated onCallCreated);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserCreateRoomFromIdNative(IntPtr u, IntPtr id, IntPtr createToken, User.OnRoomCreated onRoomCreated);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserCreateRoomFromKeyNative(IntPtr u, IntPtr roomKey, IntPtr createToken, User.OnRoomCreated onRoomCreated);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserCreateRoomWithIdNative(IntPtr u, IntPtr id, IntPtr createToken, User.OnRoomCreated onRoomCreated);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserCreateScheduledRoomNative(IntPtr u, IntPtr schedule, IntPtr createToken, User.OnRoomCreated onRoomCreated);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserCreateTestCallRoomNative(IntPtr u, IntPtr createToken, User.OnRoomCreated onRoomCreated);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserCreateTopicRoomNative(IntPtr u, IntPtr name, IntPtr description, IntPtr createToken, User.OnRoomCreated onRoomCreated);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserDestructNative(IntPtr obj);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserGetAuthTypesNative(IntPtr u, IntPtr host, uint port, IntPtr serviceType, User.OnAuthTypes onAuthTypes, User.OnAuthTypesWebProxyCredentialsRequest onWebProxyCredentialsRequest);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserGetContactNative(IntPtr u, IntPtr userId, User.OnGetContactResult onGetContactResult);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserGetConversationRoomNative(IntPtr u, IntPtr userIds, IntPtr createToken, User.OnRoomCreated onRoomCreated);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserGetConversationRoomSetuserIdsArrayNative(IntPtr obj, IntPtr objArray, int size);

        /// <summary>
        /// Fills the supplied contact vector and returns the native success flag.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserGetCurrentRosterNative(IntPtr u, IntPtr roster);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserGetCurrentRosterGetrosterArrayNative(IntPtr obj, ref int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserGetCurrentRosterFreerosterArrayNative(IntPtr obj, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserVectorDalmevelContactAllocateNative();

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserVectorDalmevelContactDeallocateNative(IntPtr param);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserGetEndpointNative(IntPtr u);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserGetFavoriteRoomsNative(IntPtr u, uint index, uint pageSize, User.OnFavoriteRoomResults onFavoriteRoomResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserGetIdNative(IntPtr u);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserGetPasswordResetUrlNative(IntPtr u, User.OnPasswordResetUrl onPasswordResetUrl);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserGetRecentRoomsNative(IntPtr u, uint index, uint pageSize, User.OnRecentRoomResults onRecentRoomResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserGetStatsNative(IntPtr r, IntPtr stats);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserGetWebProxyAddressNative(IntPtr u);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserInvalidateTokenOnLogoutNative(IntPtr user, bool invalidate);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserLoginNative(IntPtr u, IntPtr username, IntPtr password, IntPtr host, uint port, IntPtr serviceType, User.OnLoginComplete onLoginComplete, User.OnLoggedOut onLoggedOut, User.OnConnectionStatusChanged onConnectionStatusChanged, User.OnTokenReceived onTokenReceived, User.OnWebProxyCredentialsRequest onWebProxyCredentialsRequest);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserLoginAsGuestNative(IntPtr u, IntPtr displayName, IntPtr roomKey, IntPtr host, uint port, IntPtr serviceType, User.OnLoginComplete onLoginComplete, User.OnLoggedOut onLoggedOut, User.OnConnectionStatusChanged onConnectionStatusChanged, User.OnTokenReceived onTokenReceived, User.OnWebProxyCredentialsRequest onWebProxyCredentialsRequest);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserLoginWithAccessTokenNative(IntPtr u, IntPtr accessToken, IntPtr host, uint port, IntPtr serviceType, User.OnLoginComplete onLoginComplete, User.OnLoggedOut onLoggedOut, User.OnConnectionStatusChanged onConnectionStatusChanged, User.OnTokenReceived onTokenReceived, User.OnWebProxyCredentialsRequest onWebProxyCredentialsRequest);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserLoginWithCACNative(IntPtr u, IntPtr certificate, IntPtr host, uint port, IntPtr serviceType, User.OnLoginComplete onLoginComplete, User.OnLoggedOut onLoggedOut, User.OnConnectionStatusChanged onConnectionStatusChanged, User.OnTokenReceived onTokenReceived, User.OnWebProxyCredentialsRequest onWebProxyCredentialsRequest);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserLoginWithRefreshTokenNative(IntPtr u, IntPtr refreshToken, IntPtr host, uint port, IntPtr serviceType, User.OnLoginComplete onLoginComplete, User.OnLoggedOut onLoggedOut, User.OnConnectionStatusChanged onConnectionStatusChanged, User.OnTokenReceived onTokenReceived, User.OnWebProxyCredentialsRequest onWebProxyCredentialsRequest);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserLoginWithSAMLNative(IntPtr u, IntPtr key, IntPtr host, uint port, IntPtr serviceType, User.OnLoginComplete onLoginComplete, User.OnLoggedOut onLoggedOut, User.OnConnectionStatusChanged onConnectionStatusChanged, User.OnTokenReceived onTokenReceived, User.OnWebProxyCredentialsRequest onWebProxyCredentialsRequest);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserLoginWithTenantTokenNative(IntPtr u, IntPtr provisionToken, IntPtr host, uint port, IntPtr serviceType, User.OnLoginComplete onLoginComplete, User.OnLoggedOut onLoggedOut, User.OnConnectionStatusChanged onConnectionStatusChanged, User.OnTokenReceived onTokenReceived, User.OnWebProxyCredentialsRequest onWebProxyCredentialsRequest);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserLogoutNative(IntPtr user);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserPauseUpdateNotificationNative(IntPtr u, bool pauseUpdateNotification);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserRegisterCallEventListenerNative(IntPtr u, User.OnCallCreatedByInvite onCallCreatedByInvite);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserRegisterContactEventListenerNative(IntPtr u, User.OnUpdateSelf onUpdateSelf, User.OnUpdateRosterContact onUpdateRosterContact, User.OnRemoveRosterContact onRemoveRosterContact);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserRegisterLicenseEventListenerNative(IntPtr u, User.OnLicenseReceived onLicenseReceived, User.OnGetLicenseKey onGetLicenseKey);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserRegisterRoomEventListenerNative(IntPtr u, User.OnRoomCreatedByInvite onRoomCreatedByInvite, User.OnRoomInviteCancelled onRoomInviteCancelled);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserRemoveRosterContactNative(IntPtr u, IntPtr userId);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserSearchConversationRoomsNative(IntPtr u, IntPtr searchText, uint index, uint pageSize, User.OnRoomSearchResults onRoomSearchResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserSearchRoomsNative(IntPtr u, IntPtr searchText, uint index, uint pageSize, User.OnRoomSearchResults onRoomSearchResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserSearchRoomsWithNameNative(IntPtr u, IntPtr searchText, uint index, uint pageSize, User.OnRoomSearchResults onRoomSearchResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserSearchRoomsWithOwnerNative(IntPtr u, IntPtr searchText, uint index, uint pageSize, User.OnRoomSearchResults onRoomSearchResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserSearchRoomsWithSubjectNative(IntPtr u, IntPtr searchText, uint index, uint pageSize, User.OnRoomSearchResults onRoomSearchResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserSearchTopicRoomsNative(IntPtr u, IntPtr searchText, uint index, uint pageSize, User.OnRoomSearchResults onRoomSearchResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserSearchUsersNative(IntPtr u, IntPtr searchText, uint index, uint pageSize, User.OnUserSearchResults onUserSearchResults);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserSetCANative(IntPtr u, IntPtr ca, IntPtr caFilePath, IntPtr caDir);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserSetDisplayNameNative(IntPtr u, IntPtr displayName);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserSetTCPTransportNative(IntPtr u, bool enable);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserSetUDPTransportNative(IntPtr u, bool enable);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserSetWebProxyAddressCredentialsNative(IntPtr u, IntPtr proxyAddress, IntPtr username, IntPtr password);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserSetWebProxyTransportNative(IntPtr u, bool enable);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void DalmevelUserSetWebProxyTransportAddressNative(IntPtr u, IntPtr name, uint port);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserUnregisterCallEventListenerNative(IntPtr u);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserUnregisterContactEventListenerNative(IntPtr u);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserUnregisterLicenseEventListenerNative(IntPtr u);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserUnregisterRoomEventListenerNative(IntPtr u);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool DalmevelUserUpdatePresenceNative(IntPtr u, [MarshalAs(UnmanagedType.I4)] Contact.ContactPresenceState state, IntPtr status);

        /// <summary>
        /// Reads the slot that holds the GCHandle set by the constructors. Zero means no managed
        /// wrapper is attached to that native user.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelUserGetUserDataNative(IntPtr obj);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelUserSetUserDataNative(IntPtr obj, IntPtr userData);

        /// <summary>
        /// Flatten and free imports for the authentication-type list delivered to OnAuthTypes. The
        /// handler frees the block with the same count it received.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnAuthTypesGetauthTypesArrayNative(IntPtr obj, ref int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnAuthTypesFreeauthTypesArrayNative(IntPtr obj, int size);

        /// <summary>
        /// Each CStr import turns a native string argument of a callback into a character pointer
        /// that the UTF-8 marshaler can read.
        /// </summary>
        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnAuthTypesWebProxyCredentialsRequestGetwebProxyAddressCStr(IntPtr webProxyAddress);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnCallCreatedGetcreateTokenCStr(IntPtr createToken);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnFavoriteRoomResultsGetroomInfoArrayNative(IntPtr obj, ref int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnFavoriteRoomResultsFreeroomInfoArrayNative(IntPtr obj, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnGetLicenseKeyGetlicenseKeyCStr(IntPtr licenseKey);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnLicenseReceivedGetlicenseKeyCStr(IntPtr licenseKey);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnPasswordResetUrlGetpasswordResetUrlCStr(IntPtr passwordResetUrl);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnRecentRoomResultsGetroomInfoArrayNative(IntPtr obj, ref int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnRecentRoomResultsFreeroomInfoArrayNative(IntPtr obj, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnRemoveRosterContactGeturiCStr(IntPtr uri);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnRoomCreatedGetcreateTokenCStr(IntPtr createToken);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnRoomSearchResultsGetroomInfoArrayNative(IntPtr obj, ref int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnRoomSearchResultsFreeroomInfoArrayNative(IntPtr obj, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnTokenReceivedGettokenCStr(IntPtr token);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnUserSearchResultsGetcontactsArrayNative(IntPtr obj, ref int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnUserSearchResultsFreecontactsArrayNative(IntPtr obj, int size);

        [DllImport(importLib, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DalmevelUserOnWebProxyCredentialsRequestGetwebProxyAddressCStr(IntPtr webProxyAddress);

        /// <summary>
        /// Creates the native user, then allocates the weak handle and stores it as user data, so
        /// later callbacks for this object resolve to this instance. A null endpoint is passed as a
        /// zero pointer.
        /// </summary>
        public User(Endpoint endpoint)
        {
            this.objPtr = User.DalmevelUserConstructNative((endpoint != null) ? endpoint.GetObjectPtr() : IntPtr.Zero);
            this.userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            User.DalmevelUserSetUserDataNative(this.objPtr, GCHandle.ToIntPtr(this.userDataHandle));
        }

        /// <summary>
        /// Wraps a native copy of other, not other itself, and attaches a new handle to that copy.
        /// The handlers use this when a callback's user pointer has no wrapper attached; the new
        /// wrapper starts with every listener slot empty.
        /// </summary>
        public User(IntPtr other)
        {
            this.objPtr = User.DalmevelUserConstructCopyNative(other);
            this.userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            User.DalmevelUserSetUserDataNative(this.objPtr, GCHandle.ToIntPtr(this.userDataHandle));
        }

        /// <summary>
        /// Runs only when Dispose was not called, and releases the same native resources.
        /// </summary>
        ~User()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Suppressing finalization after the explicit release keeps the finalizer from running
        /// Dispose a second time.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the native user data before it frees the handle and destroys the object, so a
        /// callback arriving in between reads zero instead of a freed handle. A zero objPtr skips
        /// the native steps, and the flag makes repeated calls do nothing.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.objPtr != IntPtr.Zero)
                {
                    User.DalmevelUserSetUserDataNative(this.objPtr, IntPtr.Zero);
                    this.userDataHandle.Free();
                    User.DalmevelUserDestructNative(this.objPtr);
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Typical single-string call. A null becomes an empty UTF-8 string, the buffer lives only
        /// for the native call, and the native success flag is returned.
        /// </summary>
        public bool AddRosterContact(string userId)
        {
            IntPtr nativeUserId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            bool result = User.DalmevelUserAddRosterContactNative(this.objPtr, nativeUserId);
            Marshal.FreeHGlobal(nativeUserId);
            return result;
        }

        /// <summary>
        /// Builds three native vectors (fields, relations, values) and a search token, starts the
        /// search, then releases everything before returning. Results come later through
        /// OnRoomSearchResultsDelegate to the listener stored here. The three lists must be
        /// non-null because their Count is read directly.
        /// </summary>
        public bool AdvancedSearchRooms(List<User.RoomSearchField> fieldSet, List<User.RoomSearchFieldRelation> fieldRelations, List<string> fieldValues, string searchToken, uint index, uint pageSize, User.IAdvancedSearchRooms _iIAdvancedSearchRooms)
        {
            this._mIAdvancedSearchRooms = _iIAdvancedSearchRooms;
            this._mOnRoomSearchResults = new User.OnRoomSearchResults(User.OnRoomSearchResultsDelegate);
            // The vectors are what carry the lists into the search call. The temporary blocks that
            // fill them are freed before the search starts.
            IntPtr fieldSetVector = User.DalmevelUserVectorDalmevelRoomSearchFieldAllocateNative();
            IntPtr fieldRelationsVector = User.DalmevelUserVectorDalmevelRoomSearchFieldRelationAllocateNative();
            IntPtr fieldValuesVector = User.DalmevelUserVectorLmiStringAllocateNative();
            IntPtr nativeSearchToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchToken ?? string.Empty);
            // Sized for pointers but filled with 4-byte integers. For 3 fields in a 64-bit process
            // the block is 24 bytes and the values sit at offsets 0, 4 and 8.
            IntPtr fieldSetArray = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * fieldSet.Count);
            int fieldSetCount = 0;
            foreach (User.RoomSearchField field in fieldSet)
            {
                // Each enum goes out as its position, so RoomsearchfieldSubject is written as 6.
                Marshal.WriteInt32(fieldSetArray + fieldSetCount * Marshal.SizeOf<int>(), (int)field);
                fieldSetCount++;
            }
            User.DalmevelUserAdvancedSearchRoomsSetfieldSetArrayNative(fieldSetVector, fieldSetArray, fieldSetCount);
            Marshal.FreeHGlobal(fieldSetArray);
            // Relations use the same layout as the field set: one 4-byte integer per entry in a
            // pointer-sized block.
            IntPtr fieldRelationsArray = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * fieldRelations.Count);
            int fieldRelationsCount = 0;
            foreach (User.RoomSearchFieldRelation relation in fieldRelations)
            {
                Marshal.WriteInt32(fieldRelationsArray + fieldRelationsCount * Marshal.SizeOf<int>(), (int)relation);
                fieldRelationsCount++;
            }
            User.DalmevelUserAdvancedSearchRoomsSetfieldRelationsArrayNative(fieldRelationsVector, fieldRelationsArray, fieldRelationsCount);
            Marshal.FreeHGlobal(fieldRelationsArray);
            IntPtr fieldValuesArray = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * fieldValues.Count);
            int fieldValuesCount = 0;
            // Each value becomes its own UTF-8 buffer, and the block stores the buffer pointers.
            // Null values become empty strings.
            foreach (string fieldValue in fieldValues)
            {
                Marshal.WriteIntPtr(fieldValuesArray + fieldValuesCount * Marshal.SizeOf<IntPtr>(), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(fieldValue ?? string.Empty));
                fieldValuesCount++;
            }
            User.DalmevelUserAdvancedSearchRoomsSetfieldValuesArrayNative(fieldValuesVector, fieldValuesArray, fieldValuesCount);
            // The per-string buffers, and then the block, are freed right after the Set call and
            // before the search itself runs.
            for (int i = 0; i < fieldValuesCount; i++)
                Marshal.FreeHGlobal(Marshal.ReadIntPtr(fieldValuesArray + i * Marshal.SizeOf<IntPtr>()));
            Marshal.FreeHGlobal(fieldValuesArray);
            // Only the native flag comes back here; the results arrive through the callback.
            bool result = User.DalmevelUserAdvancedSearchRoomsNative(this.objPtr, fieldSetVector, fieldRelationsVector, fieldValuesVector, nativeSearchToken, index, pageSize, this._mOnRoomSearchResults);
            Marshal.FreeHGlobal(nativeSearchToken);
            // The vectors are deallocated after the search call returns, in reverse order of
            // allocation.
            User.DalmevelUserVectorLmiStringDeallocateNative(fieldValuesVector);
            User.DalmevelUserVectorDalmevelRoomSearchFieldRelationDeallocateNative(fieldRelationsVector);
            User.DalmevelUserVectorDalmevelRoomSearchFieldDeallocateNative(fieldSetVector);
            return result;
        }

        /// <summary>
        /// Same construction as AdvancedSearchRooms without the relations vector. Results reach the
        /// IAdvancedSearchUsers listener stored here, which SearchUsers also overwrites.
        /// </summary>
        public bool AdvancedSearchUsers(List<User.UserSearchField> fieldSet, List<string> fieldValues, string searchToken, uint index, uint pageSize, User.IAdvancedSearchUsers _iIAdvancedSearchUsers)
        {
            this._mIAdvancedSearchUsers = _iIAdvancedSearchUsers;
            this._mOnUserSearchResults = new User.OnUserSearchResults(User.OnUserSearchResultsDelegate);
            IntPtr fieldSetVector = User.DalmevelUserVectorDalmevelUserSearchFieldAllocateNative();
            IntPtr fieldValuesVector = User.DalmevelUserVectorLmiStringAllocateNative();
            IntPtr nativeSearchToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchToken ?? string.Empty);
            // Sized for pointers and filled with 4-byte UserSearchField values. For example, a
            // second entry of EMAIL is written as 1 at offset 4.
            IntPtr fieldSetArray = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * fieldSet.Count);
            int fieldSetCount = 0;
            foreach (User.UserSearchField field in fieldSet)
            {
                Marshal.WriteInt32(fieldSetArray + fieldSetCount * Marshal.SizeOf<int>(), (int)field);
                fieldSetCount++;
            }
            User.DalmevelUserAdvancedSearchUsersSetfieldSetArrayNative(fieldSetVector, fieldSetArray, fieldSetCount);
            Marshal.FreeHGlobal(fieldSetArray);
            IntPtr fieldValuesArray = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * fieldValues.Count);
            int fieldValuesCount = 0;
            foreach (string fieldValue in fieldValues)
            {
                Marshal.WriteIntPtr(fieldValuesArray + fieldValuesCount * Marshal.SizeOf<IntPtr>(), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(fieldValue ?? string.Empty));
                fieldValuesCount++;
            }
            // The string buffers and their block are released right after the vector is filled.
            User.DalmevelUserAdvancedSearchUsersSetfieldValuesArrayNative(fieldValuesVector, fieldValuesArray, fieldValuesCount);
            for (int i = 0; i < fieldValuesCount; i++)
                Marshal.FreeHGlobal(Marshal.ReadIntPtr(fieldValuesArray + i * Marshal.SizeOf<IntPtr>()));
            Marshal.FreeHGlobal(fieldValuesArray);
            bool result = User.DalmevelUserAdvancedSearchUsersNative(this.objPtr, fieldSetVector, fieldValuesVector, nativeSearchToken, index, pageSize, this._mOnUserSearchResults);
            Marshal.FreeHGlobal(nativeSearchToken);
            User.DalmevelUserVectorLmiStringDeallocateNative(fieldValuesVector);
            User.DalmevelUserVectorDalmevelUserSearchFieldDeallocateNative(fieldSetVector);
            return result;
        }

        /// <summary>
        /// Same single-string pattern as AddRosterContact; only the imported function differs.
        /// </summary>
        public bool AllowSubscriber(string userId)
        {
            IntPtr nativeUserId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            bool result = User.DalmevelUserAllowSubscriberNative(this.objPtr, nativeUserId);
            Marshal.FreeHGlobal(nativeUserId);
            return result;
        }

        /// <summary>
        /// Same single-string pattern; a null id is sent as an empty string.
        /// </summary>
        public bool BlockSubscriber(string userId)
        {
            IntPtr nativeUserId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            bool result = User.DalmevelUserBlockSubscriberNative(this.objPtr, nativeUserId);
            Marshal.FreeHGlobal(nativeUserId);
            return result;
        }

        /// <summary>
        /// The listener and a fresh delegate are stored before the native call, so even a callback
        /// that fires during the call finds them. The user id and token buffers are freed once the
        /// call returns.
        /// </summary>
        public bool CreateCall(string userId, string createToken, User.ICreateCall _iICreateCall)
        {
            this._mICreateCall = _iICreateCall;
            this._mOnCallCreated = new User.OnCallCreated(User.OnCallCreatedDelegate);
            IntPtr nativeUserId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            IntPtr nativeCreateToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(createToken ?? string.Empty);
            bool result = User.DalmevelUserCreateCallNative(this.objPtr, nativeUserId, nativeCreateToken, this._mOnCallCreated);
            Marshal.FreeHGlobal(nativeCreateToken);
            Marshal.FreeHGlobal(nativeUserId);
            return result;
        }

        /// <summary>
        /// Writes the shared room-creation listener slot. A later room-creation call of any kind
        /// replaces it, and results still pending then go to the newer listener.
        /// </summary>
        public bool CreateRoomFromId(string id, string createToken, User.ICreateRoomFromId _iICreateRoomFromId)
        {
            this._mICreateRoomFromId = _iICreateRoomFromId;
            this._mOnRoomCreated = new User.OnRoomCreated(User.OnRoomCreatedDelegate);
            IntPtr nativeId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(id ?? string.Empty);
            IntPtr nativeCreateToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(createToken ?? string.Empty);
            bool result = User.DalmevelUserCreateRoomFromIdNative(this.objPtr, nativeId, nativeCreateToken, this._mOnRoomCreated);
            Marshal.FreeHGlobal(nativeCreateToken);
            Marshal.FreeHGlobal(nativeId);
            return result;
        }

        /// <summary>
        /// Differs from CreateRoomFromId only in the import and the key argument; it uses the same
        /// listener slot and handler.
        /// </summary>
        public bool CreateRoomFromKey(string roomKey, string createToken, User.ICreateRoomFromId _iICreateRoomFromId)
        {
            this._mICreateRoomFromId = _iICreateRoomFromId;
            this._mOnRoomCreated = new User.OnRoomCreated(User.OnRoomCreatedDelegate);
            IntPtr nativeRoomKey = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(roomKey ?? string.Empty);
            IntPtr nativeCreateToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(createToken ?? string.Empty);
            bool result = User.DalmevelUserCreateRoomFromKeyNative(this.objPtr, nativeRoomKey, nativeCreateToken, this._mOnRoomCreated);
            Marshal.FreeHGlobal(nativeCreateToken);
            Marshal.FreeHGlobal(nativeRoomKey);
            return result;
        }

        /// <summary>
        /// Same shape again, with its own import; the result reaches the shared room-creation
        /// listener.
        /// </summary>
        public bool CreateRoomWithId(string id, string createToken, User.ICreateRoomFromId _iICreateRoomFromId)
        {
            this._mICreateRoomFromId = _iICreateRoomFromId;
            this._mOnRoomCreated = new User.OnRoomCreated(User.OnRoomCreatedDelegate);
            IntPtr nativeId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(id ?? string.Empty);
            IntPtr nativeCreateToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(createToken ?? string.Empty);
            bool result = User.DalmevelUserCreateRoomWithIdNative(this.objPtr, nativeId, nativeCreateToken, this._mOnRoomCreated);
            Marshal.FreeHGlobal(nativeCreateToken);
            Marshal.FreeHGlobal(nativeId);
            return result;
        }

        /// <summary>
        /// A null schedule is passed as a zero pointer; otherwise the schedule's own GetObjectPtr
        /// supplies the native object. Only the create token needs a temporary buffer.
        /// </summary>
        public bool CreateScheduledRoom(EventSchedule schedule, string createToken, User.ICreateRoomFromId _iICreateRoomFromId)
        {
            this._mICreateRoomFromId = _iICreateRoomFromId;
            this._mOnRoomCreated = new User.OnRoomCreated(User.OnRoomCreatedDelegate);
            IntPtr nativeCreateToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(createToken ?? string.Empty);
            bool result = User.DalmevelUserCreateScheduledRoomNative(this.objPtr, (schedule != null) ? schedule.GetObjectPtr() : IntPtr.Zero, nativeCreateToken, this._mOnRoomCreated);
            Marshal.FreeHGlobal(nativeCreateToken);
            return result;
        }

        /// <summary>
        /// Takes only the create token. The result reaches the shared room-creation listener.
        /// </summary>
        public bool CreateTestCallRoom(string createToken, User.ICreateRoomFromId _iICreateRoomFromId)
        {
            this._mICreateRoomFromId = _iICreateRoomFromId;
            this._mOnRoomCreated = new User.OnRoomCreated(User.OnRoomCreatedDelegate);
            IntPtr nativeCreateToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(createToken ?? string.Empty);
            bool result = User.DalmevelUserCreateTestCallRoomNative(this.objPtr, nativeCreateToken, this._mOnRoomCreated);
            Marshal.FreeHGlobal(nativeCreateToken);
            return result;
        }

        /// <summary>
        /// Three temporary buffers (name, description, token), each freed after the call.
        /// </summary>
        public bool CreateTopicRoom(string name, string description, string createToken, User.ICreateRoomFromId _iICreateRoomFromId)
        {
            this._mICreateRoomFromId = _iICreateRoomFromId;
            this._mOnRoomCreated = new User.OnRoomCreated(User.OnRoomCreatedDelegate);
            IntPtr nativeName = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(name ?? string.Empty);
            IntPtr nativeDescription = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(description ?? string.Empty);
            IntPtr nativeCreateToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(createToken ?? string.Empty);
            bool result = User.DalmevelUserCreateTopicRoomNative(this.objPtr, nativeName, nativeDescription, nativeCreateToken, this._mOnRoomCreated);
            Marshal.FreeHGlobal(nativeCreateToken);
            Marshal.FreeHGlobal(nativeDescription);
            Marshal.FreeHGlobal(nativeName);
            return result;
        }

        /// <summary>
        /// Stores one listener for two callbacks: the auth-type list and the proxy-credential
        /// request. Both delegates are kept in fields because native code receives both pointers in
        /// this one call.
        /// </summary>
        public bool GetAuthTypes(string host, uint port, string serviceType, User.IGetAuthTypes _iIGetAuthTypes)
        {
            this._mIGetAuthTypes = _iIGetAuthTypes;
            this._mOnAuthTypes = new User.OnAuthTypes(User.OnAuthTypesDelegate);
            this._mOnAuthTypesWebProxyCredentialsRequest = new User.OnAuthTypesWebProxyCredentialsRequest(User.OnAuthTypesWebProxyCredentialsRequestDelegate);
            IntPtr nativeHost = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(host ?? string.Empty);
            IntPtr nativeServiceType = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(serviceType ?? string.Empty);
            bool result = User.DalmevelUserGetAuthTypesNative(this.objPtr, nativeHost, port, nativeServiceType, this._mOnAuthTypes, this._mOnAuthTypesWebProxyCredentialsRequest);
            Marshal.FreeHGlobal(nativeServiceType);
            Marshal.FreeHGlobal(nativeHost);
            return result;
        }

        /// <summary>
        /// The result comes through OnGetContactResultDelegate, which wraps the native contact
        /// pointer in a new Contact.
        /// </summary>
        public bool GetContact(string userId, User.IGetContact _iIGetContact)
        {
            this._mIGetContact = _iIGetContact;
            this._mOnGetContactResult = new User.OnGetContactResult(User.OnGetContactResultDelegate);
            IntPtr nativeUserId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            bool result = User.DalmevelUserGetContactNative(this.objPtr, nativeUserId, this._mOnGetContactResult);
            Marshal.FreeHGlobal(nativeUserId);
            return result;
        }

        /// <summary>
        /// Packs userIds into a native string vector the same way AdvancedSearchRooms packs field
        /// values. Each id gets a UTF-8 buffer in a pointer block; the block is loaded into the
        /// vector and freed before the room request is made. The room goes to the shared
        /// room-creation listener.
        /// </summary>
        public bool GetConversationRoom(List<string> userIds, string createToken, User.ICreateRoomFromId _iICreateRoomFromId)
        {
            this._mICreateRoomFromId = _iICreateRoomFromId;
            this._mOnRoomCreated = new User.OnRoomCreated(User.OnRoomCreatedDelegate);
            IntPtr userIdsVector = User.DalmevelUserVectorLmiStringAllocateNative();
            IntPtr nativeCreateToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(createToken ?? string.Empty);
            IntPtr userIdsArray = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * userIds.Count);
            int userIdsCount = 0;
            foreach (string userId in userIds)
            {
                Marshal.WriteIntPtr(userIdsArray + userIdsCount * Marshal.SizeOf<IntPtr>(), MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty));
                userIdsCount++;
            }
            User.DalmevelUserGetConversationRoomSetuserIdsArrayNative(userIdsVector, userIdsArray, userIdsCount);
            for (int i = 0; i < userIdsCount; i++)
                Marshal.FreeHGlobal(Marshal.ReadIntPtr(userIdsArray + i * Marshal.SizeOf<IntPtr>()));
            Marshal.FreeHGlobal(userIdsArray);
            bool result = User.DalmevelUserGetConversationRoomNative(this.objPtr, userIdsVector, nativeCreateToken, this._mOnRoomCreated);
            Marshal.FreeHGlobal(nativeCreateToken);
            User.DalmevelUserVectorLmiStringDeallocateNative(userIdsVector);
            return result;
        }

        /// <summary>
        /// Returns its result directly, with no listener. Native code fills a contact vector, which
        /// is flattened into a pointer block and wrapped entry by entry; then both block and vector
        /// are released. roster is replaced with the new list whether or not the native call
        /// reported success.
        /// </summary>
        public bool GetCurrentRoster(ref List<Contact> roster)
        {
            IntPtr rosterVector = User.DalmevelUserVectorDalmevelContactAllocateNative();
            bool result = User.DalmevelUserGetCurrentRosterNative(this.objPtr, rosterVector);
            List<Contact> rosterList = new List<Contact>();
            int rosterCount = 0;
            IntPtr rosterArray = User.DalmevelUserGetCurrentRosterGetrosterArrayNative(rosterVector, ref rosterCount);
            for (int i = 0; i < rosterCount; i++)
            {
                rosterList.Add(new Contact(Marshal.ReadIntPtr(rosterArray + i * Marshal.SizeOf<IntPtr>(rosterArray))));
            }
            roster = rosterList;
            User.DalmevelUserGetCurrentRosterFreerosterArrayNative(rosterArray, rosterCount);
            User.DalmevelUserVectorDalmevelContactDeallocateNative(rosterVector);
            return result;
        }

        /// <summary>
        /// Returns null for a zero pointer. Otherwise it reuses the Endpoint wrapper whose handle
        /// sits in the endpoint's user data, and creates a new wrapper only when none is attached.
        /// </summary>
        public Endpoint GetEndpoint()
        {
            IntPtr endpointPtr = User.DalmevelUserGetEndpointNative(this.objPtr);
            Endpoint result = null;
            if (endpointPtr != IntPtr.Zero)
            {
                if (Endpoint.DalmevelEndpointGetUserDataNative(endpointPtr) == IntPtr.Zero)
                {
                    result = new Endpoint(endpointPtr);
                }
                else
                {
                    result = (Endpoint)((GCHandle)Endpoint.DalmevelEndpointGetUserDataNative(endpointPtr)).Target;
                }
            }
            return result;
        }

        /// <summary>
        /// Needs no temporary buffers: index and pageSize pass straight through, and the result
        /// list arrives at OnFavoriteRoomResultsDelegate.
        /// </summary>
        public bool GetFavoriteRooms(uint index, uint pageSize, User.IGetFavoriteRooms _iIGetFavoriteRooms)
        {
            this._mIGetFavoriteRooms = _iIGetFavoriteRooms;
            this._mOnFavoriteRoomResults = new User.OnFavoriteRoomResults(User.OnFavoriteRoomResultsDelegate);
            return User.DalmevelUserGetFavoriteRoomsNative(this.objPtr, index, pageSize, this._mOnFavoriteRoomResults);
        }

        /// <summary>
        /// Converts the native id string into a new managed string on each call.
        /// </summary>
        public string GetId()
        {
            return (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.DalmevelUserGetIdNative(this.objPtr));
        }

        /// <summary>
        /// The URL arrives later through OnPasswordResetUrlDelegate, which converts it from its
        /// CStr form.
        /// </summary>
        public bool GetPasswordResetUrl(User.IGetPasswordResetUrl _iIGetPasswordResetUrl)
        {
            this._mIGetPasswordResetUrl = _iIGetPasswordResetUrl;
            this._mOnPasswordResetUrl = new User.OnPasswordResetUrl(User.OnPasswordResetUrlDelegate);
            return User.DalmevelUserGetPasswordResetUrlNative(this.objPtr, this._mOnPasswordResetUrl);
        }

        /// <summary>
        /// Same paging arguments as GetFavoriteRooms; the results go to the IGetRecentRooms
        /// listener.
        /// </summary>
        public bool GetRecentRooms(uint index, uint pageSize, User.IGetRecentRooms _iIGetRecentRooms)
        {
            this._mIGetRecentRooms = _iIGetRecentRooms;
            this._mOnRecentRoomResults = new User.OnRecentRoomResults(User.OnRecentRoomResultsDelegate);
            return User.DalmevelUserGetRecentRoomsNative(this.objPtr, index, pageSize, this._mOnRecentRoomResults);
        }

        /// <summary>
        /// Passes the existing stats object for native code to fill, then replaces the reference
        /// with a new UserStats wrapping the same native pointer. A null stats is sent as a zero
        /// pointer and stays null.
        /// </summary>
        public bool GetStats(ref UserStats stats)
        {
            bool result = User.DalmevelUserGetStatsNative(this.objPtr, (stats != null) ? stats.GetObjectPtr() : IntPtr.Zero);
            stats = (stats != null) ? new UserStats(stats.GetObjectPtr()) : null;
            return result;
        }

        public string GetWebProxyAddress()
        {
            return (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(User.DalmevelUserGetWebProxyAddressNative(this.objPtr));
        }

        /// <summary>
        /// Passes the flag straight through and returns the native result.
        /// </summary>
        public bool InvalidateTokenOnLogout(bool invalidate)
        {
            return User.DalmevelUserInvalidateTokenOnLogoutNative(this.objPtr, invalidate);
        }

        /// <summary>
        /// Stores the login listener and five fresh delegates, converts four strings, and calls the
        /// native login. Only the native flag comes back here; the outcome is reported through the
        /// ILogin callbacks. The password buffer, like the others, is freed right after the native
        /// call.
        /// </summary>
        public bool Login(string username, string password, string host, uint port, string serviceType, User.ILogin _iILogin)
        {
            this._mILogin = _iILogin;
            this._mOnLoginComplete = new User.OnLoginComplete(User.OnLoginCompleteDelegate);
            this._mOnLoggedOut = new User.OnLoggedOut(User.OnLoggedOutDelegate);
            this._mOnConnectionStatusChanged = new User.OnConnectionStatusChanged(User.OnConnectionStatusChangedDelegate);
            this._mOnTokenReceived = new User.OnTokenReceived(User.OnTokenReceivedDelegate);
            this._mOnWebProxyCredentialsRequest = new User.OnWebProxyCredentialsRequest(User.OnWebProxyCredentialsRequestDelegate);
            IntPtr nativeUsername = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(username ?? string.Empty);
            IntPtr nativePassword = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(password ?? string.Empty);
            IntPtr nativeHost = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(host ?? string.Empty);
            IntPtr nativeServiceType = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(serviceType ?? string.Empty);
            bool result = User.DalmevelUserLoginNative(this.objPtr, nativeUsername, nativePassword, nativeHost, port, nativeServiceType, this._mOnLoginComplete, this._mOnLoggedOut, this._mOnConnectionStatusChanged, this._mOnTokenReceived, this._mOnWebProxyCredentialsRequest);
            Marshal.FreeHGlobal(nativeServiceType);
            Marshal.FreeHGlobal(nativeHost);
            Marshal.FreeHGlobal(nativePassword);
            Marshal.FreeHGlobal(nativeUsername);
            return result;
        }

        /// <summary>
        /// Same callback setup as Login, with a display name and room key in place of credentials.
        /// </summary>
        public bool LoginAsGuest(string displayName, string roomKey, string host, uint port, string serviceType, User.ILogin _iILogin)
        {
            this._mILogin = _iILogin;
            this._mOnLoginComplete = new User.OnLoginComplete(User.OnLoginCompleteDelegate);
            this._mOnLoggedOut = new User.OnLoggedOut(User.OnLoggedOutDelegate);
            this._mOnConnectionStatusChanged = new User.OnConnectionStatusChanged(User.OnConnectionStatusChangedDelegate);
            this._mOnTokenReceived = new User.OnTokenReceived(User.OnTokenReceivedDelegate);
            this._mOnWebProxyCredentialsRequest = new User.OnWebProxyCredentialsRequest(User.OnWebProxyCredentialsRequestDelegate);
            IntPtr nativeDisplayName = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(displayName ?? string.Empty);
            IntPtr nativeRoomKey = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(roomKey ?? string.Empty);
            IntPtr nativeHost = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(host ?? string.Empty);
            IntPtr nativeServiceType = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(serviceType ?? string.Empty);
            bool result = User.DalmevelUserLoginAsGuestNative(this.objPtr, nativeDisplayName, nativeRoomKey, nativeHost, port, nativeServiceType, this._mOnLoginComplete, this._mOnLoggedOut, this._mOnConnectionStatusChanged, this._mOnTokenReceived, this._mOnWebProxyCredentialsRequest);
            Marshal.FreeHGlobal(nativeServiceType);
            Marshal.FreeHGlobal(nativeHost);
            Marshal.FreeHGlobal(nativeRoomKey);
            Marshal.FreeHGlobal(nativeDisplayName);
            return result;
        }

        /// <summary>
        /// Same callback setup as Login; the access token is the only credential buffer.
        /// </summary>
        public bool LoginWithAccessToken(string accessToken, string host, uint port, string serviceType, User.ILogin _iILogin)
        {
            this._mILogin = _iILogin;
            this._mOnLoginComplete = new User.OnLoginComplete(User.OnLoginCompleteDelegate);
            this._mOnLoggedOut = new User.OnLoggedOut(User.OnLoggedOutDelegate);
            this._mOnConnectionStatusChanged = new User.OnConnectionStatusChanged(User.OnConnectionStatusChangedDelegate);
            this._mOnTokenReceived = new User.OnTokenReceived(User.OnTokenReceivedDelegate);
            this._mOnWebProxyCredentialsRequest = new User.OnWebProxyCredentialsRequest(User.OnWebProxyCredentialsRequestDelegate);
            IntPtr nativeAccessToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(accessToken ?? string.Empty);
            IntPtr nativeHost = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(host ?? string.Empty);
            IntPtr nativeServiceType = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(serviceType ?? string.Empty);
            bool result = User.DalmevelUserLoginWithAccessTokenNative(this.objPtr, nativeAccessToken, nativeHost, port, nativeServiceType, this._mOnLoginComplete, this._mOnLoggedOut, this._mOnConnectionStatusChanged, this._mOnTokenReceived, this._mOnWebProxyCredentialsRequest);
            Marshal.FreeHGlobal(nativeServiceType);
            Marshal.FreeHGlobal(nativeHost);
            Marshal.FreeHGlobal(nativeAccessToken);
            return result;
        }

        /// <summary>
        /// Same callback setup as Login; the certificate string travels as a UTF-8 buffer that is
        /// freed after the call.
        /// </summary>
        public bool LoginWithCAC(string certificate, string host, uint port, string serviceType, User.ILogin _iILogin)
        {
            this._mILogin = _iILogin;
            this._mOnLoginComplete = new User.OnLoginComplete(User.OnLoginCompleteDelegate);
            this._mOnLoggedOut = new User.OnLoggedOut(User.OnLoggedOutDelegate);
            this._mOnConnectionStatusChanged = new User.OnConnectionStatusChanged(User.OnConnectionStatusChangedDelegate);
            this._mOnTokenReceived = new User.OnTokenReceived(User.OnTokenReceivedDelegate);
            this._mOnWebProxyCredentialsRequest = new User.OnWebProxyCredentialsRequest(User.OnWebProxyCredentialsRequestDelegate);
            IntPtr nativeCertificate = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(certificate ?? string.Empty);
            IntPtr nativeHost = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(host ?? string.Empty);
            IntPtr nativeServiceType = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(serviceType ?? string.Empty);
            bool result = User.DalmevelUserLoginWithCACNative(this.objPtr, nativeCertificate, nativeHost, port, nativeServiceType, this._mOnLoginComplete, this._mOnLoggedOut, this._mOnConnectionStatusChanged, this._mOnTokenReceived, this._mOnWebProxyCredentialsRequest);
            Marshal.FreeHGlobal(nativeServiceType);
            Marshal.FreeHGlobal(nativeHost);
            Marshal.FreeHGlobal(nativeCertificate);
            return result;
        }

        /// <summary>
        /// Same callback setup as Login, with a refresh token as the credential.
        /// </summary>
        public bool LoginWithRefreshToken(string refreshToken, string host, uint port, string serviceType, User.ILogin _iILogin)
        {
            this._mILogin = _iILogin;
            this._mOnLoginComplete = new User.OnLoginComplete(User.OnLoginCompleteDelegate);
            this._mOnLoggedOut = new User.OnLoggedOut(User.OnLoggedOutDelegate);
            this._mOnConnectionStatusChanged = new User.OnConnectionStatusChanged(User.OnConnectionStatusChangedDelegate);
            this._mOnTokenReceived = new User.OnTokenReceived(User.OnTokenReceivedDelegate);
            this._mOnWebProxyCredentialsRequest = new User.OnWebProxyCredentialsRequest(User.OnWebProxyCredentialsRequestDelegate);
            IntPtr nativeRefreshToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(refreshToken ?? string.Empty);
            IntPtr nativeHost = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(host ?? string.Empty);
            IntPtr nativeServiceType = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(serviceType ?? string.Empty);
            bool result = User.DalmevelUserLoginWithRefreshTokenNative(this.objPtr, nativeRefreshToken, nativeHost, port, nativeServiceType, this._mOnLoginComplete, this._mOnLoggedOut, this._mOnConnectionStatusChanged, this._mOnTokenReceived, this._mOnWebProxyCredentialsRequest);
            Marshal.FreeHGlobal(nativeServiceType);
            Marshal.FreeHGlobal(nativeHost);
            Marshal.FreeHGlobal(nativeRefreshToken);
            return result;
        }

        /// <summary>
        /// Same callback setup as Login, with key as the credential.
        /// </summary>
        public bool LoginWithSAML(string key, string host, uint port, string serviceType, User.ILogin _iILogin)
        {
            this._mILogin = _iILogin;
            this._mOnLoginComplete = new User.OnLoginComplete(User.OnLoginCompleteDelegate);
            this._mOnLoggedOut = new User.OnLoggedOut(User.OnLoggedOutDelegate);
            this._mOnConnectionStatusChanged = new User.OnConnectionStatusChanged(User.OnConnectionStatusChangedDelegate);
            this._mOnTokenReceived = new User.OnTokenReceived(User.OnTokenReceivedDelegate);
            this._mOnWebProxyCredentialsRequest = new User.OnWebProxyCredentialsRequest(User.OnWebProxyCredentialsRequestDelegate);
            IntPtr nativeKey = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(key ?? string.Empty);
            IntPtr nativeHost = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(host ?? string.Empty);
            IntPtr nativeServiceType = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(serviceType ?? string.Empty);
            bool result = User.DalmevelUserLoginWithSAMLNative(this.objPtr, nativeKey, nativeHost, port, nativeServiceType, this._mOnLoginComplete, this._mOnLoggedOut, this._mOnConnectionStatusChanged, this._mOnTokenReceived, this._mOnWebProxyCredentialsRequest);
            Marshal.FreeHGlobal(nativeServiceType);
            Marshal.FreeHGlobal(nativeHost);
            Marshal.FreeHGlobal(nativeKey);
            return result;
        }

        /// <summary>
        /// Same callback setup as Login, with a provision token as the credential.
        /// </summary>
        public bool LoginWithTenantToken(string provisionToken, string host, uint port, string serviceType, User.ILogin _iILogin)
        {
            this._mILogin = _iILogin;
            this._mOnLoginComplete = new User.OnLoginComplete(User.OnLoginCompleteDelegate);
            this._mOnLoggedOut = new User.OnLoggedOut(User.OnLoggedOutDelegate);
            this._mOnConnectionStatusChanged = new User.OnConnectionStatusChanged(User.OnConnectionStatusChangedDelegate);
            this._mOnTokenReceived = new User.OnTokenReceived(User.OnTokenReceivedDelegate);
            this._mOnWebProxyCredentialsRequest = new User.OnWebProxyCredentialsRequest(User.OnWebProxyCredentialsRequestDelegate);
            IntPtr nativeProvisionToken = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(provisionToken ?? string.Empty);
            IntPtr nativeHost = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(host ?? string.Empty);
            IntPtr nativeServiceType = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(serviceType ?? string.Empty);
            bool result = User.DalmevelUserLoginWithTenantTokenNative(this.objPtr, nativeProvisionToken, nativeHost, port, nativeServiceType, this._mOnLoginComplete, this._mOnLoggedOut, this._mOnConnectionStatusChanged, this._mOnTokenReceived, this._mOnWebProxyCredentialsRequest);
            Marshal.FreeHGlobal(nativeServiceType);
            Marshal.FreeHGlobal(nativeHost);
            Marshal.FreeHGlobal(nativeProvisionToken);
            return result;
        }

        /// <summary>
        /// Stores no listener of its own. An OnLoggedOut report goes to the listener stored by the
        /// last login call.
        /// </summary>
        public bool Logout()
        {
            return User.DalmevelUserLogoutNative(this.objPtr);
        }

        /// <summary>
        /// Passes the flag straight through and returns the native result.
        /// </summary>
        public bool PauseUpdateNotification(bool pauseUpdateNotification)
        {
            return User.DalmevelUserPauseUpdateNotificationNative(this.objPtr, pauseUpdateNotification);
        }

        /// <summary>
        /// Register methods store a listener and delegates for events that arrive without a
        /// request. The matching Unregister methods call native code only and leave these fields
        /// set.
        /// </summary>
        public bool RegisterCallEventListener(User.IRegisterCallEventListener _iIRegisterCallEventListener)
        {
            this._mIRegisterCallEventListener = _iIRegisterCallEventListener;
            this._mOnCallCreatedByInvite = new User.OnCallCreatedByInvite(User.OnCallCreatedByInviteDelegate);
            return User.DalmevelUserRegisterCallEventListenerNative(this.objPtr, this._mOnCallCreatedByInvite);
        }

        /// <summary>
        /// Three delegates are created and kept, one for each contact event, all tied to the same
        /// listener.
        /// </summary>
        public bool RegisterContactEventListener(User.IRegisterContactEventListener _iIRegisterContactEventListener)
        {
            this._mIRegisterContactEventListener = _iIRegisterContactEventListener;
            this._mOnUpdateSelf = new User.OnUpdateSelf(User.OnUpdateSelfDelegate);
            this._mOnUpdateRosterContact = new User.OnUpdateRosterContact(User.OnUpdateRosterContactDelegate);
            this._mOnRemoveRosterContact = new User.OnRemoveRosterContact(User.OnRemoveRosterContactDelegate);
            return User.DalmevelUserRegisterContactEventListenerNative(this.objPtr, this._mOnUpdateSelf, this._mOnUpdateRosterContact, this._mOnRemoveRosterContact);
        }

        /// <summary>
        /// Two delegates, one for each license event, both tied to the same listener.
        /// </summary>
        public bool RegisterLicenseEventListener(User.IRegisterLicenseEventListener _iIRegisterLicenseEventListener)
        {
            this._mIRegisterLicenseEventListener = _iIRegisterLicenseEventListener;
            this._mOnLicenseReceived = new User.OnLicenseReceived(User.OnLicenseReceivedDelegate);
            this._mOnGetLicenseKey = new User.OnGetLicenseKey(User.OnGetLicenseKeyDelegate);
            return User.DalmevelUserRegisterLicenseEventListenerNative(this.objPtr, this._mOnLicenseReceived, this._mOnGetLicenseKey);
        }

        /// <summary>
        /// Two delegates for room invites and cancelled invites.
        /// </summary>
        public bool RegisterRoomEventListener(User.IRegisterRoomEventListener _iIRegisterRoomEventListener)
        {
            this._mIRegisterRoomEventListener = _iIRegisterRoomEventListener;
            this._mOnRoomCreatedByInvite = new User.OnRoomCreatedByInvite(User.OnRoomCreatedByInviteDelegate);
            this._mOnRoomInviteCancelled = new User.OnRoomInviteCancelled(User.OnRoomInviteCancelledDelegate);
            return User.DalmevelUserRegisterRoomEventListenerNative(this.objPtr, this._mOnRoomCreatedByInvite, this._mOnRoomInviteCancelled);
        }

        /// <summary>
        /// Same single-string pattern as AddRosterContact.
        /// </summary>
        public bool RemoveRosterContact(string userId)
        {
            IntPtr nativeUserId = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(userId ?? string.Empty);
            bool result = User.DalmevelUserRemoveRosterContactNative(this.objPtr, nativeUserId);
            Marshal.FreeHGlobal(nativeUserId);
            return result;
        }

        /// <summary>
        /// All six simple room searches have this shape and share the listener slot and handler of
        /// AdvancedSearchRooms. Results of a pending search go to whichever listener was stored
        /// last.
        /// </summary>
        public bool SearchConversationRooms(string searchText, uint index, uint pageSize, User.IAdvancedSearchRooms _iIAdvancedSearchRooms)
        {
            this._mIAdvancedSearchRooms = _iIAdvancedSearchRooms;
            this._mOnRoomSearchResults = new User.OnRoomSearchResults(User.OnRoomSearchResultsDelegate);
            IntPtr nativeSearchText = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchText ?? string.Empty);
            bool result = User.DalmevelUserSearchConversationRoomsNative(this.objPtr, nativeSearchText, index, pageSize, this._mOnRoomSearchResults);
            Marshal.FreeHGlobal(nativeSearchText);
            return result;
        }

        /// <summary>
        /// Same shape as SearchConversationRooms; only the import differs.
        /// </summary>
        public bool SearchRooms(string searchText, uint index, uint pageSize, User.IAdvancedSearchRooms _iIAdvancedSearchRooms)
        {
            this._mIAdvancedSearchRooms = _iIAdvancedSearchRooms;
            this._mOnRoomSearchResults = new User.OnRoomSearchResults(User.OnRoomSearchResultsDelegate);
            IntPtr nativeSearchText = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchText ?? string.Empty);
            bool result = User.DalmevelUserSearchRoomsNative(this.objPtr, nativeSearchText, index, pageSize, this._mOnRoomSearchResults);
            Marshal.FreeHGlobal(nativeSearchText);
            return result;
        }

        /// <summary>
        /// Same shape; it searches through its own import.
        /// </summary>
        public bool SearchRoomsWithName(string searchText, uint index, uint pageSize, User.IAdvancedSearchRooms _iIAdvancedSearchRooms)
        {
            this._mIAdvancedSearchRooms = _iIAdvancedSearchRooms;
            this._mOnRoomSearchResults = new User.OnRoomSearchResults(User.OnRoomSearchResultsDelegate);
            IntPtr nativeSearchText = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchText ?? string.Empty);
            bool result = User.DalmevelUserSearchRoomsWithNameNative(this.objPtr, nativeSearchText, index, pageSize, this._mOnRoomSearchResults);
            Marshal.FreeHGlobal(nativeSearchText);
            return result;
        }

        /// <summary>
        /// Same shape; it searches through its own import.
        /// </summary>
        public bool SearchRoomsWithOwner(string searchText, uint index, uint pageSize, User.IAdvancedSearchRooms _iIAdvancedSearchRooms)
        {
            this._mIAdvancedSearchRooms = _iIAdvancedSearchRooms;
            this._mOnRoomSearchResults = new User.OnRoomSearchResults(User.OnRoomSearchResultsDelegate);
            IntPtr nativeSearchText = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchText ?? string.Empty);
            bool result = User.DalmevelUserSearchRoomsWithOwnerNative(this.objPtr, nativeSearchText, index, pageSize, this._mOnRoomSearchResults);
            Marshal.FreeHGlobal(nativeSearchText);
            return result;
        }

        /// <summary>
        /// Same shape; it searches through its own import.
        /// </summary>
        public bool SearchRoomsWithSubject(string searchText, uint index, uint pageSize, User.IAdvancedSearchRooms _iIAdvancedSearchRooms)
        {
            this._mIAdvancedSearchRooms = _iIAdvancedSearchRooms;
            this._mOnRoomSearchResults = new User.OnRoomSearchResults(User.OnRoomSearchResultsDelegate);
            IntPtr nativeSearchText = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchText ?? string.Empty);
            bool result = User.DalmevelUserSearchRoomsWithSubjectNative(this.objPtr, nativeSearchText, index, pageSize, this._mOnRoomSearchResults);
            Marshal.FreeHGlobal(nativeSearchText);
            return result;
        }

        /// <summary>
        /// Same shape; it searches through its own import.
        /// </summary>
        public bool SearchTopicRooms(string searchText, uint index, uint pageSize, User.IAdvancedSearchRooms _iIAdvancedSearchRooms)
        {
            this._mIAdvancedSearchRooms = _iIAdvancedSearchRooms;
            this._mOnRoomSearchResults = new User.OnRoomSearchResults(User.OnRoomSearchResultsDelegate);
            IntPtr nativeSearchText = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchText ?? string.Empty);
            bool result = User.DalmevelUserSearchTopicRoomsNative(this.objPtr, nativeSearchText, index, pageSize, this._mOnRoomSearchResults);
            Marshal.FreeHGlobal(nativeSearchText);
            return result;
        }

        /// <summary>
        /// Shares the IAdvancedSearchUsers slot with AdvancedSearchUsers.
        /// </summary>
        public bool SearchUsers(string searchText, uint index, uint pageSize, User.IAdvancedSearchUsers _iIAdvancedSearchUsers)
        {
            this._mIAdvancedSearchUsers = _iIAdvancedSearchUsers;
            this._mOnUserSearchResults = new User.OnUserSearchResults(User.OnUserSearchResultsDelegate);
            IntPtr nativeSearchText = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(searchText ?? string.Empty);
            bool result = User.DalmevelUserSearchUsersNative(this.objPtr, nativeSearchText, index, pageSize, this._mOnUserSearchResults);
            Marshal.FreeHGlobal(nativeSearchText);
            return result;
        }

        /// <summary>
        /// Three strings, each sent as empty when null. The method returns nothing, so there is no
        /// success flag to check.
        /// </summary>
        public void SetCA(string ca, string caFilePath, string caDir)
        {
            IntPtr nativeCa = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(ca ?? string.Empty);
            IntPtr nativeCaFilePath = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(caFilePath ?? string.Empty);
            IntPtr nativeCaDir = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(caDir ?? string.Empty);
            User.DalmevelUserSetCANative(this.objPtr, nativeCa, nativeCaFilePath, nativeCaDir);
            Marshal.FreeHGlobal(nativeCaDir);
            Marshal.FreeHGlobal(nativeCaFilePath);
            Marshal.FreeHGlobal(nativeCa);
        }

        /// <summary>
        /// Same single-string pattern; a null name is sent as an empty string.
        /// </summary>
        public bool SetDisplayName(string displayName)
        {
            IntPtr nativeDisplayName = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(displayName ?? string.Empty);
            bool result = User.DalmevelUserSetDisplayNameNative(this.objPtr, nativeDisplayName);
            Marshal.FreeHGlobal(nativeDisplayName);
            return result;
        }

        public void SetTCPTransport(bool enable)
        {
            User.DalmevelUserSetTCPTransportNative(this.objPtr, enable);
        }

        public void SetUDPTransport(bool enable)
        {
            User.DalmevelUserSetUDPTransportNative(this.objPtr, enable);
        }

        /// <summary>
        /// The password buffer is freed right after the native call, like the others.
        /// </summary>
        public void SetWebProxyAddressCredentials(string proxyAddress, string username, string password)
        {
            IntPtr nativeProxyAddress = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(proxyAddress ?? string.Empty);
            IntPtr nativeUsername = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(username ?? string.Empty);
            IntPtr nativePassword = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(password ?? string.Empty);
            User.DalmevelUserSetWebProxyAddressCredentialsNative(this.objPtr, nativeProxyAddress, nativeUsername, nativePassword);
            Marshal.FreeHGlobal(nativePassword);
            Marshal.FreeHGlobal(nativeUsername);
            Marshal.FreeHGlobal(nativeProxyAddress);
        }

        public void SetWebProxyTransport(bool enable)
        {
            User.DalmevelUserSetWebProxyTransportNative(this.objPtr, enable);
        }

        /// <summary>
        /// A null name is sent as an empty string; the port passes through unchanged.
        /// </summary>
        public void SetWebProxyTransportAddress(string name, uint port)
        {
            IntPtr nativeName = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(name ?? string.Empty);
            User.DalmevelUserSetWebProxyTransportAddressNative(this.objPtr, nativeName, port);
            Marshal.FreeHGlobal(nativeName);
        }

        /// <summary>
        /// Calls native code only; the stored call listener and delegate stay in their fields.
        /// </summary>
        public bool UnregisterCallEventListener()
        {
            return User.DalmevelUserUnregisterCallEventListenerNative(this.objPtr);
        }

        public bool UnregisterContactEventListener()
        {
            return User.DalmevelUserUnregisterContactEventListenerNative(this.objPtr);
        }

        public bool UnregisterLicenseEventListener()
        {
            return User.DalmevelUserUnregisterLicenseEventListenerNative(this.objPtr);
        }

        public bool UnregisterRoomEventListener()
        {
            return User.DalmevelUserUnregisterRoomEventListenerNative(this.objPtr);
        }

        /// <summary>
        /// state crosses as a 4-byte integer (I4), and status as a UTF-8 buffer freed after the
        /// call.
        /// </summary>
        public bool UpdatePresence(Contact.ContactPresenceState state, string status)
        {
            IntPtr nativeStatus = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(status ?? string.Empty);
            bool result = User.DalmevelUserUpdatePresenceNative(this.objPtr, state, nativeStatus);
            Marshal.FreeHGlobal(nativeStatus);
            return result;
        }

        /// <summary>
        /// Resolves the managed User from the native pointer. With user data present it takes the
        /// handle's Target; otherwise it builds a new copy wrapper, whose listener slots are empty.
        /// It then flattens the auth-type list, wraps each entry, calls the listener if one is
        /// stored, and frees the block only after the listener has returned.
        /// </summary>
        private static void OnAuthTypesDelegate(IntPtr u, User.UserGetAuthTypesResult result, IntPtr authTypes)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                // Zero user data means no managed wrapper is attached to this native user, for
                // example once Dispose has cleared it.
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    // The explicit cast turns the stored pointer back into the GCHandle that a
                    // constructor allocated.
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            List<User.UserAuthenticationInfo> authTypesList = new List<User.UserAuthenticationInfo>();
            int authTypesCount = 0;
            // Native code fills authTypesCount with the element count, and the returned block
            // holds that many pointers. With 8-byte pointers, element 2 is read at offset
            // 2 * 8 = 16.
            IntPtr authTypesArray = User.DalmevelUserOnAuthTypesGetauthTypesArrayNative(authTypes, ref authTypesCount);
            for (int i = 0; i < authTypesCount; i++)
            {
                authTypesList.Add(new User.UserAuthenticationInfo(Marshal.ReadIntPtr(authTypesArray + i * Marshal.SizeOf<IntPtr>(authTypesArray))));
            }
            // The list is built even when no listener is stored, and is then dropped.
            if (user._mIGetAuthTypes != null)
            {
                user._mIGetAuthTypes.OnAuthTypes(result, authTypesList);
            }
            User.DalmevelUserOnAuthTypesFreeauthTypesArrayNative(authTypesArray, authTypesCount);
        }

        /// <summary>
        /// The proxy address arrives as a native string object. The CStr import yields the
        /// character pointer that is converted to a managed string for the listener.
        /// </summary>
        private static void OnAuthTypesWebProxyCredentialsRequestDelegate(IntPtr u, IntPtr webProxyAddress)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            IntPtr webProxyAddressCStr = User.DalmevelUserOnAuthTypesWebProxyCredentialsRequestGetwebProxyAddressCStr(webProxyAddress);
            if (user._mIGetAuthTypes != null)
            {
                user._mIGetAuthTypes.OnAuthTypesWebProxyCredentialsRequest((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(webProxyAddressCStr));
            }
        }

        /// <summary>
        /// Resolves the User and, for a nonzero call pointer, the Call wrapper, reusing one
        /// attached through the call's user data. A zero call pointer reaches the listener as null.
        /// </summary>
        private static void OnCallCreatedDelegate(IntPtr u, IntPtr call, User.UserCallCreateResult result, IntPtr createToken)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            Call callWrapper = null;
            if (call != IntPtr.Zero)
            {
                if (Call.DalmevelCallGetUserDataNative(call) == IntPtr.Zero)
                {
                    callWrapper = new Call(call);
                }
                else
                {
                    callWrapper = (Call)((GCHandle)Call.DalmevelCallGetUserDataNative(call)).Target;
                }
            }
            IntPtr createTokenCStr = User.DalmevelUserOnCallCreatedGetcreateTokenCStr(createToken);
            if (user._mICreateCall != null)
            {
                user._mICreateCall.OnCallCreated(callWrapper, result, (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(createTokenCStr));
            }
        }

        /// <summary>
        /// Resolves User and Call the same way as OnCallCreatedDelegate. The inviter is always
        /// wrapped in a new Contact, even when no listener is stored.
        /// </summary>
        private static void OnCallCreatedByInviteDelegate(IntPtr u, IntPtr call, IntPtr inviter)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            Call callWrapper = null;
            if (call != IntPtr.Zero)
            {
                if (Call.DalmevelCallGetUserDataNative(call) == IntPtr.Zero)
                {
                    callWrapper = new Call(call);
                }
                else
                {
                    callWrapper = (Call)((GCHandle)Call.DalmevelCallGetUserDataNative(call)).Target;
                }
            }
            Contact inviterWrapper = new Contact(inviter);
            if (user._mIRegisterCallEventListener != null)
            {
                user._mIRegisterCallEventListener.OnCallCreatedByInvite(callWrapper, inviterWrapper);
            }
        }

        /// <summary>
        /// Resolves the User and forwards the reason, which arrives by value, to the login
        /// listener.
        /// </summary>
        private static void OnConnectionStatusChangedDelegate(IntPtr u, User.UserConnectionStatusChangedReason reason)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            if (user._mILogin != null)
            {
                user._mILogin.OnConnectionStatusChanged(reason);
            }
        }

        /// <summary>
        /// Flattens the favorite-room list into RoomInfo wrappers, hands them to IGetFavoriteRooms,
        /// then frees the block with the count it received.
        /// </summary>
        private static void OnFavoriteRoomResultsDelegate(IntPtr u, User.UserSearchResult searchResult, IntPtr roomInfo)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            List<RoomInfo> roomInfoList = new List<RoomInfo>();
            int roomInfoCount = 0;
            IntPtr roomInfoArray = User.DalmevelUserOnFavoriteRoomResultsGetroomInfoArrayNative(roomInfo, ref roomInfoCount);
            for (int i = 0; i < roomInfoCount; i++)
            {
                roomInfoList.Add(new RoomInfo(Marshal.ReadIntPtr(roomInfoArray + i * Marshal.SizeOf<IntPtr>(roomInfoArray))));
            }
            if (user._mIGetFavoriteRooms != null)
            {
                user._mIGetFavoriteRooms.OnFavoriteRoomResults(searchResult, roomInfoList);
            }
            User.DalmevelUserOnFavoriteRoomResultsFreeroomInfoArrayNative(roomInfoArray, roomInfoCount);
        }

        /// <summary>
        /// Builds a new Contact around the native pointer before it checks for a listener.
        /// </summary>
        private static void OnGetContactResultDelegate(IntPtr u, IntPtr contact, User.UserGetContactResult result)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            Contact contactWrapper = new Contact(contact);
            if (user._mIGetContact != null)
            {
                user._mIGetContact.OnGetContactResult(contactWrapper, result);
            }
        }

        /// <summary>
        /// Converts the key from its CStr form and passes it to OnGetLicenseKey of the registered
        /// license listener.
        /// </summary>
        private static void OnGetLicenseKeyDelegate(IntPtr u, IntPtr licenseKey)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            IntPtr licenseKeyCStr = User.DalmevelUserOnGetLicenseKeyGetlicenseKeyCStr(licenseKey);
            if (user._mIRegisterLicenseEventListener != null)
            {
                user._mIRegisterLicenseEventListener.OnGetLicenseKey((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(licenseKeyCStr));
            }
        }

        /// <summary>
        /// Same steps as OnGetLicenseKeyDelegate, through its own CStr import, ending in
        /// OnLicenseReceived.
        /// </summary>
        private static void OnLicenseReceivedDelegate(IntPtr u, IntPtr licenseKey)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            IntPtr licenseKeyCStr = User.DalmevelUserOnLicenseReceivedGetlicenseKeyCStr(licenseKey);
            if (user._mIRegisterLicenseEventListener != null)
            {
                user._mIRegisterLicenseEventListener.OnLicenseReceived((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(licenseKeyCStr));
            }
        }

        /// <summary>
        /// Forwards the logout reason to the listener stored by the most recent login call.
        /// </summary>
        private static void OnLoggedOutDelegate(IntPtr u, User.UserLogoutReason reason)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            if (user._mILogin != null)
            {
                user._mILogin.OnLoggedOut(reason);
            }
        }

        /// <summary>
        /// Builds the TenantCapabilities snapshot before the listener check, so every capability
        /// field is copied out of native memory even when no login listener is stored.
        /// </summary>
        private static void OnLoginCompleteDelegate(IntPtr u, User.UserLoginResult result, bool secure, IntPtr capabilities)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            User.TenantCapabilities capabilitiesWrapper = new User.TenantCapabilities(capabilities);
            if (user._mILogin != null)
            {
                user._mILogin.OnLoginComplete(result, secure, capabilitiesWrapper);
            }
        }

        /// <summary>
        /// The URL is converted from its CStr form and passed to the stored IGetPasswordResetUrl
        /// listener.
        /// </summary>
        private static void OnPasswordResetUrlDelegate(IntPtr u, IntPtr passwordResetUrl)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            IntPtr passwordResetUrlCStr = User.DalmevelUserOnPasswordResetUrlGetpasswordResetUrlCStr(passwordResetUrl);
            if (user._mIGetPasswordResetUrl != null)
            {
                user._mIGetPasswordResetUrl.OnPasswordResetUrl((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(passwordResetUrlCStr));
            }
        }

        /// <summary>
        /// Same flatten, wrap, call and free steps as the favorite-room handler, using the
        /// recent-room imports and the IGetRecentRooms listener.
        /// </summary>
        private static void OnRecentRoomResultsDelegate(IntPtr u, User.UserSearchResult searchResult, IntPtr roomInfo)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            List<RoomInfo> roomInfoList = new List<RoomInfo>();
            int roomInfoCount = 0;
            IntPtr roomInfoArray = User.DalmevelUserOnRecentRoomResultsGetroomInfoArrayNative(roomInfo, ref roomInfoCount);
            for (int i = 0; i < roomInfoCount; i++)
            {
                roomInfoList.Add(new RoomInfo(Marshal.ReadIntPtr(roomInfoArray + i * Marshal.SizeOf<IntPtr>(roomInfoArray))));
            }
            if (user._mIGetRecentRooms != null)
            {
                user._mIGetRecentRooms.OnRecentRoomResults(searchResult, roomInfoList);
            }
            User.DalmevelUserOnRecentRoomResultsFreeroomInfoArrayNative(roomInfoArray, roomInfoCount);
        }

        /// <summary>
        /// The removed contact is identified only by its uri string, converted through the CStr
        /// import.
        /// </summary>
        private static void OnRemoveRosterContactDelegate(IntPtr u, IntPtr uri)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            IntPtr uriCStr = User.DalmevelUserOnRemoveRosterContactGeturiCStr(uri);
            if (user._mIRegisterContactEventListener != null)
            {
                user._mIRegisterContactEventListener.OnRemoveRosterContact((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(uriCStr));
            }
        }

        /// <summary>
        /// Resolves the Room wrapper the same way calls are resolved: it reuses an attached
        /// wrapper, creates one otherwise, and passes null for a zero pointer. The token lets the
        /// listener match the result to its request.
        /// </summary>
        private static void OnRoomCreatedDelegate(IntPtr u, IntPtr room, User.UserRoomCreateResult result, IntPtr createToken)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            Room roomWrapper = null;
            if (room != IntPtr.Zero)
            {
                if (Room.DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
                {
                    roomWrapper = new Room(room);
                }
                else
                {
                    roomWrapper = (Room)((GCHandle)Room.DalmevelRoomGetUserDataNative(room)).Target;
                }
            }
            IntPtr createTokenCStr = User.DalmevelUserOnRoomCreatedGetcreateTokenCStr(createToken);
            if (user._mICreateRoomFromId != null)
            {
                user._mICreateRoomFromId.OnRoomCreated(roomWrapper, result, (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(createTokenCStr));
            }
        }

        /// <summary>
        /// Resolves the Room as in OnRoomCreatedDelegate. The message pointer goes straight to the
        /// UTF-8 marshaler, with no CStr helper.
        /// </summary>
        private static void OnRoomCreatedByInviteDelegate(IntPtr u, IntPtr room, IntPtr inviter, IntPtr message)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            Room roomWrapper = null;
            if (room != IntPtr.Zero)
            {
                if (Room.DalmevelRoomGetUserDataNative(room) == IntPtr.Zero)
                {
                    roomWrapper = new Room(room);
                }
                else
                {
                    roomWrapper = (Room)((GCHandle)Room.DalmevelRoomGetUserDataNative(room)).Target;
                }
            }
            Contact inviterWrapper = new Contact(inviter);
            if (user._mIRegisterRoomEventListener != null)
            {
                user._mIRegisterRoomEventListener.OnRoomCreatedByInvite(roomWrapper, inviterWrapper, (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(message));
            }
        }

        /// <summary>
        /// Wraps roomInfo in a new RoomInfo and converts message directly before calling the room
        /// listener.
        /// </summary>
        private static void OnRoomInviteCancelledDelegate(IntPtr u, IntPtr roomInfo, IntPtr message)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            RoomInfo roomInfoWrapper = new RoomInfo(roomInfo);
            if (user._mIRegisterRoomEventListener != null)
            {
                user._mIRegisterRoomEventListener.OnRoomInviteCancelled(roomInfoWrapper, (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(message));
            }
        }

        /// <summary>
        /// searchText is converted directly by the UTF-8 marshaler. numRecords is forwarded as
        /// given, separately from the length of the RoomInfo list, which comes from the flattened
        /// block.
        /// </summary>
        private static void OnRoomSearchResultsDelegate(IntPtr u, IntPtr searchText, User.UserSearchResult searchResult, IntPtr roomInfo, ulong numRecords)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            List<RoomInfo> roomInfoList = new List<RoomInfo>();
            int roomInfoCount = 0;
            IntPtr roomInfoArray = User.DalmevelUserOnRoomSearchResultsGetroomInfoArrayNative(roomInfo, ref roomInfoCount);
            for (int i = 0; i < roomInfoCount; i++)
            {
                roomInfoList.Add(new RoomInfo(Marshal.ReadIntPtr(roomInfoArray + i * Marshal.SizeOf<IntPtr>(roomInfoArray))));
            }
            if (user._mIAdvancedSearchRooms != null)
            {
                user._mIAdvancedSearchRooms.OnRoomSearchResults((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(searchText), searchResult, roomInfoList, numRecords);
            }
            User.DalmevelUserOnRoomSearchResultsFreeroomInfoArrayNative(roomInfoArray, roomInfoCount);
        }

        /// <summary>
        /// The token text is converted from the CStr pointer and passed to the login listener with
        /// its type, for example UsertokentypeAccessToken as 1.
        /// </summary>
        private static void OnTokenReceivedDelegate(IntPtr u, IntPtr token, User.UserTokenType tokenType)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            IntPtr tokenCStr = User.DalmevelUserOnTokenReceivedGettokenCStr(token);
            if (user._mILogin != null)
            {
                user._mILogin.OnTokenReceived((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(tokenCStr), tokenType);
            }
        }

        /// <summary>
        /// Builds a new Contact for the updated roster entry before it checks for the contact
        /// listener.
        /// </summary>
        private static void OnUpdateRosterContactDelegate(IntPtr u, IntPtr contact)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            Contact contactWrapper = new Contact(contact);
            if (user._mIRegisterContactEventListener != null)
            {
                user._mIRegisterContactEventListener.OnUpdateRosterContact(contactWrapper);
            }
        }

        /// <summary>
        /// Same steps as the roster update, ending in OnUpdateSelf.
        /// </summary>
        private static void OnUpdateSelfDelegate(IntPtr u, IntPtr contact)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            Contact contactWrapper = new Contact(contact);
            if (user._mIRegisterContactEventListener != null)
            {
                user._mIRegisterContactEventListener.OnUpdateSelf(contactWrapper);
            }
        }

        /// <summary>
        /// Flattens the contacts into ContactInfo wrappers, forwards them with the converted
        /// searchText and numRecords, then frees the block with the count it received.
        /// </summary>
        private static void OnUserSearchResultsDelegate(IntPtr u, IntPtr searchText, User.UserSearchResult searchResult, IntPtr contacts, ulong numRecords)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            List<ContactInfo> contactsList = new List<ContactInfo>();
            int contactsCount = 0;
            IntPtr contactsArray = User.DalmevelUserOnUserSearchResultsGetcontactsArrayNative(contacts, ref contactsCount);
            for (int i = 0; i < contactsCount; i++)
            {
                contactsList.Add(new ContactInfo(Marshal.ReadIntPtr(contactsArray + i * Marshal.SizeOf<IntPtr>(contactsArray))));
            }
            if (user._mIAdvancedSearchUsers != null)
            {
                user._mIAdvancedSearchUsers.OnUserSearchResults((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(searchText), searchResult, contactsList, numRecords);
            }
            User.DalmevelUserOnUserSearchResultsFreecontactsArrayNative(contactsArray, contactsCount);
        }

        /// <summary>
        /// Converts the proxy address through its CStr import and hands it to the login listener,
        /// not to the GetAuthTypes listener.
        /// </summary>
        private static void OnWebProxyCredentialsRequestDelegate(IntPtr u, IntPtr webProxyAddress)
        {
            User user = null;
            if (u != IntPtr.Zero)
            {
                if (User.DalmevelUserGetUserDataNative(u) == IntPtr.Zero)
                {
                    user = new User(u);
                }
                else
                {
                    user = (User)((GCHandle)User.DalmevelUserGetUserDataNative(u)).Target;
                }
            }
            IntPtr webProxyAddressCStr = User.DalmevelUserOnWebProxyCredentialsRequestGetwebProxyAddressCStr(webProxyAddress);
            if (user._mILogin != null)
            {
                user._mILogin.OnWebProxyCredentialsRequest((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(webProxyAddressCStr));
            }
        }
    }
}
