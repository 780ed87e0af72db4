/*
 * Covers enemies driven by enemyBehaviour and the attack, blink, movement and faint components
 * attached to them. Level must run first: it builds the menu, camera, ground, player and enemy,
 * and stores the enemy's rigidbody and animator in fields that the assertions share. Each attack
 * component is added afterwards with short timers and then driven by Run. Where an attack phase
 * follows the current animation, the test plays that animator state by hand to move it on.
 */
using UnityEngine;
using Xunit;

/// <summary>Enemies driven by enemyBehaviour and their attacks.</summary>
public class FighterTests : Scene
{
    /// <summary>
    /// Filled by Level and read by every test after it.
    /// </summary>
    GameObject player;
    GameObject enemy;
    Rigidbody2D body;
    Animator anim;

    void Level(float playerX, float enemyX = 0)
    {
        Menu();
        MainCamera();
        Ground();
        player = Target(playerX);
        enemy = Enemy(enemyX);
        body = enemy.GetComponent<Rigidbody2D>();
        anim = enemy.GetComponent<Animator>();
    }

    /// <summary>
    /// A half-unit trigger box on a child half a unit ahead of the enemy, passed to the attacks as
    /// the hitbox they switch on and off.
    /// </summary>
    BoxCollider2D Hitbox() => Box(Make("HitBox", "Untagged", enemy.transform, 0.5f), 0.5f, 0.5f, true);

    [Fact]
    public void F1_Patrols_forward_and_turns_at_an_edge_after_a_wait()
    {
        Level(50);
        Run(0.1f);
        // The default patrol speed is 2, and the moving flag is set while walking.
        Assert.Equal(2, body.velocity.x);
        Assert.True(anim.GetBool("moving"));
        // At the ledge position the enemy stops, then keeps its facing for about two seconds
        // before turning to -1 around the three-second mark.
        enemy.transform.position = new Vector3(99.8f, 0, 0);
        Run(1.9f);
        Assert.Equal(0, body.velocity.x);
        Assert.Equal(1, enemy.transform.localScale.x);
        Run(1.2f);
        Assert.Equal(-1, enemy.transform.localScale.x);
    }

    [Fact]
    public void F1_Spots_and_follows_a_player_in_range_and_gives_up_out_of_range()
    {
        // A player 4 units away is in range, so it is spotted and followed.
        Level(4);
        var e = enemy.GetComponent<enemyBehaviour>();
        Run(0.1f);
        Assert.True(e.playerSpotted && e.followingPlayer);
        player.transform.position = new Vector3(-30, 0, 0);
        // Once the player is out of range, following lasts a little longer; after about a second
        // in total the enemy gives up and goes back to patrolling.
        Run(0.5f);
        Assert.True(e.followingPlayer);
        Run(0.6f);
        Assert.False(e.playerSpotted);
        Assert.True(e.patroling);
    }

