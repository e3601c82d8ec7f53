/*
 * Wraps native room records and room callbacks for managed code. Each factory pairs a native
 * default constructor with its destructor. Each record class keeps the native pointer, copies the
 * native fields into public fields once in its constructor, and writes those fields back in
 * GetObjectPtr just before handing the pointer on. The static handlers get a native room pointer
 * from native callbacks and resolve it to a managed Room. They turn UTF-8 strings and record
 * pointers into managed values and forward the event to the listener stored on that Room, if one
 * is set.
 */
using System;

namespace EvdaFen
{
    public partial class Room : IDisposable
    {
        /// <summary>
        /// Create allocates a native default RoomProperties and wraps its pointer, and Destroy
        /// hands that wrapper's pointer to the native destructor. Nothing in this factory frees the
        /// native object except Destroy, so each Create needs a matching Destroy.
        /// </summary>
        public class RoomPropertiesFactory
        {
            private const string importLib = "libEvdaFen";

            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern System.IntPtr DalmevelRoomPropertiesConstructDefaultNative();
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern void DalmevelRoomPropertiesDestructNative(System.IntPtr obj);

            /// <summary>
            /// The returned wrapper is built straight from the fresh native pointer, so its fields
            /// start from whatever defaults the native constructor sets.
            /// </summary>
            public static RoomProperties Create()
            {
                return new RoomProperties(DalmevelRoomPropertiesConstructDefaultNative());
            }

            /// <summary>
            /// The pointer is passed to the native destructor, so the wrapper should not be used
            /// again after this call.
            /// </summary>
            public static void Destroy(RoomProperties obj)
            {
                DalmevelRoomPropertiesDestructNative(obj.GetObjectPtr());
            }
        }

        /// <summary>
        /// Works like RoomPropertiesFactory, but for GenerationDiff records.
        /// </summary>
        public class GenerationDiffFactory
        {
            private const string importLib = "libEvdaFen";

            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern System.IntPtr DalmevelGenerationDiffConstructDefaultNative();
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern void DalmevelGenerationDiffDestructNative(System.IntPtr obj);

            public static GenerationDiff Create()
            {
                return new GenerationDiff(DalmevelGenerationDiffConstructDefaultNative());
            }

            public static void Destroy(GenerationDiff obj)
            {
                // GetObjectPtr first pushes newIndex, oldIndex and participant into the native
                // object, so the last managed edits are written just before the object is
                // destroyed. The wrapper still holds the freed pointer afterwards and must not be
                // passed on again.
                DalmevelGenerationDiffDestructNative(obj.GetObjectPtr());
            }
        }

        /// <summary>
        /// A managed copy of a native record that holds two indices and a participant. The public
        /// fields are read from native once, in the constructor. Later native changes are not seen
        /// by an existing wrapper, and managed edits reach native code only when GetObjectPtr is
        /// called.
        /// </summary>
        public class GenerationDiff
        {
            private const string importLib = "libEvdaFen";
            /// <summary>
            /// Not freed by this class; objects from GenerationDiffFactory.Create are released
            /// through GenerationDiffFactory.Destroy.
            /// </summary>
            private System.IntPtr objPtr;
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            static extern int DalmevelGenerationDiffGetnewIndexNative(System.IntPtr obj);
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            static extern void DalmevelGenerationDiffSetnewIndexNative(System.IntPtr obj, int newIndex);
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            static extern int DalmevelGenerationDiffGetoldIndexNative(System.IntPtr obj);
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            static extern void DalmevelGenerationDiffSetoldIndexNative(System.IntPtr obj, int oldIndex);
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            static extern System.IntPtr DalmevelGenerationDiffGetparticipantNative(System.IntPtr obj);
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            static extern void DalmevelGenerationDiffSetparticipantNative(System.IntPtr obj, System.IntPtr participant);

            /// <summary>
            /// Syncs managed fields into native before returning the pointer, so any native call
            /// given this pointer sees current values. For example, setting newIndex to 3 and then
            /// passing GetObjectPtr() makes native code read 3. Each call repeats all three writes.
            /// </summary>
            public System.IntPtr GetObjectPtr()
            {
                DalmevelGenerationDiffSetnewIndexNative(objPtr, newIndex);
                DalmevelGenerationDiffSetoldIndexNative(objPtr, oldIndex);
                // A null participant is written as IntPtr.Zero, which clears the native
                // participant rather than leaving the old one in place.
                DalmevelGenerationDiffSetparticipantNative(objPtr, participant != null ? participant.GetObjectPtr() : System.IntPtr.Zero);
                return objPtr;
            }

