/*
 * Wraps one native camera object from the libEvdaFen library as a disposable managed object, and
 * forwards each public call to a cdecl export with the native pointer as the first argument. The
 * constructor makes a native copy of the camera it is given and stores a weak GCHandle to the
 * wrapper as the native user data. Dispose and the finalizer undo that in reverse order. Lists of
 * video capabilities cross the boundary through a temporary native vector that is allocated,
 * filled or read through a flat array of element pointers, and then deallocated. Strings cross as
 * UTF-8 through the MarshalPtrToUtf8 helper.
 */
using System;
using System.Runtime.InteropServices;

namespace EvdaFen
{
    public class LocalCamera : IDisposable
    {
        /// <summary>
        /// Values are 0, 1 and 2 in declaration order (Unknown = 0, Back = 2) and are marshaled as
        /// 32-bit integers, so reordering or inserting members changes the codes exchanged with the
        /// native side.
        /// </summary>
        public enum LocalCameraPosition
        {
            LocalcamerapositionUnknown,
            LocalcamerapositionFront,
            LocalcamerapositionBack,
        }

        /// <summary>
        /// Marshaled as a 32-bit integer by declaration order: High = 0, Medium = 1, Low = 2, so
        /// the native enum must use the same order.
        /// </summary>
        public enum LocalCameraTradeOffProfile
        {
            LocalcameratradeoffprofileHigh,
            LocalcameratradeoffprofileMedium,
            LocalcameratradeoffprofileLow,
        }


        /// <summary>
        /// Every import below uses the cdecl convention, and the instance entry points take the
        /// native camera pointer as their first argument. Most bool results carry an I1 return
        /// attribute so the native side's one-byte bool is read correctly; without it the marshaler
        /// would read a four-byte value.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraAddToLocalRendererNative", CallingConvention = CallingConvention.Cdecl)]
        static extern ulong DalmevelLocalCameraAddToLocalRendererNative(IntPtr c, IntPtr localRenderer);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraAddToRemoteRendererNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraAddToRemoteRendererNative(IntPtr c, IntPtr remoteRenderer);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraAllowRemoteCameraControlNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraAllowRemoteCameraControlNative(IntPtr c, bool allow);

        /// <summary>
        /// Returns a new native camera copied from other; the wrapper owns this copy and releases
        /// it through DalmevelLocalCameraDestructNative in Dispose.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraConstructCopyNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraConstructCopyNative(IntPtr other);
	
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraControlPTZNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraControlPTZNative(IntPtr c, int pan, int tilt, int zoom);

        /// <summary>
        /// The direction enum is passed as a 32-bit integer, matching the I4 marshaling used for
        /// the other enums in this class.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraControlPTZStartNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraControlPTZStartNative(IntPtr c, [MarshalAs (UnmanagedType.I4)] CameraControlCapabilities.CameraControlDirection cmd, ulong timeout);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraControlPTZStopNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraControlPTZStopNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraDestructNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalCameraDestructNative(IntPtr obj);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetBacklightCompensationNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraGetBacklightCompensationNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetControlCapabilitiesNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraGetControlCapabilitiesNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetFramerateTradeOffProfileNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern LocalCameraTradeOffProfile DalmevelLocalCameraGetFramerateTradeOffProfileNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetIdNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraGetIdNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetNameNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraGetNameNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetPositionNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern LocalCameraPosition DalmevelLocalCameraGetPositionNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetPreviewLabelNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraGetPreviewLabelNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetResolutionTradeOffProfileNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern LocalCameraTradeOffProfile DalmevelLocalCameraGetResolutionTradeOffProfileNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetVideoCapabilitiesNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraGetVideoCapabilitiesNative(IntPtr c, IntPtr capabilities);

        /// <summary>
        /// Returns a native array of element pointers for the vector and writes the element count
        /// into size; the result must be released with the matching free call below, using the same
        /// size.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetVideoCapabilitiesGetcapabilitiesArrayNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraGetVideoCapabilitiesGetcapabilitiesArrayNative(IntPtr obj, ref int size);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetVideoCapabilitiesFreecapabilitiesArrayNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraGetVideoCapabilitiesFreecapabilitiesArrayNative(IntPtr obj, int size);

