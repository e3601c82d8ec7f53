using System;
using System.Collections.Generic;
using System.Linq;
using EvdaFen;
using Xunit;

public class DeviceTests
{
    [Fact]
    public void NewCamerasHaveTheirOwnIdAndNameAndAnUnknownPosition()
    {
        using var a = new LocalCamera(IntPtr.Zero);
        using var b = new LocalCamera(IntPtr.Zero);
        using var sameAsA = new LocalCamera(a.GetObjectPtr());
        Assert.False(string.IsNullOrEmpty(a.GetId()) || string.IsNullOrEmpty(a.GetName()));
        Assert.NotEqual(a.GetId(), b.GetId());
        Assert.NotEqual(a.GetName(), b.GetName());
        Assert.Equal((a.GetId(), a.GetName()), (sameAsA.GetId(), sameAsA.GetName()));
        Assert.Equal(LocalCamera.LocalCameraPosition.LocalcamerapositionUnknown, a.GetPosition());
    }

    [Fact]
    public void CameraIsInARendererFromAddUntilRemove()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        using var renderer = new LocalRenderer(IntPtr.Zero);
        Assert.False(camera.RemoveFromLocalRenderer(renderer));
        Assert.Equal(1UL, camera.AddToLocalRenderer(renderer));
        Assert.Equal(0UL, camera.AddToLocalRenderer(renderer));
        Assert.True(camera.RemoveFromLocalRenderer(renderer));
        Assert.False(camera.RemoveFromLocalRenderer(renderer));
        Assert.Equal(0UL, camera.AddToLocalRenderer(null));
        // A RemoteRenderer has no native object behind it, so no camera can join one.
        Assert.False(camera.AddToRemoteRenderer(new RemoteRenderer()));
        Assert.False(camera.RemoveFromRemoteRenderer(new RemoteRenderer()));
    }

    [Fact]
    public void CameraIsPlacedOnlyInARendererItIsIn()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        using var renderer = new LocalRenderer(IntPtr.Zero);
        Assert.False(camera.SetPositionInLocalRenderer(renderer, 0, 0, 640, 360, 33333333));
        camera.AddToLocalRenderer(renderer);
        Assert.True(camera.SetPositionInLocalRenderer(renderer, 10, 20, 640, 360, 33333333));
        camera.RemoveFromLocalRenderer(renderer);
        Assert.False(camera.SetPositionInLocalRenderer(renderer, 10, 20, 640, 360, 33333333));
    }

    [Fact]
    public void CameraIsConstrainedToOneOfItsOwnCapabilities()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        using var other = new LocalCamera(IntPtr.Zero);
        var caps = new List<VideoCapability>();
        var others = new List<VideoCapability>();
        Assert.True(camera.GetVideoCapabilities(ref caps));
        Assert.True(other.GetVideoCapabilities(ref others));
        Assert.True(caps.Count > 1);
        Assert.False(camera.SetCapabilitiesConstraint(others, 50));
        Assert.True(camera.SetCapabilitiesConstraint(new List<VideoCapability> { caps[1] }, 50));
        var read = new List<VideoCapability>();
        Assert.True(camera.GetVideoCapabilities(ref read));
        Assert.Equal(caps[1].GetObjectPtr(), Assert.Single(read).GetObjectPtr());
    }

    [Fact]
    public void ConstraintsHoldOnlyWithEachMinimumAtMostItsMaximum()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        Assert.True(camera.SetBoundsConstraint(320, 180, 1280, 720, 66666666, 33333333, 16, 9, 50));
        Assert.False(camera.SetBoundsConstraint(1280, 180, 320, 720, 66666666, 33333333, 16, 9, 50));
        Assert.False(camera.SetBoundsConstraint(320, 180, 1280, 720, 33333333, 66666666, 16, 9, 50));
        Assert.True(camera.SetMaxConstraint(1920, 1080, 16666666));
        Assert.False(camera.SetMaxConstraint(160, 90, 16666666));
        Assert.True(camera.SetAspectRatioConstraint(4, 3));
        Assert.False(camera.SetAspectRatioConstraint(4, 0));
        Assert.False(camera.SetConstraints(320, 720, 1280, 180, 66666666, 33333333, 16, 9, 50, new List<VideoCapability>()));
    }

    [Fact]
    public void TradeOffProfilesKeepTheLastValidProfile()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        Assert.True(camera.SetFramerateTradeOffProfile(LocalCamera.LocalCameraTradeOffProfile.LocalcameratradeoffprofileLow));
        Assert.True(camera.SetResolutionTradeOffProfile(LocalCamera.LocalCameraTradeOffProfile.LocalcameratradeoffprofileMedium));
        Assert.False(camera.SetFramerateTradeOffProfile((LocalCamera.LocalCameraTradeOffProfile)3));
        Assert.Equal((LocalCamera.LocalCameraTradeOffProfile.LocalcameratradeoffprofileLow, LocalCamera.LocalCameraTradeOffProfile.LocalcameratradeoffprofileMedium),
            (camera.GetFramerateTradeOffProfile(), camera.GetResolutionTradeOffProfile()));
    }

    [Fact]
    public void PtzMovesOneAtATime()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        var left = (CameraControlCapabilities.CameraControlDirection)1;
        Assert.False(camera.ControlPTZStop());
        Assert.True(camera.ControlPTZ(1, -1, 0));
        Assert.False(camera.ControlPTZ(0, 0, 0));
        Assert.True(camera.ControlPTZStart(left, 500));
        Assert.False(camera.ControlPTZStart(left, 500));
        Assert.False(camera.ControlPTZ(1, 0, 0));
        Assert.True(camera.ControlPTZStop());
        Assert.False(camera.ControlPTZStop());
        Assert.True(camera.SetNudgeTimes(100, 200, 300));
    }

    [Fact]
    public void ControlSettingsAreKept()
    {
        using var a = new LocalCamera(IntPtr.Zero);
        using var b = new LocalCamera(IntPtr.Zero);
        var own = a.GetControlCapabilities();
        Assert.False(b.SetControlCapabilities(null));
        Assert.True(b.SetControlCapabilities(own));
        Assert.NotEqual(own.GetObjectPtr(), b.GetControlCapabilities().GetObjectPtr());
        b.SetControlDigital(true);
        Assert.True(b.IsControlDigital());
        Assert.False(a.IsControlDigital());
        Assert.True(b.AllowRemoteCameraControl(true));
        Assert.True(b.ShowCameraControl(true));
    }

    [Fact]
    public void BacklightCompensationIsKept()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        Assert.False(camera.GetBacklightCompensation());
        Assert.True(camera.SetBacklightCompensation(true));
        Assert.True(camera.GetBacklightCompensation());
    }

    [Fact]
    public void PreviewLabelIsKeptAndNullClearsIt()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        Assert.True(camera.SetPreviewLabel("Front desk ✓"));
        Assert.Equal("Front desk ✓", camera.GetPreviewLabel());
        Assert.True(camera.SetPreviewLabel(null));
        Assert.Equal("", camera.GetPreviewLabel());
    }

    [Fact]
    public void NewCameraIsNeitherPausedNorSuspendedAndResumeKeepsItSo()
    {
        using var camera = new LocalCamera(IntPtr.Zero);
        Assert.Equal((false, false), (camera.IsPaused(), camera.IsSuspended()));
        camera.Resume();
        Assert.Equal((false, false), (camera.IsPaused(), camera.IsSuspended()));
    }

    [Fact]
    public void NewWindowSharesHaveTheirOwnIdAndName()
    {
        using var a = new RemoteWindowShare(IntPtr.Zero);
        using var b = new RemoteWindowShare(IntPtr.Zero);
        using var camera = new LocalCamera(IntPtr.Zero);
        Assert.False(string.IsNullOrEmpty(a.GetId()) || string.IsNullOrEmpty(a.GetName()));
        Assert.Equal(3, new[] { a.GetId(), b.GetId(), camera.GetId() }.Distinct().Count());
        Assert.NotEqual(a.GetName(), b.GetName());
    }

    [Fact]
    public void WindowShareJoinsARendererBesideACameraAndIsPlacedThere()
    {
        using var share = new RemoteWindowShare(IntPtr.Zero);
        using var camera = new LocalCamera(IntPtr.Zero);
        using var renderer = new LocalRenderer(IntPtr.Zero);
        camera.AddToLocalRenderer(renderer);
        Assert.False(share.SetPositionInLocalRenderer(renderer, 0, 0, 1280, 720, 33333333));
        Assert.Equal(2UL, share.AddToLocalRenderer(renderer));
        Assert.True(share.SetPositionInLocalRenderer(renderer, 0, 0, 1280, 720, 33333333));
        Assert.True(share.RemoveFromLocalRenderer(renderer));
        Assert.False(share.RemoveFromLocalRenderer(renderer));
        Assert.Equal(0UL, share.AddToLocalRenderer(null));
    }
}