            public GenerationDiff(System.IntPtr obj)
            {
                objPtr = obj;
                // The local shadows the field. It is resolved first and stored into
                // this.participant only after the indices are read.
                Participant participant = null;
                {
                    // A zero native participant pointer leaves the participant field null.
                    if (DalmevelGenerationDiffGetparticipantNative(objPtr) != System.IntPtr.Zero)
                    {
                        // A Participant's native user data holds a GCHandle to its managed wrapper
                        // when one has been registered. If the user data is zero, a new wrapper is
                        // built over the pointer. Otherwise the existing managed object is reused,
                        // so the same native participant keeps mapping to the same managed
                        // Participant.
                        if (Participant.DalmevelParticipantGetUserDataNative(DalmevelGenerationDiffGetparticipantNative(objPtr)) == System.IntPtr.Zero)
                        {
                            participant = new Participant(DalmevelGenerationDiffGetparticipantNative(objPtr));
                        }
                        else
                        {
                            participant = (Participant)(System.Runtime.InteropServices.GCHandle.FromIntPtr(Participant.DalmevelParticipantGetUserDataNative(DalmevelGenerationDiffGetparticipantNative(objPtr))).Target);
                        }
                    }
                }
                // Both indices are copied once here; the class does no range checks on them.
                newIndex = DalmevelGenerationDiffGetnewIndexNative(objPtr);
                oldIndex = DalmevelGenerationDiffGetoldIndexNative(objPtr);
                this.participant = participant;
            }

        public int newIndex;
            public int oldIndex;
            public Participant participant;
        }

        /// <summary>
        /// Works like the other factories, for RoleAuthorization.
        /// </summary>
        public class RoleAuthorizationFactory
        {
            private const string importLib = "libEvdaFen";

            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern System.IntPtr DalmevelRoleAuthorizationConstructDefaultNative();
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern void DalmevelRoleAuthorizationDestructNative(System.IntPtr obj);

            public static RoleAuthorization Create()
            {
                return new RoleAuthorization(DalmevelRoleAuthorizationConstructDefaultNative());
            }

            public static void Destroy(RoleAuthorization obj)
            {
                DalmevelRoleAuthorizationDestructNative(obj.GetObjectPtr());
            }
        }