        /// <summary>
        /// Allocates an empty native capability vector. The list methods use it as a temporary
        /// container and always pair it with the deallocate call after the main native call.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraVectorDalmevelVideoCapabilityAllocateNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraVectorDalmevelVideoCapabilityAllocateNative();

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraVectorDalmevelVideoCapabilityDeallocateNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalCameraVectorDalmevelVideoCapabilityDeallocateNative(IntPtr param);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraIsControlDigitalNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraIsControlDigitalNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraIsPausedNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraIsPausedNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraIsSuspendedNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraIsSuspendedNative(IntPtr c);
	
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraRemoveFromLocalRendererNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraRemoveFromLocalRendererNative(IntPtr c, IntPtr localRenderer);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraRemoveFromRemoteRendererNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraRemoveFromRemoteRendererNative(IntPtr c, IntPtr remoteRenderer);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraResumeNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalCameraResumeNative(IntPtr c);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetAspectRatioConstraintNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetAspectRatioConstraintNative(IntPtr c, uint aspectRatioWidth, uint aspectRatioHeight);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetBacklightCompensationNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetBacklightCompensationNative(IntPtr c, bool backlightCompensation);

        /// <summary>
        /// The frame intervals are 64-bit here, while DalmevelLocalCameraSetConstraintsNative
        /// declares them as 32-bit, so the two entry points do not take interval values of the same
        /// width.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetBoundsConstraintNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetBoundsConstraintNative(IntPtr c, uint minWidth, uint minHeight, uint maxWidth, uint maxHeight, ulong maxFrameInterval, ulong minFrameInterval, uint aspectRatioWidth, uint aspectRatioHeight, uint temporalSpatialTradeOff);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetCapabilitiesConstraintNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetCapabilitiesConstraintNative(IntPtr c, IntPtr capabilities, uint temporalSpatialTradeOff);

        /// <summary>
        /// Loads size element pointers from the flat objArray into the native vector obj;
        /// SetCapabilitiesConstraint frees objArray as soon as this returns.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetCapabilitiesConstraintSetcapabilitiesArrayNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraSetCapabilitiesConstraintSetcapabilitiesArrayNative(IntPtr obj, IntPtr objArray, int size);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetConstraintsNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetConstraintsNative(IntPtr c, uint minWidth, uint minHeight, uint maxWidth, uint maxHeight, uint maxFrameInterval, uint minFrameInterval, uint aspectRatioWidth, uint aspectRatioHeight, uint temporalSpatialTradeOff, IntPtr capabilities);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetConstraintsSetcapabilitiesArrayNative", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DalmevelLocalCameraSetConstraintsSetcapabilitiesArrayNative(IntPtr obj, IntPtr objArray, int size);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetControlCapabilitiesNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetControlCapabilitiesNative(IntPtr c, IntPtr caps);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetControlDigitalNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalCameraSetControlDigitalNative(IntPtr c, bool digital);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetFramerateTradeOffProfileNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetFramerateTradeOffProfileNative(IntPtr c, [MarshalAs(UnmanagedType.I4)] LocalCameraTradeOffProfile profile);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetMaxConstraintNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetMaxConstraintNative(IntPtr c, uint width, uint height, ulong frameInterval);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetNudgeTimesNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetNudgeTimesNative(IntPtr c, ulong panTime, ulong tiltTime, ulong zoomTime);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetPositionInLocalRendererNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetPositionInLocalRendererNative(IntPtr c, IntPtr localRenderer, int x, int y, uint width, uint height, ulong frameInterval);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetPreviewLabelNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetPreviewLabelNative(IntPtr c, IntPtr previewLabel);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetResolutionTradeOffProfileNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraSetResolutionTradeOffProfileNative(IntPtr c, [MarshalAs(UnmanagedType.I4)] LocalCameraTradeOffProfile profile);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetTargetBitRateNative", CallingConvention = CallingConvention.Cdecl)]
        static extern void DalmevelLocalCameraSetTargetBitRateNative(IntPtr c, uint bitRate);
	
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraShowCameraControlNative", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool DalmevelLocalCameraShowCameraControlNative(IntPtr c, bool show);

        /// <summary>
        /// Public so other code can read back the stored handle pointer and recover the wrapper
        /// with GCHandle.FromIntPtr; because the handle is weak, its Target is null once the
        /// wrapper has been collected.
        /// </summary>
        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraGetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DalmevelLocalCameraGetUserDataNative(IntPtr obj);