    [Fact]
    public void F1_Paused_it_neither_turns_nor_spots_and_a_fainted_enemy_stops()
    {
        Level(50);
        var e = enemy.GetComponent<enemyBehaviour>();
        Run(0.1f);
        Assert.Equal(2, body.velocity.x);
        // The first Escape pauses, and while paused the enemy neither turns at the ledge nor spots
        // the player; velocity stays at 2 as it was.
        Press(KeyCode.Escape);
        enemy.transform.position = new Vector3(99.8f, 0, 0);
        player.transform.position = new Vector3(110, 0, 0);
        Run(3.5f);
        Assert.Equal(1, enemy.transform.localScale.x);
        Assert.Equal(2, body.velocity.x);
        Assert.False(e.playerSpotted);
        // The second Escape resumes, and the player at 110 is then spotted from the ledge.
        Press(KeyCode.Escape);
        Run(0.1f);
        Assert.True(e.playerSpotted);
        // Zero health makes the enemy faint, and a fainted enemy stops.
        enemy.GetComponent<Health>().health = 0;
        Run(0.1f);
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void F2_Dash_attack_prepares_then_dashes_with_one_hitbox_window()
    {
        // The player at 2.5 lies between shortRange 1 and meleeRange 4, the window in which a dash
        // is prepared.
        Level(2.5f);
        var hitbox = Hitbox();
        var dash = Add<enemyDashAttack>(enemy, d =>
        {
            d.anim = anim; d.hitbox = hitbox; d.shortRange = 1; d.meleeRange = 4; d.maxPreparationTimer = 0.2f;
            d.dashAttackMaxTimer = 0.5f; d.maxDashCooldownTime = 2; d.maxHitboxTime = 0.1f; d.maxDashTimer = 0.3f;
        });
        Run(0.1f);
        Assert.True(dash.preparation && dash.dashCooldown);
        // Playing the attack animation moves the dash from preparation into the dash, opening the
        // hitbox at speed 35.
        anim.Play("enemy_attack1");
        Run(0.15f);
        Assert.True(dash.dashAttacking && hitbox.enabled);
        Assert.Equal(35, body.velocity.x);
        Run(0.1f);
        // maxHitboxTime is 0.1, so the hitbox is closed again after this step.
        Assert.False(hitbox.enabled);
        // Being knocked cancels the dash in progress.
        enemy.GetComponent<KnockBack>().knocked = true;
        Host.Step();
        Assert.False(dash.dashAttacking);
        // Once the 2 s dash cooldown has passed, the enemy dashes again; the expected -35 shows
        // this dash heads left.
        Run(2.05f);
        Assert.Equal(-35, body.velocity.x);
    }

    [Fact]
    public void F2_No_dash_inside_the_short_range_or_from_above()
    {
        // A player at 0.5 is inside shortRange 1, which is too close to prepare a dash.
        Level(0.5f);
        var dash = Add<enemyDashAttack>(enemy, d => { d.anim = anim; d.hitbox = Hitbox(); d.shortRange = 1; d.meleeRange = 4; });
        Run(0.1f);
        Assert.False(dash.preparation);
        // A player raised 2 units is inside meleeRange horizontally, yet no dash is prepared from
        // above.
        player.transform.position = new Vector3(2.5f, 2, 0);
        Run(0.1f);
        Assert.False(dash.preparation);
    }

    [Fact]
    public void F3_Melee_attack_prepares_lunges_and_cools_down()
    {
        // The player at 1 is inside meleeRange 1.5, so preparation starts at once with the hitbox
        // still closed.
        Level(1);
        var hitbox = Hitbox();
        var melee = Add<enemyMeleeAttack>(enemy, m =>
        {
            m.hitBox = hitbox; m.meleeRange = 1.5f; m.maxPreparationTimer = 0.2f; m.maxAttackTimer = 0.3f; m.dashSpeed = 6;
            m.maxDashTimer = 0.1f; m.dashCooldownMax = 1; m.maxCooldown = 1; m.maxFollowDelay = 0.5f;
        });
        Run(0.1f);
        Assert.True(melee.preparation);
        Assert.False(hitbox.enabled);
        // The attack animation starts the lunge at dashSpeed 6 with the hitbox open.
        anim.Play("enemy_attack1");
        Run(0.15f);
        Assert.True(melee.attacking && hitbox.enabled);
        Assert.Equal(6, body.velocity.x);
        // After maxAttackTimer (0.3 s) the attack moves into cooldown and closes the hitbox.
        Run(0.3f);
        Assert.True(melee.cooldown);
        Assert.False(hitbox.enabled);
    }

    [Fact]
    public void F3_Key_F_attacks_out_of_range()
    {
        Level(30);
        var melee = Add<enemyMeleeAttack>(enemy, m => { m.hitBox = Hitbox(); m.maxPreparationTimer = 1; });
        Run(0.1f);
        Assert.False(melee.preparation);
        // F starts preparing the attack even when the player is 30 units away.
        Press(KeyCode.F);
        Assert.True(melee.preparation);
    }

    [Fact]
    public void F4_Leap_attack_turns_leaps_and_strikes_once_and_fainting_clears_it()
    {
        // The player is at -2.5, inside the leap window, so the enemy turns left while preparing.
        Level(-2.5f);
        var hitbox = Hitbox();
        var leap = Add<enemySpecialAttack>(enemy, s =>
        {
            s.anim = anim; s.hitbox = hitbox; s.shortRange = 1; s.meleeRange = 4; s.maxPreparationTimer = 0.3f;
            s.specialAttackMaxTimer = 0.3f; s.maxSpecialCooldownTime = 2; s.maxHitboxTime = 0.1f;
        });
        Run(0.05f);
        Assert.True(leap.preparation);
        Assert.Equal(-1, enemy.transform.localScale.x);
        anim.Play("enemy_attack_prep2");
        Host.Step();
        // The preparation animation launches a leap toward the player: -10 horizontally and 15
        // upward.
        Assert.Equal(new Vector2(-10, 15), body.velocity);
        Run(0.3f);
        Assert.True(leap.specialAttacking && leap.specialCooldown);
        // The strike animation opens the hitbox once, and it closes again within the 0.1 s
        // maxHitboxTime.
        anim.Play("enemy_attack2");
        Host.Step();
        Assert.True(hitbox.enabled);
        Run(0.15f);
        Assert.False(hitbox.enabled);
        // Fainting clears preparation, the leap and its cooldown together.
        enemy.GetComponent<Health>().health = 0;
        Run(0.05f);
        Assert.False(leap.specialAttacking || leap.specialCooldown || leap.preparation);
    }

    [Fact]
    public void F5_Blinks_beside_the_target_where_the_ground_ends()
    {
        // The enemy starts at 99.5, near where the ground ends, with the player at 90.
        Level(90, 99.5f);
        var o = enemy.GetComponent<enemyOrientation>();
        // dashCheck sits one unit ahead and just below the feet, where the blink looks for ground.
        o.dashCheck = Make("dashCheck", "Untagged", enemy.transform, 1, -0.55f).transform;
        var particles = Add<ParticleSystem>(Make("Particles"));
        Add<enemyBlink>(enemy, b => b.enemyParticles = particles);
        Run(0.9f);
        Assert.True(enemy.transform.position.x > 99);
        Run(0.3f);
        // After about 1.2 s the enemy blinks to between 94.5 and 95, turned toward the player on
        // its left.
        Assert.InRange(enemy.transform.position.x, 94.5f, 95);
        Assert.Equal(-1, enemy.transform.localScale.x);
    }

    [Fact]
    public void F5_A_fall_returns_it_to_its_first_grounded_spot()
    {
        Level(-50, 3);
        var o = enemy.GetComponent<enemyOrientation>();
        o.dashCheck = Make("dashCheck", "Untagged", enemy.transform, 1, -0.55f).transform;
        // With moveSpeed at zero the enemy stays at x 3, so that spot is where it is first
        // grounded.
        enemy.GetComponent<enemyBehaviour>().moveSpeed = 0;
        Add<enemyBlink>(enemy, b => b.enemyParticles = Add<ParticleSystem>(Make("Particles")));
        Run(1.1f);
        // The drop to y -2 stands in for a fall; within 0.3 s the enemy is returned to (3, 0, 0).
        enemy.transform.position = new Vector3(3, -2, 0);
        Run(0.3f);
        Assert.Equal(new Vector3(3, 0, 0), enemy.transform.position);
    }

    [Fact]
    public void F6_Constant_walk_while_canMove()
    {
        Level(50);
        // While canMove is true, velocity and the animator's speed parameter both equal moveSpeed
        // 3.
        var walk = Add<enemyMovement>(enemy, m => { m.moveSpeed = 3; m.canMove = true; });
        Run(0.1f);
        Assert.Equal(3, body.velocity.x);
        Assert.Equal(3, anim.GetFloat("speed"));
        walk.canMove = false;
        Host.Step();
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void F7_Faints_at_no_health_and_gets_up_with_full_health()
    {
        var dummy = Dummy();
        var death = dummy.GetComponent<Death>();
        dummy.GetComponent<Health>().health = 0;
        Host.Step();
        // Zero health causes a faint that lasts timeToRecover, which is 3 s.
        Assert.True(death.fainted && death.noHealth);
        Assert.Equal(3, death.timeToRecover);
        Run(2.9f);
        Assert.True(death.fainted);
        // At 3.1 s the dummy is up again with health refilled to 3.
        Run(0.2f);
        Assert.False(death.fainted);
        Assert.Equal(3, dummy.GetComponent<Health>().health);
    }

    [Fact]
    public void F7_Only_the_execution_done_keeps_it_down()
    {
        var dummy = Dummy();
        var death = dummy.GetComponent<Death>();
        dummy.GetComponent<Health>().health = 0;
        Host.Step();
        // executing alone does not keep the dummy down past the 3 s recovery.
        death.executing = true;
        Run(3.1f);
        Assert.False(death.fainted);
        dummy.GetComponent<Health>().health = 0;
        Host.Step();
        // Once executed is set, the dummy stays fainted even after 4 s.
        death.executed = true;
        Run(4);
        Assert.True(death.fainted);
    }
}