        /// <summary>
        /// A managed copy of a native flag and pass-code string, with the string crossing the
        /// boundary as UTF-8 through MarshalPtrToUtf8.
        /// </summary>
        public class RoleAuthorization
        {
            private const string importLib = "libEvdaFen";
            private System.IntPtr objPtr;
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
            static extern bool DalmevelRoleAuthorizationGethasPassCodeNative(System.IntPtr obj);
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
            static extern void DalmevelRoleAuthorizationSethasPassCodeNative(System.IntPtr obj, bool hasPassCode);
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            static extern System.IntPtr DalmevelRoleAuthorizationGetpassCodeNative(System.IntPtr obj);
            [System.Runtime.InteropServices.DllImport("libEvdaFen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            static extern void DalmevelRoleAuthorizationSetpassCodeNative(System.IntPtr obj, System.IntPtr passCode);

            /// <summary>
            /// Marshals passCode into a temporary unmanaged UTF-8 buffer, writes the flag and the
            /// string into the native object, then frees the buffer before returning. The native
            /// setter is therefore relied on to keep its own copy of the text.
            /// </summary>
            public System.IntPtr GetObjectPtr()
            {
                System.IntPtr passCodeNative = new System.IntPtr();
                // A null passCode is sent as an empty string, so the setter always receives a
                // valid buffer. For example, passCode = null with hasPassCode = false writes false
                // and "".
                passCodeNative = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(passCode ?? string.Empty);
                DalmevelRoleAuthorizationSethasPassCodeNative(objPtr, hasPassCode);
                DalmevelRoleAuthorizationSetpassCodeNative(objPtr, passCodeNative);
                // Released once the setter has returned; the buffer is not reused across calls.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(passCodeNative);
                return objPtr;
            }

            /// <summary>
            /// Reads the flag and decodes the native UTF-8 pass code once; later native changes are
            /// not reflected.
            /// </summary>
            public RoleAuthorization(System.IntPtr obj)
            {
                objPtr = obj;
                hasPassCode = DalmevelRoleAuthorizationGethasPassCodeNative(objPtr);
                passCode = (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(DalmevelRoleAuthorizationGetpassCodeNative(objPtr));
            }

        public bool hasPassCode;
            public string passCode;
        }

        /// <summary>
        /// All the static handlers below share one pattern. A zero room pointer leaves _room null.
        /// If the room's user data is set, it holds a GCHandle to the live managed Room, which is
        /// reused. If it is zero, a new Room wraps the same pointer. The result then goes to that
        /// Room's matching listener field.
        /// </summary>
        static void OnRemoveRoleChangeAuthorizationResultDelegate(System.IntPtr room, RoomRemoveRoleChangeAuthorizationResult result, System.IntPtr userContext)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            System.IntPtr userContext_cstr = new System.IntPtr();
            // The native helper turns the opaque userContext into a UTF-8 C string, which is
            // decoded to a managed string only if a listener is present.
            userContext_cstr = DalmevelRoomOnRemoveRoleChangeAuthorizationResultGetuserContextCStr(userContext);
            // When no listener is registered, the result is dropped without any other action.
            if (_room._mIRemoveRoleChangeAuthorization != null)
            {
                _room._mIRemoveRoleChangeAuthorization.OnRemoveRoleChangeAuthorizationResult(result, (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(userContext_cstr));
            }
        }
        /// <summary>
        /// Same resolution and context decoding as above, routed to the role-change request
        /// listener.
        /// </summary>
        static void OnRequestRoleChangeResultDelegate(System.IntPtr room, RoomRequestRoleChangeResult result, System.IntPtr userContext)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            System.IntPtr userContext_cstr = new System.IntPtr();
            userContext_cstr = DalmevelRoomOnRequestRoleChangeResultGetuserContextCStr(userContext);
            if (_room._mIRequestRoleChange != null)
            {
                _room._mIRequestRoleChange.OnRequestRoleChangeResult(result, (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(userContext_cstr));
            }
        }
        /// <summary>
        /// Property-change events carry no user context; the native properties pointer is wrapped
        /// before forwarding.
        /// </summary>
        static void OnRoomPropertiesChangedDelegate(System.IntPtr room, System.IntPtr roomProperties)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            RoomProperties _roomProperties = null;
            // A new RoomProperties wrapper is built on every event, so listeners get a separate
            // object each time. Object identity cannot be used to match one event with another.
            _roomProperties = new RoomProperties(roomProperties);
            if (_room._mIRegisterRoomPropertiesEventListener != null)
            {
                _room._mIRegisterRoomPropertiesEventListener.OnRoomPropertiesChanged(_roomProperties);
            }
        }

        /// <summary>
        /// Both the requested favorite state and the result code are passed to the listener
        /// unchanged.
        /// </summary>
        static void OnSetFavoriteResultDelegate(System.IntPtr room, bool isFavorite, RoomSetFavoriteResult result)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            if (_room._mISetFavorite != null)
            {
                _room._mISetFavorite.OnSetFavoriteResult(isFavorite, result);
            }
        }
        /// <summary>
        /// Same pattern as the remove handler, with its own context helper and listener field.
        /// </summary>
        static void OnSetRoleChangeAuthorizationResultDelegate(System.IntPtr room, RoomSetRoleChangeAuthorizationResult result, System.IntPtr userContext)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            System.IntPtr userContext_cstr = new System.IntPtr();
            userContext_cstr = DalmevelRoomOnSetRoleChangeAuthorizationResultGetuserContextCStr(userContext);
            if (_room._mISetRoleChangeAuthorization != null)
            {
                _room._mISetRoleChangeAuthorization.OnSetRoleChangeAuthorizationResult(result, (string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(userContext_cstr));
            }
        }
        /// <summary>
        /// Carries only the result code, so no string marshalling is needed.
        /// </summary>
        static void OnSetRoomPropertiesResultDelegate(System.IntPtr room, RoomSetPropertiesResult result)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            if (_room._mISetRoomProperties != null)
            {
                _room._mISetRoomProperties.OnSetRoomPropertiesResult(result);
            }
        }
        /// <summary>
        /// The subject arrives as a native UTF-8 pointer and is decoded to a managed string just
        /// before the listener call.
        /// </summary>
        static void OnSetSubjectDelegate(System.IntPtr room, System.IntPtr subject)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            if (_room._mIRegisterSubjectEventListener != null)
            {
                _room._mIRegisterSubjectEventListener.OnSetSubject((string)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(subject));
            }
        }
        /// <summary>
        /// This handler and the support-changed handler both use
        /// _mIRegisterUnprocessedAudioEventListener, so a single listener receives both kinds of
        /// unprocessed-audio event.
        /// </summary>
        static void OnUnprocessedAudioStartedDelegate(System.IntPtr room, bool started)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            if (_room._mIRegisterUnprocessedAudioEventListener != null)
            {
                _room._mIRegisterUnprocessedAudioEventListener.OnUnprocessedAudioStarted(started);
            }
        }
        /// <summary>
        /// Reports whether unprocessed audio is supported, through the same listener that receives
        /// the started event.
        /// </summary>
        static void OnUnprocessedAudioSupportChangedDelegate(System.IntPtr room, bool supported)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            if (_room._mIRegisterUnprocessedAudioEventListener != null)
            {
                _room._mIRegisterUnprocessedAudioEventListener.OnUnprocessedAudioSupportChanged(supported);
            }
        }
        /// <summary>
        /// Forwards the recorder-in-call flag unchanged to the recorder listener, following the
        /// same room resolution as the other handlers.
        /// </summary>
        static void RecorderInCallDelegate(System.IntPtr room, bool recorderInCall)
        {
            Room _room = null;
            {
                if (room != System.IntPtr.Zero)
                {
                    if (DalmevelRoomGetUserDataNative(room) == System.IntPtr.Zero)
                    {
                        _room = new Room(room);
                    }
                    else
                    {
                        _room = (Room)(System.Runtime.InteropServices.GCHandle.FromIntPtr(DalmevelRoomGetUserDataNative(room)).Target);
                    }
                }
            }
            if (_room._mIRegisterRecorderInCallEventListener != null)
            {
                _room._mIRegisterRecorderInCallEventListener.RecorderInCall(recorderInCall);
            }
        }
    }
}
