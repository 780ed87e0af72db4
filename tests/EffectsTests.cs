/*
 * Drives the pixelation and vignette image effects and the Cinemachine quaternion, rect and track
 * helpers, each test building its objects with Make and Add from the Scene base. Effect tests
 * advance the host with Host.Step and read back the material the effect last passed to
 * Graphics.Blit. Helper tests check values worked out by hand from quarter turns and unit vectors.
 * Near compares vectors within 1e-3 because rotated vectors carry float rounding.
 */
using Assets.Pixelation.Scripts;
using Cinemachine;
using Cinemachine.Timeline;
using Cinemachine.Utility;
using Kino;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

/// <summary>Image effects and the Cinemachine helpers, called as their callers call them.</summary>
public class EffectsTests : Scene
{
    static Camera Camera(float aspect)
    {
        // Tagging the object MainCamera is what lets Camera.main find it; the fixed aspect keeps
        // the test independent of the Screen size.
        var cam = Add<Camera>(Make("Main Camera", "MainCamera"), c => c.aspect = aspect);
        return cam;
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");

    [Fact]
    public void L1_Vignette_builds_its_material_once_and_sets_it_from_the_aspect()
    {
        var cam = Camera(2);
        var vignette = Add<VignetteScript>(cam.gameObject, v => v._color = Color.red);
        // The shader field is private, so the Add callback cannot set it and reflection does
        // instead.
        typeof(VignetteScript).GetField("_shader", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(vignette, new Shader());
        Host.Step();
        // Host.BlitMaterial holds whatever material the effect last handed to Graphics.Blit during
        // the step.
        var material = Host.BlitMaterial;
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Equal(new Vector4(0.4f, 0.25f, 0, 0), material.GetVector("_Aspect"));
        // The expected block counts agree with 128 divided by the aspect: 128 / 2 = 64 here, and
        // 128 / (16/9) = 72 in the pixelation test.
        Assert.Equal(new Vector4(128, 64, 0, 0), material.GetVector("BlockCount"));
        Assert.Equal(new Vector4(1 / 128f, 1 / 64f, 0, 0), material.GetVector("BlockSize"));
        Assert.Equal(0.5f, material.GetFloat("_Opacity"));
        Assert.Equal(Color.red, material.GetColor("_Color"));
        Host.Step();
        // A second step must blit the very same material, which shows it is built once and not on
        // every frame.
        Assert.Same(material, Host.BlitMaterial);
    }

    [Fact]
    public void L2_Pixelation_blits_blocks_from_the_main_camera_and_drops_its_material_when_disabled()
    {
        var effect = Add<Pixelation>(Camera(16 / 9f).gameObject, p => p.shader = new Shader());
        Host.Step();
        var material = Host.BlitMaterial;
        Assert.Equal(new Vector4(128, 72, 0, 0), material.GetVector("BlockCount"));
        Assert.Equal(HideFlags.HideAndDontSave, material.hideFlags);
        effect.enabled = false;
        // Object's == reports a destroyed object as null, so this passes only if disabling, which
        // sends OnDisable at once, destroyed the material.
        Assert.True(material == null);
    }

    [Fact]
    public void L2_Pixelation_turns_itself_off_without_support()
    {
        var effect = Add<Pixelation>(Camera(1).gameObject, p => p.shader = new Shader { isSupported = false });
        Host.Step();
        Assert.False(effect.enabled);
        Assert.Null(Host.BlitMaterial);
        // The scene is reset so the second half starts from a fresh camera, this time with a
        // supported shader but image effects reported unsupported.
        Host.Reset();
        SystemInfo.supportsImageEffects = false;
        effect = Add<Pixelation>(Camera(1).gameObject, p => p.shader = new Shader());
        Host.Step();
        Assert.False(effect.enabled);
    }

    [Fact]
    public void L3_Quaternion_and_rect_helpers_turn_as_worked_out_by_hand()
    {
        Quaternion quarter = Quaternion.AngleAxis(90, Vector3.up);
        // Halfway through a 90 degree turn about up, forward points 45 degrees toward right, so x
        // and z both equal sin 45.
        Near(new Vector3(Mathf.Sin(45 * Mathf.Deg2Rad), 0, Mathf.Sin(45 * Mathf.Deg2Rad)),
            UnityQuaternionExtensions.SlerpWithReferenceUp(Quaternion.identity, quarter, 0.5f, Vector3.up) * Vector3.forward);
        // Normalizing (0, 0, 0, 2) divides by its length 2, leaving w = 1.
        Quaternion q = new Quaternion(0, 0, 0, 2).Normalized();
        Assert.Equal(1, q.w);
        Vector2 rot = Quaternion.identity.GetCameraRotationToTarget(Vector3.right, Vector3.up);
        Assert.Equal(90, rot.y, 3);
        Assert.Equal(0, rot.x, 3);
        // A target straight up needs a pitch of -90 from an identity rotation, while a target to
        // the right needs a yaw of 90 and no pitch.
        Assert.Equal(-90, Quaternion.identity.GetCameraRotationToTarget(Vector3.up, Vector3.up).x, 3);
        Near(Vector3.right, Quaternion.identity.ApplyCameraRotation(new Vector2(0, 90), Vector3.up) * Vector3.forward);
        // Inflating by (2, 1) grows each side: x moves from 0 to -2 and width from 10 to 14, y
        // from 0 to -1 and height from 4 to 6.
        Rect r = new Rect(0, 0, 10, 4).Inflated(new Vector2(2, 1));
        Assert.Equal(new Rect(-2, -1, 14, 6), r);
    }

    [Fact]
    public void L3_A_forward_along_up_falls_back_to_Slerp()
    {
        // Turning forward by -90 degrees about right makes it point straight up, parallel to the
        // reference up, which is the case the test needs.
        Quaternion up = Quaternion.AngleAxis(-90, Vector3.right);
        Near(Vector3.up, up * Vector3.forward);
        Quaternion half = UnityQuaternionExtensions.SlerpWithReferenceUp(up, Quaternion.identity, 0.5f, Vector3.up);
        Near(Quaternion.Slerp(up, Quaternion.identity, 0.5f) * Vector3.forward, half * Vector3.forward);
    }

    [Fact]
    public void L4_Track_names_clips_after_their_cameras_and_mixes_every_input()
    {
        var director = Add<PlayableDirector>(Make("Director"));
        // The director binds the exposed name closeUp to a camera object named Close-up; the
        // second clip's name missing is bound to nothing.
        director.SetReferenceValue("closeUp", Add<CinemachineVirtualCameraBase>(Make("Close-up")));
        var graph = PlayableGraph.Create();
        graph.SetResolver(director);
        var track = new CinemachineTrack();
        var named = track.CreateClip<CinemachineShot>();
        ((CinemachineShot)named.asset).VirtualCamera.exposedName = "closeUp";
        var unresolved = track.CreateClip<CinemachineShot>();
        unresolved.displayName = "Wide";
        ((CinemachineShot)unresolved.asset).VirtualCamera.exposedName = "missing";
        Playable mixer = track.CreateTrackMixer(graph, director.gameObject, 2);
        // The resolved clip takes its camera's object name, while the unresolved clip keeps the
        // display name set before the mixer was made.
        Assert.Equal("Close-up", named.displayName);
        Assert.Equal("Wide", unresolved.displayName);
        Assert.Equal(2, mixer.GetInputCount());
    }
}
