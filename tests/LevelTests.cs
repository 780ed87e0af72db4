/*
 * Covers spike traps, fire and dart traps, the door that opens after enough executions, and the
 * level gate. Spikes puts the player at the origin with a Health component that reads 10 at the
 * start, places a 2×2 spike trigger half a unit below with damage 3, and applies the test's extra
 * settings. Leave steps the player out and back, so the next step counts as a fresh entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Traps, the door and the gate.</summary>
public class LevelTests : Scene
{
    GameObject player;
    Health health;

    /// <summary>
    /// The set callback runs after damage is set to 3, so a test can override any field, damage
    /// included.
    /// </summary>
    Spikes Spikes(System.Action<Spikes> set)
    {
        player = Target(0, 0);
        health = player.GetComponent<Health>();
        var spikes = Add<Spikes>(Make("Spikes", "Untagged", null, 0, -0.5f), s => { s.damage = 3; set(s); });
        Box(spikes.gameObject, 2, 2, true);
        return spikes;
    }

    /// <summary>
    /// The step spent away at x 10 lets the trigger see an exit before the player returns to the
    /// origin.
    /// </summary>
    void Leave() { player.transform.position = new Vector3(10, 0, 0); Host.Step(); player.transform.position = Vector3.zero; }

    [Fact]
    public void T1_Spikes_hurt_the_player_once_a_stay_and_again_after_leaving()
    {
        Spikes(s => { });
        Run(0.5f);
        // Standing in the spikes for 0.5 s costs only one hit: 10 − 3 = 7.
        Assert.Equal(7, health.health);
        Leave();
        Host.Step();
        // Coming back in counts as a new entry, so a second hit leaves 4.
        Assert.Equal(4, health.health);
    }

    [Fact]
    public void T1_Spikes_wait_their_delay_hurt_only_from_above_and_can_take_all()
    {
        Spikes(s => { s.hurtAfterTime = true; s.maxTimeToHurt = 0.5f; });
        // With hurtAfterTime the hit waits for maxTimeToHurt: health is untouched at 0.4 s and
        // drops to 7 at 0.6 s.
        Run(0.4f);
        Assert.Equal(10, health.health);
        Run(0.2f);
        Assert.Equal(7, health.health);
        // The scene is cleared so the second set of spikes starts fresh.
        Host.Reset();
        Spikes(s => { s.hurtWhenFalling = true; s.takeFullLife = true; });
        Run(0.1f);
        // hurtWhenFalling ignores a player who is already standing in the spikes.
        Assert.Equal(10, health.health);
        Leave();
        // Coming back in from above, at y 0.6, counts as falling onto them, and takeFullLife takes
        // all 10 health.
        player.transform.position = new Vector3(0, 0.6f, 0);
        Host.Step();
        Assert.Equal(0, health.health);
    }

    [Fact]
    public void T2_Fire_trap_lights_every_listed_fire_for_its_time()
    {
        var player = Target();
        var traps = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            // The fires sit at x 5 and x 6, away from the controller's trigger at the origin, so
            // only the controller reacts to the player.
            var t = Make("Fire" + i, "Untagged", null, 5 + i);
            Box(t);
            Add<trapFire>(t, f =>
            {
                f.fireGas = Add<ParticleSystem>(Make("Gas")).gameObject;
                f.fireEmbers = Add<ParticleSystem>(Make("Embers")).gameObject;
                f.fireLight = Add<Light>(Make("Light")).gameObject;
            });
            traps.Add(t);
        }
        var controller = Add<fireTrapController>(Make("Trap"), c => { c.trapFires = traps; c.maxActiveTime = 0.5f; });
        Box(controller.gameObject, 2, 2, true);
        // Entering the controller's trigger lights every listed fire; the second one is checked
        // for gas, embers, light and hitbox.
        Host.Step();
        var fire = traps[1].GetComponent<trapFire>();
        Assert.True(fire.fireGas.GetComponent<ParticleSystem>().isPlaying && fire.fireEmbers.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(fire.fireLight.GetComponent<Light>().enabled && fire.hitBox.enabled);
        player.transform.position = new Vector3(-10, 0, 0);
        // The player has left, so after maxActiveTime (0.5 s) the controller turns inactive and
        // every effect goes off.
        Run(0.6f);
        Assert.False(controller.active);
        Assert.False(fire.fireGas.GetComponent<ParticleSystem>().isPlaying || fire.fireLight.GetComponent<Light>().enabled || fire.hitBox.enabled);
    }

    [Fact]
    public void T3_Dart_trap_is_set_by_the_player_and_resets_after_its_time()
    {
        var player = Target();
        var dart = Add<dartTrapController>(Make("Dart"), d => d.maxActiveTime = 0.5f);
        Box(dart.gameObject, 2, 2, true);
        Host.Step();
        Assert.True(dart.active);
        player.transform.position = new Vector3(-10, 0, 0);
        // Leaving does not reset the dart trap; it stays active until its 0.5 s has passed.
        Run(0.4f);
        Assert.True(dart.active);
        Run(0.2f);
        Assert.False(dart.active);
    }

    [Fact]
    public void T4_Door_counts_executions_of_the_enemies_at_start_and_opens()
    {
        var open = Make("BaseOpen");
        // The two objects tagged Enemy that exist at start make up the total in the count text.
        Make("A", "Enemy");
        Make("B", "Enemy");
        var door = Add<UIOpenDoorScript>(Make("BaseClosed"), d => d.numberEnemy = Add<UnityEngine.UI.Text>(Make("Count")));
        Host.Step();
        Assert.False(open.activeSelf);
        // The text shows executed/total, and BaseOpen stays hidden until the executed count
        // reaches that total.
        Assert.Equal("0/2", door.numberEnemy.text);
        door.currentEnemyCount = 2;
        Host.Step();
        Assert.True(open.activeSelf);
    }

    [Fact]
    public void T5_Gate_saves_the_progress_and_loads_its_scene()
    {
        var p = Player(-5);
        var gate = Make("Gate", "Gate");
        // A tall trigger at the origin; the player starts at -5, outside it.
        Box(gate, 1, 4, true);
        Add<GateController>(gate, g => g.SceneName = "Level2");
        SceneManager.LoadScene("Level1");
        Host.Step();
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        var saving = GameObject.FindGameObjectWithTag("Saving").GetComponent<SaveLoad>();
        var score = saving.GetComponent<Score>();
        // 41.6 seconds are saved when the gate is crossed and come back as 42 after Load.
        score.seconds = 41.6f;
        p.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("Level1");
        score.seconds = 0;
        // Load restores the saved scene, Level2, even after Level1 has been loaded again.
        saving.Load(false, "player");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(42, score.seconds);
    }
}