        [DllImport("libEvdaFen", EntryPoint = "DalmevelLocalCameraSetUserDataNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DalmevelLocalCameraSetUserDataNative(IntPtr obj, IntPtr userData);


        const string importLib = "libEvdaFen";
        /// <summary>
        /// Set once the native resources are released, which makes any later Dispose call do
        /// nothing.
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// Native camera owned by this instance. It is set only in the constructor and destroyed in
        /// Dispose.
        /// </summary>
        IntPtr objPtr;
        /// <summary>
        /// Weak handle to this wrapper that the native object holds as user data. It does not keep
        /// the wrapper alive, and it is freed in Dispose.
        /// </summary>
        GCHandle userDataHandle;

        /// <summary>
        /// Exposes the native pointer so other wrappers can pass this camera to native calls;
        /// ownership stays with this instance, so callers must not use the pointer after Dispose.
        /// </summary>
        public IntPtr GetObjectPtr()
        {
            return objPtr;
        }

        /// <summary>
        /// Takes a pointer to an existing native camera and builds an independent native copy
        /// instead of adopting the pointer, so the caller keeps ownership of other.
        /// </summary>
        public LocalCamera(IntPtr other)
        {
            objPtr = DalmevelLocalCameraConstructCopyNative(other);
            // A weak handle is used so the native back-reference does not stop the garbage
            // collector from finalizing this wrapper.
            userDataHandle = GCHandle.Alloc(this, GCHandleType.Weak);
            // Stores the handle's integer form on the native object so native-side code can map
            // the camera back to this managed instance.
            DalmevelLocalCameraSetUserDataNative(objPtr, GCHandle.ToIntPtr(userDataHandle));
        }


        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~LocalCamera()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running later and repeating the release.
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // Guards against a double release: the handle free and the native destruct would
            // otherwise run twice on the second call.
            if (!disposed)
            {
                if (objPtr != System.IntPtr.Zero)
                {
                    // The user data is cleared before the handle is freed, so the native object
                    // never holds the value of a handle that has already been freed.
                    DalmevelLocalCameraSetUserDataNative(objPtr, System.IntPtr.Zero);
                    userDataHandle.Free();
                    // The native object is destroyed last, after nothing on it refers to managed
                    // state.
                    DalmevelLocalCameraDestructNative(objPtr);
                }
                disposed = true;
            }
        }

        
        public ulong AddToLocalRenderer(LocalRenderer localRenderer)
        {
            // A null renderer is passed as a zero pointer instead of throwing; the ulong result
            // comes straight from the native call.
            return DalmevelLocalCameraAddToLocalRendererNative(objPtr, localRenderer != null ? localRenderer.GetObjectPtr() : IntPtr.Zero);
        }

        public bool AddToRemoteRenderer(RemoteRenderer remoteRenderer)
        {
            return DalmevelLocalCameraAddToRemoteRendererNative(objPtr, remoteRenderer != null ? remoteRenderer.GetObjectPtr() : IntPtr.Zero);
        }

        public bool AllowRemoteCameraControl(bool allow)
        {
            return DalmevelLocalCameraAllowRemoteCameraControlNative(objPtr, allow);
        }

        /// <summary>
        /// Pan, tilt and zoom are passed through unchanged as signed 32-bit values; the bool result
        /// is the native call's answer.
        /// </summary>
        public bool ControlPTZ(int pan, int tilt, int zoom)
        {
            return DalmevelLocalCameraControlPTZNative(objPtr,pan,tilt,zoom);
        }
	
        /// <summary>
        /// Starts a movement in the given direction, and ControlPTZStop is the paired call that
        /// ends it; timeout goes to native code unchanged as a 64-bit value.
        /// </summary>
        public bool ControlPTZStart(CameraControlCapabilities.CameraControlDirection cmd, ulong timeout)
        {
            return DalmevelLocalCameraControlPTZStartNative(objPtr, cmd, timeout);
        }
	
        public bool ControlPTZStop()
        {
            return DalmevelLocalCameraControlPTZStopNative(objPtr);
        }

        public bool GetBacklightCompensation()
        {
            return DalmevelLocalCameraGetBacklightCompensationNative(objPtr);
        }

        /// <summary>
        /// Wraps the returned native pointer in a new CameraControlCapabilities object on every
        /// call, so two calls yield two separate wrapper objects.
        /// </summary>
        public CameraControlCapabilities GetControlCapabilities()
        {
            return new CameraControlCapabilities(DalmevelLocalCameraGetControlCapabilitiesNative(objPtr));
        }

        public LocalCamera.LocalCameraTradeOffProfile GetFramerateTradeOffProfile()
        {
            return DalmevelLocalCameraGetFramerateTradeOffProfileNative(objPtr);
        }

        public String GetId()
        {
            IntPtr id = DalmevelLocalCameraGetIdNative(objPtr);
            // Converts the native UTF-8 string to a managed string; this method reads the returned
            // pointer and does not release it.
            return (String)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(id);
        }

        public String GetName()
        {
            IntPtr name = DalmevelLocalCameraGetNameNative(objPtr);
            // Same conversion as GetId, applied to the camera name pointer.
            return (String)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(name);
        }

        public LocalCamera.LocalCameraPosition GetPosition()
        {
            return DalmevelLocalCameraGetPositionNative(objPtr);
        }

        public String GetPreviewLabel()
        {
            IntPtr previewLabel = DalmevelLocalCameraGetPreviewLabelNative(objPtr);
            // Reads the label with the same UTF-8 conversion that SetPreviewLabel uses in the
            // other direction.
            return (String)MarshalPtrToUtf8.GetInstance().MarshalNativeToManaged(previewLabel);
        }

        public LocalCamera.LocalCameraTradeOffProfile GetResolutionTradeOffProfile()
        {
            return DalmevelLocalCameraGetResolutionTradeOffProfileNative(objPtr);
        }

        /// <summary>
        /// Replaces the caller's list through ref with a newly built list, and does not append to
        /// the existing one. The list is built whether or not the native call reports success, so a
        /// false result can still come with whatever the vector holds, possibly an empty list.
        /// </summary>
        public bool GetVideoCapabilities(ref System.Collections.Generic.List<VideoCapability> capabilities)
        {
            IntPtr vectorCapabilities = DalmevelLocalCameraVectorDalmevelVideoCapabilityAllocateNative();
            // The native call fills the freshly allocated vector; result is kept and returned only
            // after cleanup.
            bool result = DalmevelLocalCameraGetVideoCapabilitiesNative(objPtr, vectorCapabilities);

            var listCapabilities = new System.Collections.Generic.List<VideoCapability>();

            int size = 0;
            // Flattens the vector into an array of element pointers and sets size; with no
            // capabilities, size stays 0 and the loop below adds nothing.
            var arrayCapabilities = DalmevelLocalCameraGetVideoCapabilitiesGetcapabilitiesArrayNative(vectorCapabilities, ref size);
            for (int i = 0; i < size; i++)
            {
                // Each element is read at offset i times the pointer size; on a 64-bit process
                // with size 3 the reads are at offsets 0, 8 and 16. Marshal.SizeOf on an IntPtr
                // value gives the pointer size.
                listCapabilities.Add(new VideoCapability(Marshal.ReadIntPtr(arrayCapabilities + (i * Marshal.SizeOf(arrayCapabilities)))));
            }
            capabilities = listCapabilities;
            // Releases the temporary array and then the vector, after every wrapper has been
            // created from the element pointers while both were still allocated.
            DalmevelLocalCameraGetVideoCapabilitiesFreecapabilitiesArrayNative(arrayCapabilities, size);
            DalmevelLocalCameraVectorDalmevelVideoCapabilityDeallocateNative(vectorCapabilities);
            return result;
        }

        public bool IsControlDigital()
        {
            return DalmevelLocalCameraIsControlDigitalNative(objPtr);
        }

        public bool IsPaused()
        {
            return DalmevelLocalCameraIsPausedNative(objPtr);
        }

        public bool IsSuspended()
        {
            return DalmevelLocalCameraIsSuspendedNative(objPtr);
        }

        public bool RemoveFromLocalRenderer(LocalRenderer localRenderer)
        {
            // Null is forwarded as a zero pointer, just as in AddToLocalRenderer.
            return DalmevelLocalCameraRemoveFromLocalRendererNative(objPtr, localRenderer != null ? localRenderer.GetObjectPtr() : IntPtr.Zero);
        }

        public bool RemoveFromRemoteRenderer(RemoteRenderer remoteRenderer)
        {
            // Null is forwarded as a zero pointer, just as in AddToRemoteRenderer.
            return DalmevelLocalCameraRemoveFromRemoteRendererNative(objPtr, remoteRenderer != null ? remoteRenderer.GetObjectPtr() : IntPtr.Zero);
        }

        public void Resume()
        {
            DalmevelLocalCameraResumeNative(objPtr);
        }

        public bool SetAspectRatioConstraint(uint aspectRatioWidth, uint aspectRatioHeight)
        {
            return DalmevelLocalCameraSetAspectRatioConstraintNative(objPtr, aspectRatioWidth, aspectRatioHeight);
        }

        public bool SetBacklightCompensation(bool backlightCompensation)
        {
            return DalmevelLocalCameraSetBacklightCompensationNative(objPtr, backlightCompensation);
        }

        public bool SetBoundsConstraint(uint minWidth, uint minHeight, uint maxWidth, uint maxHeight, ulong maxFrameInterval, ulong minFrameInterval, uint aspectRatioWidth, uint aspectRatioHeight, uint temporalSpatialTradeOff)
        {
            return DalmevelLocalCameraSetBoundsConstraintNative(objPtr, minWidth, minHeight, maxWidth, maxHeight, maxFrameInterval, minFrameInterval, aspectRatioWidth, aspectRatioHeight, temporalSpatialTradeOff);
        }

        /// <summary>
        /// Copies the native pointer of each list element into a temporary vector and applies it as
        /// a constraint. A null list throws at capabilities.Count, and a null element throws at
        /// GetObjectPtr; in either case the buffers allocated so far are not released.
        /// </summary>
        public bool SetCapabilitiesConstraint(System.Collections.Generic.List<VideoCapability> capabilities, uint temporalSpatialTradeOff)
        {
            IntPtr vectorCapabilities = DalmevelLocalCameraVectorDalmevelVideoCapabilityAllocateNative();
            // Unmanaged block sized one pointer per element; for three capabilities on a 64-bit
            // process this is 24 bytes, written at offsets 0, 8 and 16.
            IntPtr arrayCapabilities = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * capabilities.Count);
            int i = 0;
            foreach (VideoCapability capability in capabilities)
            {
                Marshal.WriteIntPtr(arrayCapabilities + (i * Marshal.SizeOf(arrayCapabilities)), capability.GetObjectPtr());
                i++;
            }
            // Passes the counted number of pointers actually written, which equals the list count.
            DalmevelLocalCameraSetCapabilitiesConstraintSetcapabilitiesArrayNative(vectorCapabilities, arrayCapabilities, i);
            // The temporary block is freed right after the vector is loaded and before the
            // constraint call, so the vector setter must take what it needs before it returns.
            Marshal.FreeHGlobal(arrayCapabilities);
            bool retVal = DalmevelLocalCameraSetCapabilitiesConstraintNative(objPtr, vectorCapabilities, temporalSpatialTradeOff);
            // The vector is released after the native call has returned, so the constraint call
            // must not keep a reference to it.
            DalmevelLocalCameraVectorDalmevelVideoCapabilityDeallocateNative(vectorCapabilities);
            return retVal;
        }

