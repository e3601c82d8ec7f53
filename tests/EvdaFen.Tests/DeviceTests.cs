/*
 * Exercises camera and window share wrappers against the native service: joining, placing and
 * leaving local renderers, constraining a camera to its capabilities, pan-tilt-zoom moves, and
 * per-camera settings. Each wrapper is built on a zero pointer and passed to Session's Keep, yet
 * two cameras made this way act as separate devices, as the differing capability lists and
 * settings show.
 */
using System;
using System.Collections.Generic;
using EvdaFen;
using Xunit;

public class DeviceTests : Session
{
    [Fact]
    public void CameraIsInARendererFromAddUntilRemove()
    {
        var camera = Keep(new LocalCamera(IntPtr.Zero));
        var renderer = Keep(new LocalRenderer(IntPtr.Zero));
        // A remove before any add fails, so the result tells whether the camera was in the
        // renderer.
        Assert.False(camera.RemoveFromLocalRenderer(renderer));
        // The first add returns 1; a repeated add of the same camera, or a null renderer, returns
        // 0. In the window share test a second source joining a renderer that already holds a
        // camera gets 2.
        Assert.Equal(1UL, camera.AddToLocalRenderer(renderer));
        Assert.Equal(0UL, camera.AddToLocalRenderer(renderer));
        // Placing succeeds here only because the camera was added above; the window share test
        // shows it failing before the add.
        Assert.True(camera.SetPositionInLocalRenderer(renderer, 10, 20, 640, 360, 33333333));
        Assert.True(camera.RemoveFromLocalRenderer(renderer));
        Assert.False(camera.RemoveFromLocalRenderer(renderer));
        Assert.Equal(0UL, camera.AddToLocalRenderer(null));
        // A RemoteRenderer has no native object behind it, so no camera can join one.
        Assert.False(camera.AddToRemoteRenderer(new RemoteRenderer()));
        Assert.False(camera.RemoveFromRemoteRenderer(new RemoteRenderer()));
    }

    [Fact]
    public void CameraIsConstrainedToOneOfItsOwnCapabilities()
    {
        var camera = Keep(new LocalCamera(IntPtr.Zero));
        var other = Keep(new LocalCamera(IntPtr.Zero));
        var caps = new List<VideoCapability>();
        var others = new List<VideoCapability>();
        Assert.True(camera.GetVideoCapabilities(ref caps));
        Assert.True(other.GetVideoCapabilities(ref others));
        Assert.True(caps.Count > 1);
        // Capabilities read from another camera are refused, so a constraint must use this
        // camera's own capability records.
        Assert.False(camera.SetCapabilitiesConstraint(others, 50));
        // After this, GetVideoCapabilities lists only the chosen capability, with the same native
        // pointer as before.
        Assert.True(camera.SetCapabilitiesConstraint(new List<VideoCapability> { caps[1] }, 50));
        var read = new List<VideoCapability>();
        Assert.True(camera.GetVideoCapabilities(ref read));
        Assert.Equal(caps[1].GetObjectPtr(), Assert.Single(read).GetObjectPtr());

        // A capability list given to SetConstraints replaces the earlier constraint, so caps[0] is
        // now the only one listed.
        Assert.True(camera.SetConstraints(320, 180, 1280, 720, 66666666, 33333333, 16, 9, 50, new List<VideoCapability> { caps[0] }));
        Assert.True(camera.GetVideoCapabilities(ref read));
        Assert.Equal(caps[0].GetObjectPtr(), Assert.Single(read).GetObjectPtr());
        // These are the bounds from the SetConstraints call above with the first and third values
        // swapped, and they are refused.
        Assert.False(camera.SetBoundsConstraint(1280, 180, 320, 720, 66666666, 33333333, 16, 9, 50));
        Assert.True(camera.SetMaxConstraint(1920, 1080, 16666666));
        // An aspect ratio whose second term is 0 is refused.
        Assert.False(camera.SetAspectRatioConstraint(4, 0));
    }

    [Fact]
    public void CameraMovesByAStepOrUntilStopped()
    {
        var camera = Keep(new LocalCamera(IntPtr.Zero));
        // Stopping when no start is in progress fails; the Start below begins the move that the
        // next Stop ends.
        Assert.False(camera.ControlPTZStop());
        Assert.True(camera.ControlPTZStart((CameraControlCapabilities.CameraControlDirection)1, 500));
        Assert.True(camera.ControlPTZStop());
        // A single step move needs no Start or Stop around it.
        Assert.True(camera.ControlPTZ(1, -1, 0));
    }

    [Fact]
    public void CameraSettingsAreKept()
    {
        var a = Keep(new LocalCamera(IntPtr.Zero));
        var b = Keep(new LocalCamera(IntPtr.Zero));
        // A null capabilities record is refused, while a copy of camera a's capabilities is taken.
        Assert.False(b.SetControlCapabilities(null));
        Assert.True(b.SetControlCapabilities(a.GetControlCapabilities()));
        b.SetControlDigital(true);
        Assert.True(b.SetBacklightCompensation(true));
        Assert.True(b.SetFramerateTradeOffProfile(LocalCamera.LocalCameraTradeOffProfile.LocalcameratradeoffprofileLow));
        Assert.True(b.SetResolutionTradeOffProfile(LocalCamera.LocalCameraTradeOffProfile.LocalcameratradeoffprofileMedium));
        Assert.Equal((true, true, LocalCamera.LocalCameraTradeOffProfile.LocalcameratradeoffprofileLow, LocalCamera.LocalCameraTradeOffProfile.LocalcameratradeoffprofileMedium),
            (b.IsControlDigital(), b.GetBacklightCompensation(), b.GetFramerateTradeOffProfile(), b.GetResolutionTradeOffProfile()));
        // Camera a still reads false for both, so the settings made on b stay with b.
        Assert.Equal((false, false), (a.IsControlDigital(), a.GetBacklightCompensation()));

        Assert.True(b.SetPreviewLabel("Front desk ✓"));
        Assert.Equal("Front desk ✓", b.GetPreviewLabel());
        // Non-ASCII text round-trips unchanged, and a null label reads back as an empty string.
        Assert.True(b.SetPreviewLabel(null));
        Assert.Equal("", b.GetPreviewLabel());
    }

    [Fact]
    public void WindowShareJoinsARendererBesideACameraAndIsPlacedThere()
    {
        var share = Keep(new RemoteWindowShare(IntPtr.Zero));
        var camera = Keep(new LocalCamera(IntPtr.Zero));
        var renderer = Keep(new LocalRenderer(IntPtr.Zero));
        camera.AddToLocalRenderer(renderer);
        // The share cannot be placed before it joins the renderer; once added beside the camera,
        // its add returns 2.
        Assert.False(share.SetPositionInLocalRenderer(renderer, 0, 0, 1280, 720, 33333333));
        Assert.Equal(2UL, share.AddToLocalRenderer(renderer));
        Assert.True(share.SetPositionInLocalRenderer(renderer, 0, 0, 1280, 720, 33333333));
        Assert.True(share.RemoveFromLocalRenderer(renderer));
        Assert.False(share.RemoveFromLocalRenderer(renderer));
    }
}
