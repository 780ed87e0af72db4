/*
 * Presentation tests build small scenes with the Scene helpers, advance them frame by frame with
 * Run or Host.Step, and assert on the state the game's presentation scripts leave behind. The
 * scripts covered are captions, screen and UI fades, animator flags, a charge bar, companion
 * movement and lighting, the tutorial, the intro camera, the execution burst and camera follow.
 * Each test sets inspector values in the Add callback before any frame runs, so each script's
 * first update already sees them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PresentationTests : Scene
{
    /// <summary>
    /// Reads the alpha of the newest entry in Host.Drawn, cast to Color; V2 takes it as the opacity
    /// of the full-screen cover FadeOut draws each frame.
    /// </summary>
    static float Cover() => ((Color)Host.Drawn.Last()).a;

    [Fact]
    public void V1_Captions_advance_to_the_last_then_fade_and_load_the_menu()
    {
        var fade = MainCamera().GetComponent<FadeOut>();
        var subs = Add<subtitlesController>(Make("Subtitles"), s =>
        {
            s.subtitles = Add<Text>(Make("Text"));
            s.captions = Enumerable.Range(0, 9).Select(i => "line " + i).ToList();
            s.maxCaptionTimer = 0.1f;
        });
        // At 1/60 s per frame, 0.45 s is 27 frames, past four 0.1 s caption intervals, so the
        // fifth caption, index 4, is expected.
        Run(0.45f);
        Assert.Equal("line 4", subs.subtitles.text);
        // After 0.95 s in all, the index has reached 8, the last of the nine captions, and the
        // camera's FadeOut is expected to be fading the screen out.
        Run(0.5f);
        Assert.Equal(8, subs.i);
        Assert.True(fade.FadeScreen);
        Assert.Equal(FadeOut.Fade.FadeOut, fade.fade);
        // The menu scene is not yet loaded 2.7 s into the fade but is by 3.1 s; until then the
        // active scene name is still empty.
        Run(2.7f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Run(0.4f);
        Assert.Equal("BB_MENU00", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void V2_Screen_fade_darkens_over_time_stays_dark_and_clears_again()
    {
        var fade = MainCamera().GetComponent<FadeOut>();
        fade.fadeMultiplier = 1;
        // One frame with FadeScreen still false is expected to draw a fully clear cover.
        Host.Step();
        Assert.Equal(0, Cover());
        fade.FadeScreen = true;
        // With fadeMultiplier 1 the alpha rises by one per second: 0.5 s gives 0.5, and the
        // further second only takes it to the cap of 1.
        Run(0.5f);
        Assert.Equal(0.5f, Cover(), 2);
        Run(1);
        Assert.Equal(1, Cover());
        // Switching the direction to FadeIn lowers the alpha at the same rate: 1 − 0.25 = 0.75.
        fade.fade = FadeOut.Fade.FadeIn;
        Run(0.25f);
        Assert.Equal(0.75f, Cover(), 2);
    }

    [Fact]
    public void V3_UI_fades_in_from_black_to_white()
    {
        var text = Add<Text>(Make("Title"));
        var ui = Add<UIFadeInOut>(text.gameObject);
        // The text starts black and its red channel reaches 0.5 after one second, so a full fade
        // takes about two seconds and then clears FadeUI.
        Run(1);
        Assert.Equal(0.5f, text.color.r, 1);
        Run(1.1f);
        Assert.Equal(Color.white, text.color);
        Assert.False(ui.FadeUI);
        // The direction is set before FadeUI is raised again, and the fade back to black is
        // expected to take the same two seconds.
        ui.fade = UIFadeInOut.Fade.FadeOut;
        ui.FadeUI = true;
        Run(2.1f);
        Assert.Equal(Color.black, text.color);
    }

    [Fact]
    public void V4_Fade_flag_reaches_the_animator_and_stays()
    {
        var anim = Add<Animator>(Make("Fader"));
        var fader = Add<FadeInOut>(anim.gameObject);
        Host.Step();
        Assert.False(anim.GetBool("fadeOut"));
        // The flag is raised for exactly one frame and lowered again; the assert checks that the
        // animator parameter does not follow it back to false.
        fader.fadeOut = true;
        Host.Step();
        fader.fadeOut = false;
        Host.Step();
        Assert.True(anim.GetBool("fadeOut"));
    }

    [Fact]
    public void V5_Charge_bar_fills_in_ten_seconds_and_stops_full()
    {
        var bar = Add<Image>(Make("Bar"), i => i.fillAmount = 0);
        Add<FillChargeBarScript>(bar.gameObject, f => f.Bar = bar);
        // The bar fills at 0.1 per second: 5 s gives 0.5, and 11 s would give 1.1, but it is
        // expected to stop at exactly 1.
        Run(5);
        Assert.Equal(0.5f, bar.fillAmount, 2);
        Run(6);
        Assert.Equal(1, bar.fillAmount);
    }

    [Fact]
    public void V6_Companion_closes_its_fraction_of_the_gap_each_frame()
    {
        var target = Make("Player", "Player", null, 10);
        var companion = Add<companionFollow>(Make("Companion"), c => { c.target = target.transform; c.smoothSpeed = 0.5f; });
        // With smoothSpeed 0.5, each frame closes half of the remaining gap whatever the frame
        // time: 0 to 5, then 5 to 7.5.
        Host.Step();
        Assert.Equal(5, companion.transform.position.x, 3);
        Host.Step();
        Assert.Equal(7.5f, companion.transform.position.x, 3);
    }

    [Fact]
    public void V7_Companion_light_follows_health_warns_low_and_boosts_on_gain()
    {
        // Health 10 of 40 is a quarter, and the expected intensity and range are the settings
        // times that quarter: 4 gives 1 and 100 gives 25. At this level the low-health warning is
        // expected.
        Target().GetComponent<Health>().maxHealth = 40;
        Make("Canvas", "companionCanvas");
        var gainPrefab = Prefab("Gain");
        var light = Add<companionLightController>(Make("Companion"), c =>
        {
            c.companionParticles = Add<ParticleSystem>(Make("Particles"));
            c.companionLight = Add<Light>(Make("Light"));
            c.companionGainParticles = gainPrefab;
            c.companionText = Add<Text>(Make("Text"));
            c.lightIntensity = 4;
            c.lightRange = 100;
        });
        Host.Step();
        Assert.Equal(1.25f, light.companionParticles.startSize);
        Assert.Equal(1, light.companionLight.intensity);
        Assert.Equal(25, light.companionLight.range);
        Assert.Equal(1, light.companionParticles.noise.frequency);
        Assert.Equal(0.25f, light.companionParticles.noise.strength);
        Assert.Equal("our time is running out!", light.companionText.text);
        // gain() is expected to spawn exactly one clone of the Gain prefab and to raise particle
        // size plus light range from 26.25 to 127.25; gaining is cleared again within 0.2 s.
        light.gain();
        Host.Step();
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Gain(Clone)");
        Assert.Equal(127.25f, light.companionParticles.startSize + light.companionLight.range);
        Run(0.2f);
        Assert.False(light.gaining);
    }

    [Fact]
    public void V8_Tutorial_hints_keep_health_and_move_on_after_the_execution()
    {
        // The player starts at x = -10, outside both the hint box spanning -1 to 1 and the end box
        // spanning -31 to -29, so neither trigger fires on the first frame.
        var player = Player(-10);
        var health = player.GetComponent<Health>();
        var companionText = Add<Text>(Make("CompanionText"));
        var hint = Add<textEventHandler>(Make("Hint", "Untagged", null, 0), h =>
        {
            h.abilities = textEventHandler._abilities.jump; h.text = "Press # to jump"; h.companionText = companionText;
        });
        Box(hint.gameObject, 2, 2, true);
        var dummy = Dummy(10.8f);
        var dummyHealth = dummy.GetComponent<Health>();
        dummyHealth.health = dummyHealth.maxHealth = 2;
        var enemy = Make("Enemy", "Untagged", null, 50);
        var tutorial = Add<tutorialController>(Make("Tutorial"), t =>
        {
            t.enemyDummy = dummy; t.enemy = enemy; t.enemyPosition = Make("Spot", "Untagged", null, 30).transform;
            t.companionText = companionText; t.text1 = "Now press E"; t.text2 = "Well done";
        });
        var end = Add<timeTrigger>(Make("End", "Untagged", null, -30), t => t.tc = tutorial);
        Box(end.gameObject, 2, 2, true);
        Add<textPositioner>(Make("Label"), t => t.textPosition = player.transform);
        Host.Step();
        // Health is lowered and the player steps into the hint box. The tutorial keeps health
        // infinite, so health is expected back at 3, and the # in the hint text is replaced by the
        // jump key, Space by default.
        health.health = 1;
        player.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal(3, health.health);
        Assert.Equal("Press Space to jump", companionText.text);
        Assert.Equal(Vector3.zero, GameObject.Find("Label").transform.position);
        // At x = 10 the player stands 0.8 left of the dummy. Two presses of X, the default attack
        // key, with D held between them, are expected to take the dummy's 2 health to 0 so that it
        // faints.
        player.transform.position = new Vector3(10, 0, 0);
        Press(KeyCode.X);
        Run(0.4f);
        Host.Hold(KeyCode.D);
        Run(0.25f);
        Press(KeyCode.X);
        Run(0.4f);
        Assert.True(dummy.GetComponent<Death>().fainted);
        Assert.Equal("Now press E", companionText.text);
        // E starts the execution, and the animator is put straight into the execution state. After
        // 2 s the dummy is executed, the second text shows and the enemy has moved to the spot at
        // x = 30.
        Host.Hold(KeyCode.D);
        Run(0.15f);
        Press(KeyCode.E);
        player.GetComponent<Animator>().Play("character_vymyceni");
        Run(2);
        Assert.True(dummy.GetComponent<Death>().executed);
        Assert.Equal("Well done", companionText.text);
        Assert.Equal(30, enemy.transform.position.x);
        // Walking into the end trigger at x = -30 is expected to turn infinite health off.
        player.transform.position = new Vector3(-30, 0, 0);
        Host.Step();
        Assert.False(tutorial.infiniteHealth);
    }

    [Fact]
    public void V9_Intro_camera_moves_at_its_speed_light_flickers_and_pitch_varies()
    {
        var cam = Add<introCamera>(Make("Camera"), c =>
        {
            c.startPoint = Make("Start", "Untagged", null, 0).transform;
            c.endPoint = Make("End", "Untagged", null, 3).transform;
            c.speed = 2;
        });
        var light = Add<Light>(Make("Light"));
        Add<introLightFlicker>(light.gameObject);
        var audio = Add<AudioSource>(Make("Sound"), a => a.pitch = 3);
        Add<modifyPitch>(audio.gameObject);
        // One frame is enough for the flicker to set intensity and range, and for the pitch, set
        // to 3 here, to be replaced by a value between 0.5 and 1.6.
        Host.Step();
        Assert.Equal(1 + Mathf.Sin(7 * Mathf.Deg2Rad) * 0.25f + 0.25f, light.intensity, 4);
        Assert.Equal(1003 + Mathf.Sin(7 * Mathf.Deg2Rad) * 3, light.range, 3);
        Assert.InRange(audio.pitch, 0.5f, 1.6f);
        // Run(0.98f) is 59 frames; with the earlier frame that is about one second at speed 2, so
        // x is 2. A further second would pass 3, but the camera is expected to stop at the end
        // point.
        Run(0.98f);
        Assert.Equal(2, cam.transform.position.x, 3);
        Run(1);
        Assert.Equal(3, cam.transform.position.x);
    }

    [Fact]
    public void V10_Execution_burst_colours_dims_grows_and_fades()
    {
        var burst = Make("Burst");
        var sprite = Add<SpriteRenderer>(burst);
        var light = Add<Light>(burst);
        // Index 1 picks the red entry of colors; after 0.2 s the sprite is expected to be red at
        // half alpha and the light at 0.6, while the scale is checked only against a range.
        Add<executionEffect>(burst, e => { e.colors = new List<Color> { Color.white, new Color(1, 0, 0, 1) }; e.i = 1; e.l = light; });
        Run(0.2f);
        Assert.Equal(1, sprite.color.r);
        Assert.Equal(0, sprite.color.g);
        Assert.Equal(0.5f, sprite.color.a, 3);
        Assert.Equal(0.6f, light.intensity, 3);
        Assert.InRange(burst.transform.localScale.x, 1.6f, 2.2f);
    }

    [Fact]
    public void V11_Camera_follows_its_target()
    {
        var cam = MainCamera();
        // The expected camera position is the target's (4, 1) plus the (0, 0, -10) offset
        // MainCamera gives cameraFollow.
        var target = Make("Player", "Player", null, 4, 1);
        cam.GetComponent<cameraFollow>().target = target.transform;
        Host.Step();
        Assert.Equal(new Vector3(4, 1, -10), cam.transform.position);
    }
}