        /// <summary>
        /// Uses the same pointer-array and temporary-vector sequence as SetCapabilitiesConstraint,
        /// and sends the size, frame-interval, aspect-ratio and trade-off values in the same call.
        /// The frame intervals here are uint, while SetBoundsConstraint takes them as ulong.
        /// </summary>
        public bool SetConstraints(uint minWidth, uint minHeight, uint maxWidth, uint maxHeight, uint maxFrameInterval, uint minFrameInterval, uint aspectRatioWidth, uint aspectRatioHeight, uint temporalSpatialTradeOff, System.Collections.Generic.List<VideoCapability> capabilities)
        {
            IntPtr vectorCapabilities = DalmevelLocalCameraVectorDalmevelVideoCapabilityAllocateNative();
            // Sized from capabilities.Count, so a null list throws before any native call, and an
            // empty list gives a zero-length block and an empty vector.
            IntPtr arrayCapabilities = Marshal.AllocHGlobal(Marshal.SizeOf<IntPtr>() * capabilities.Count);
            int i = 0;
            foreach (VideoCapability capability in capabilities)
            {
                Marshal.WriteIntPtr(arrayCapabilities + (i * Marshal.SizeOf(arrayCapabilities)), capability.GetObjectPtr());
                i++;
            }
            DalmevelLocalCameraSetConstraintsSetcapabilitiesArrayNative(vectorCapabilities, arrayCapabilities, i);
            // Freed before the constraint call, so the vector must already hold the pointers by
            // this point.
            Marshal.FreeHGlobal(arrayCapabilities);
            bool retVal = DalmevelLocalCameraSetConstraintsNative(objPtr, minWidth, minHeight, maxWidth, maxHeight, maxFrameInterval, minFrameInterval, aspectRatioWidth, aspectRatioHeight, temporalSpatialTradeOff, vectorCapabilities);
            DalmevelLocalCameraVectorDalmevelVideoCapabilityDeallocateNative(vectorCapabilities);
            return retVal;
        }

        /// <summary>
        /// A null capabilities object is sent as a zero pointer; otherwise the native pointer owned
        /// by caps is passed and caps keeps ownership.
        /// </summary>
        public bool SetControlCapabilities(CameraControlCapabilities caps)
        {
            return DalmevelLocalCameraSetControlCapabilitiesNative(objPtr, caps != null ? caps.GetObjectPtr() : IntPtr.Zero);
        }

        public void SetControlDigital(bool digital)
        {
            DalmevelLocalCameraSetControlDigitalNative(objPtr, digital);
        }

        public bool SetFramerateTradeOffProfile(LocalCamera.LocalCameraTradeOffProfile profile)
        {
            return DalmevelLocalCameraSetFramerateTradeOffProfileNative(objPtr, profile);
        }

        /// <summary>
        /// Here frameInterval is 64-bit, like the intervals in SetBoundsConstraint.
        /// </summary>
        public bool SetMaxConstraint(uint width, uint height, ulong frameInterval)
        {
            return DalmevelLocalCameraSetMaxConstraintNative(objPtr, width, height, frameInterval);
        }

        /// <summary>
        /// The three times go to native code unchanged as 64-bit values; no range check is done
        /// here.
        /// </summary>
        public bool SetNudgeTimes(ulong panTime, ulong tiltTime, ulong zoomTime)
        {
            return DalmevelLocalCameraSetNudgeTimesNative(objPtr, panTime, tiltTime, zoomTime);
        }

        public bool SetPositionInLocalRenderer(LocalRenderer localRenderer, int x, int y, uint width, uint height, ulong frameInterval)
        {
            // Null renderer becomes a zero pointer, and the position, size and interval values are
            // forwarded as given.
            return DalmevelLocalCameraSetPositionInLocalRendererNative(objPtr, localRenderer != null ? localRenderer.GetObjectPtr() : IntPtr.Zero, x, y, width, height, frameInterval);
        }

        public bool SetPreviewLabel(String previewLabel)
        {
            // A null label is turned into an empty string before conversion, so native code always
            // receives a valid UTF-8 buffer.
            var nativePreviewLabel = MarshalPtrToUtf8.GetInstance().MarshalManagedToNative(previewLabel ?? string.Empty);
            bool result = DalmevelLocalCameraSetPreviewLabelNative(objPtr, nativePreviewLabel);
            // The converted buffer is freed right after the native call, so the native side must
            // copy the label if it keeps it.
            Marshal.FreeHGlobal(nativePreviewLabel);
            return result;
        }

        public bool SetResolutionTradeOffProfile(LocalCamera.LocalCameraTradeOffProfile profile)
        {
            return DalmevelLocalCameraSetResolutionTradeOffProfileNative(objPtr, profile);
        }

        public void SetTargetBitRate(uint bitRate)
        {
            // Forwards the bit rate unchanged and returns nothing, so the caller gets no success
            // or failure signal from this call.
            DalmevelLocalCameraSetTargetBitRateNative(objPtr, bitRate);
        }
	
        public bool ShowCameraControl(bool show)
        {
            return DalmevelLocalCameraShowCameraControlNative(objPtr, show);
        }
    }
}
