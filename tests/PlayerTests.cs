/*
 * Covers player movement, jumping, wall clinging, drop-through platforms, the attacks, the
 * finishing move, knockback, death and body-part bursts, plus a separate Combat component with hit
 * objects. Most tests use Player and Dummy from the Scene base and drive input with Host.Hold,
 * which keeps keys held, and Press. The expected numbers follow the defaults the assertions show:
 * run speed 8, jump 15 and gravity -50. With one-sixtieth-second steps, the velocity read right
 * after a jump is 15 − 50/60, about 14.17.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
    [Fact]
    public void P1_Runs_with_the_axis_and_turns_to_face_the_run()
    {
        var p = Player();
        var rb = p.GetComponent<Rigidbody2D>();
        Host.Hold(KeyCode.D);
        Host.Step();
        // Holding D runs at 8; the left arrow gives -8 and mirrors the scale.
        Assert.Equal(8, rb.velocity.x);
        Assert.True(p.transform.position.x > 0);
        Host.Hold(KeyCode.LeftArrow);
        Host.Step();
        Assert.Equal(-8, rb.velocity.x);
        Assert.True(p.transform.localScale.x < 0);
    }

    [Fact]
    public void P1_Nothing_moves_while_paused_knocked_or_out_of_health()
    {
        var p = Player();
        var rb = p.GetComponent<Rigidbody2D>();
        // Escape pauses, so holding D does not move the player; the second Escape resumes.
        Press(KeyCode.Escape);
        Host.Hold(KeyCode.D);
        Run(0.1f);
        Assert.Equal(0, rb.velocity.x);
        Host.Hold(KeyCode.Escape);
        Host.Step();
        Host.Hold(KeyCode.D);
        Host.Step();
        Assert.Equal(8, rb.velocity.x);
        var knock = p.GetComponent<KnockBack>();
        // A knock to the left pushes the player back for a short time; by 0.4 s input drives the
        // run again.
        knock.knockDirection = -1;
        knock.knocked = true;
        float x = p.transform.position.x;
        Run(0.1f);
        Assert.True(p.transform.position.x < x);
        Run(0.3f);
        Assert.Equal(8, rb.velocity.x);
        // Zero health stops the run even while D is held.
        p.GetComponent<Health>().health = 0;
        Host.Step();
        Assert.Equal(0, rb.velocity.x);
    }

    [Fact]
    public void P2_Jumps_from_the_ground_once_more_in_the_air_and_no_more()
    {
        var p = Player();
        var rb = p.GetComponent<Rigidbody2D>();
        Host.Step();
        Assert.True(p.GetComponent<Jump>().grounded);
        Press(KeyCode.Space);
        Assert.Equal(new Vector2(0, -50), Physics2D.gravity);
        // The jump impulse is 15, less one gravity step of 50/60.
        Assert.Equal(15 - 50 / 60f, rb.velocity.y, 3);
        Run(0.2f);
        // A second press in the air jumps again at the same speed.
        Press(KeyCode.Space);
        Assert.Equal(15 - 50 / 60f, rb.velocity.y, 3);
        Run(0.1f);
        float falling = rb.velocity.y;
        // A third press does nothing, so velocity keeps falling.
        Press(KeyCode.Space);
        Assert.True(rb.velocity.y < falling);
        Run(1);
        // After landing, the grounded flag is set again and both jumps are available once more.
        Assert.Equal(0, p.transform.position.y, 3);
        Assert.True(p.GetComponent<Jump>().grounded);
        Press(KeyCode.Space);
        Run(0.2f);
        Press(KeyCode.Space);
        Assert.Equal(15 - 50 / 60f, rb.velocity.y, 3);
    }

    [Fact]
    public void P3_Clings_to_a_wall_jumps_off_higher_lets_go_outside_and_clings_again_for_the_waiting_time()
    {
        var p = Player();
        var jump = p.GetComponent<Jump>();
        jump.wallJumpMaxWaitingTime = 0.4f;
        var walls = new Wall[2];
        for (int i = 0; i < 2; i++)
        {
            // Walls at x 0.5 and x 20.5, raised 1.5, each with a 1×4 WallTrigger child that the
            // player touches.
            walls[i] = Add<Wall>(Make("Wall", "Untagged", null, 0.5f + 20 * i, 1.5f));
            Box(Make("Trigger", "Untagged", walls[i].transform), 1, 4, true).gameObject.AddComponent<WallTrigger>();
        }
        Host.Hold(KeyCode.Space);
        // Holding Space against the wall makes the player cling: velocity zero and movement
        // frozen.
        Run(0.05f);
        Assert.True(jump.stayInAir);
        Assert.Equal(Vector2.zero, p.GetComponent<Rigidbody2D>().velocity);
        Assert.True(p.GetComponent<horizontalMovement>().freezeMovement);
        Host.Hold();
        Host.Step();
        Press(KeyCode.Space);
        // Jumping off the wall is 1.5 times stronger: 22.5 − 50/60, about 21.67.
        Assert.Equal(15 * 1.5f - 50 / 60f, p.GetComponent<Rigidbody2D>().velocity.y, 3);
        Run(0.3f);
        Assert.False(jump.stayInAir);
        Assert.False(walls[0].hasPlayerAttached);
        Run(1);
        Host.Hold(KeyCode.Space);
        // Within wallJumpMaxWaitingTime (0.4 s) the player clings again, and lets go into a fall
        // once it has passed.
        Run(0.35f);
        Assert.True(jump.stayInAir);
        Run(0.1f);
        Assert.False(jump.stayInAir);
        Assert.True(jump.falling);
    }

    [Fact]
    public void P4_Pressing_down_on_a_platform_ignores_its_collision_for_a_while()
    {
        var player = Target(0, 0.6f);
        Add<Rigidbody2D>(player);
        var platform = Make("Platform");
        var solid = Box(platform, 4, 0.2f);
        // A rotational offset of 180 is the starting value that Space later resets to 0.
        var effector = Add<PlatformEffector2D>(platform, e => e.rotationalOffset = 180);
        var vp = Add<verticalPlatform>(platform, v => v.maxTimeToReactivate = 0.5f);
        Box(Make("Trigger", "Untagged", platform.transform, 0, 0.5f), 4, 1, true).gameObject.AddComponent<verticalPlatformTrigger>();
        var body = player.GetComponent<Collider2D>();
        Run(0.2f);
        Assert.Equal(0.6f, player.transform.position.y, 3);
        // Pressing S while on the platform ignores the collision between the solid box and the
        // player's collider.
        Press(KeyCode.S);
        Assert.True(vp.hasPlayerOnIt);
        Assert.True(Physics2D.GetIgnoreCollision(solid, body));
        Run(0.6f);
        // After maxTimeToReactivate (0.5 s) the player has dropped below the platform and the
        // collision counts again.
        Assert.True(player.transform.position.y < 0);
        Assert.False(Physics2D.GetIgnoreCollision(solid, body));
        Press(KeyCode.Space);
        Assert.Equal(0, effector.rotationalOffset);
    }

    [Fact]
    public void P5_Combo_hits_an_enemy_once_a_press_and_steps_through_three_hits()
    {
        var p = Player();
        var enemy = Dummy(0.8f);
        var anim = p.GetComponent<Animator>();
        var hit = p.transform.Find("HitBox").GetComponent<HitTrigger>();
        Press(KeyCode.X);
        Assert.Equal(1, anim.GetInteger("attackIndex"));
        Run(0.1f);
        // The first hit takes the dummy from 3 health to 2 and knocks it.
        Assert.Equal(2, enemy.GetComponent<Health>().health);
        Assert.True(enemy.GetComponent<KnockBack>().knocked);
        Assert.False(hit.canDamage);
        Press(KeyCode.X);
        // A press straight after the hit does not reopen damage, so one press gives at most one
        // hit.
        Assert.False(hit.canDamage);
        Run(0.3f);
        Press(KeyCode.X);
        Assert.Equal(2, anim.GetInteger("attackIndex"));
        Run(0.4f);
        Press(KeyCode.X);
        // The third combo hit uses a larger hitbox, 0.61 × 0.68.
        Assert.Equal(3, anim.GetInteger("attackIndex"));
        Assert.Equal(new Vector2(0.61f, 0.68f), p.GetComponent<playerAttack>().hitBox.size);
        // After 1.2 s with no press the combo starts again at index 1.
        Run(1.2f);
        Press(KeyCode.X);
        Assert.Equal(1, anim.GetInteger("attackIndex"));
    }

    [Fact]
    public void P5_The_hit_knocks_the_enemy_away_from_the_player()
    {
        var p = Player(2);
        p.transform.localScale = new Vector3(-1, 1, 1);
        // The player at 2 faces left toward the dummy at 1.2, so the knock pushes the dummy to
        // negative x.
        var enemy = Dummy(1.2f);
        Press(KeyCode.X);
        Run(0.05f);
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x < 0);
    }

    [Fact]
    public void P6_Sword_opens_the_hitbox_for_the_attack_time_then_cools_down()
    {
        var p = Target();
        Make("Keybinding", "Untagged", p.transform).AddComponent<KeyBinding>();
        var anim = Add<Animator>(p);
        var hitbox = Make("HitBox", "Untagged", p.transform, 0.5f, 0);
        var box = Box(hitbox, 0.5f, 0.5f, true);
        var trigger = Add<HitTrigger>(hitbox);
        // The sword is built by hand, with a hitbox that stays open for 0.3 s and a 0.5 s
        // cooldown.
        var attack = Add<playerBasicAttack>(p, a => { a.hitBox = hitbox.transform; a.anim = anim; a.maxAttackTime = 0.3f; a.maxCooldownTime = 0.5f; });
        Host.Step();
        Assert.False(box.enabled);
        Press(KeyCode.X);
        Assert.True(box.enabled && attack.attackClick && trigger.canDamage);
        // This attack uses animator index 4.
        Assert.Equal(4, anim.GetInteger("attackIndex"));
        Run(0.1f);
        Assert.False(attack.attackClick);
        Run(0.25f);
        Assert.False(box.enabled);
        // At 0.35 s the cooldown has not ended, so the press is refused; at 0.55 s it is accepted.
        Press(KeyCode.X);
        Assert.False(attack.attacking);
        Run(0.2f);
        Press(KeyCode.X);
        Assert.True(attack.attacking);
    }

    [Fact]
    public void P7_Dark_ball_flies_the_way_the_player_faces_and_holds_off_attacks()
    {
        var p = Player();
        p.transform.localScale = new Vector3(-1, 1, 1);
        Host.Step();
        // C fires a dark ball in the direction the player faces, -1 here.
        Press(KeyCode.C);
        var ball = (ballController)Object.FindObjectsOfType(typeof(ballController))[0];
        Assert.Equal(-1, ball.direction);
        float x = ball.transform.position.x;
        Press(KeyCode.X);
        Assert.True(ball.transform.position.x < x);
        // While DarkEnergyBall is attacking, X does not start a basic attack; it is released
        // within 0.3 s.
        Assert.False(p.GetComponent<playerAttack>().attacking);
        Assert.True(p.GetComponent<DarkEnergyBall>().attacking);
        Run(0.3f);
        Assert.False(p.GetComponent<DarkEnergyBall>().attacking);
    }

    /// <summary>
    /// Builds the door parts that count finishing moves through currentEnemyCount.
    /// </summary>
    static UIOpenDoorScript Door()
    {
        Make("BaseOpen");
        return Add<UIOpenDoorScript>(Make("BaseClosed"), d => d.numberEnemy = Add<UnityEngine.UI.Text>(Make("Count")));
    }

    [Fact]
    public void P8_Finishing_move_executes_zooms_shakes_and_counts_for_the_door()
    {
        var p = Player();
        var count = Door();
        var enemy = Dummy(1);
        var death = enemy.GetComponent<Death>();
        var follow = Camera.main.GetComponent<cameraFollow>();
        Host.Step();
        Press(KeyCode.E);
        // E starts the execution on the dummy 1 unit away and sets its recovery time to 3.
        Assert.True(death.executing);
        Assert.Equal(3, death.timeToRecover);
        p.GetComponent<Animator>().Play("character_vymyceni");
        Run(0.3f);
        // The camera zooms out from the offset z of -10 to below -14.
        Assert.True(follow.offset.z < -14);
        Run(0.8f);
        Assert.True(death.executed);
        // Once the execution is done, the camera shakes away from its usual offset, then settles
        // back at -10 and the door count rises to 1.
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position - p.transform.position);
        Run(0.5f);
        Assert.Equal(-10, follow.offset.z);
        Assert.Equal(new Vector3(), Camera.main.transform.position);
        Assert.Equal(1, count.currentEnemyCount);
    }

    [Fact]
    public void P8_A_knock_before_the_execution_counts_nothing_and_a_long_frame_still_executes()
    {
        var p = Player();
        var count = Door();
        var death = Dummy(1).GetComponent<Death>();
        Host.Step();
        Press(KeyCode.E);
        p.GetComponent<Animator>().Play("character_vymyceni");
        Run(0.6f);
        // A knock during the move cancels it, so nothing is executed or counted.
        p.GetComponent<KnockBack>().knocked = true;
        Run(1.5f);
        Assert.False(death.executed);
        Assert.Equal(0, count.currentEnemyCount);
        Press(KeyCode.E);
        // Frames of 0.15 s still let the second attempt finish the execution.
        Run(1.5f, 0.15f);
        Assert.True(death.executed);
        Assert.Equal(1, count.currentEnemyCount);
    }

    [Fact]
    public void P8_Without_a_target_the_move_resets_and_the_camera_returns()
    {
        var p = Player();
        var enemy = Dummy(1);
        Host.Step();
        Press(KeyCode.E);
        p.GetComponent<Animator>().Play("character_vymyceni");
        Run(0.2f);
        // With the target moved out of reach, the move resets and the camera offset goes back to
        // -10.
        enemy.transform.position = new Vector3(10, 0, 0);
        Run(0.05f);
        Assert.False(p.GetComponent<Vymyceni>().active);
        Assert.Equal(-10, Camera.main.GetComponent<cameraFollow>().offset.z);
    }

    [Fact]
    public void P9_Indicator_shows_the_key_and_brightens_when_a_target_is_near()
    {
        Player();
        var ui = Make("Indicator");
        var timer = Add<executionTimer>(ui, t =>
        {
            t.fill = Add<UnityEngine.UI.Image>(Make("Fill"));
            t.background = Add<UnityEngine.UI.Image>(Make("Background"));
            t.keybind = Add<UnityEngine.UI.Text>(Make("Key"));
        });
        Host.Step();
        // The indicator shows the bound key in lowercase, and the fill is dim (alpha 0.35) when no
        // target is near.
        Assert.Equal("e", timer.keybind.text);
        Assert.Equal(0.35f, timer.fill.color.a);
        Dummy(1);
        Run(0.05f);
        // A dummy within 1 unit raises the background alpha to 1.
        Assert.Equal(1f, timer.background.color.a);
    }

    [Fact]
    public void P10_Knock_pushes_and_decays_shakes_once_and_spawns_one_explosion()
    {
        MainCamera();
        var enemy = Dummy(0);
        var k = enemy.GetComponent<KnockBack>();
        k.knocked = true;
        k.knockDirection = -1;
        Host.Step();
        // A knock to the left sets velocity to (-15, 5) and shakes the camera.
        Assert.Equal(new Vector2(-15, 5), enemy.GetComponent<Rigidbody2D>().velocity);
        Assert.NotEqual(new Vector3(), Camera.main.transform.position);
        Run(0.3f);
        // After 0.3 s the knock is cleared, its direction reset to 0, a single HitExplosion
        // spawned and the camera back at the origin.
        Assert.False(k.knocked);
        Assert.Equal(0, k.knockDirection);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "HitExplosion(Clone)");
        Assert.Equal(new Vector3(), Camera.main.transform.position);
    }

    [Fact]
    public void P11_No_health_stops_the_player_and_reloads_after_the_death_time()
    {
        var p = Player();
        var saving = GameObject.FindGameObjectWithTag("Saving").GetComponent<SaveLoad>();
        // A 0.5 s death duration, checked at 0.6 s.
        saving.playerDeathDuration = 0.5f;
        var score = saving.GetComponent<Score>();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level1");
        Host.Step();
        score.seconds = 42;
        p.GetComponent<Health>().health = 0;
        Host.Step();
        // Zero health sets noHealth on the player and playerKilled on the saver, and input is
        // ignored from then on.
        Assert.True(p.GetComponent<Death>().noHealth && saving.playerKilled);
        Host.Hold(KeyCode.D);
        Run(0.3f);
        Assert.Equal(0, p.GetComponent<Rigidbody2D>().velocity.x);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Elsewhere");
        Run(0.3f);
        // When the death time ends, the death is counted, the timer is reset and playerKilled is
        // cleared; Elsewhere is still the active scene.
        Assert.Equal(1, score.deaths);
        Assert.Equal(0, score.seconds);
        Assert.Equal("Elsewhere", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(saving.playerKilled);
    }

    [Fact]
    public void P12_Body_parts_burst_with_random_impulse_and_spin()
    {
        // Layer 12 is named bodyParts so the bursting parts can be placed on it.
        Host.LayerNames[12] = "bodyParts";
        var part = Make("Arm");
        Add<playerDestroy>(Make("Remains"), d => d.bodyParts = new System.Collections.Generic.List<GameObject> { part });
        Host.Step();
        var rb = part.GetComponent<Rigidbody2D>();
        Assert.Equal(12, part.layer);
        Assert.Equal(100, rb.mass);
        Assert.InRange(rb.velocity.x, -25, 25);
        Assert.InRange(rb.velocity.y, 9, 24);
        // Each part gets mass 100 and random motion within these ranges, plus a 0.2 box collider.
        Assert.InRange(rb.angularVelocity, 250 / 60f, 500 / 60f);
        Assert.Equal(new Vector2(0.2f, 0.2f), part.GetComponent<BoxCollider2D>().size);
    }

    [Fact]
    public void P13_Attack_spawns_a_hit_object_that_damages_the_enemy_which_dies_later()
    {
        var hitObject = Prefab("HitObject", h =>
        {
            // Hit objects live 5 s, feel no gravity and have a small box collider.
            Add<HitObjectScript>(h, s => s.Lifetime = 5);
            Add<Rigidbody>(h, r => r.useGravity = false);
            Add<Collider>(h, c => c.size = new Vector3(0.2f, 0.2f, 0.2f));
        });
        var player = Make("Player");
        var anim = Add<Animator>(player);
        var combat = Add<Combat>(player, c => { c.PlayerAnimator = anim; c.HitObject = hitObject; c.PlayerDamage = 5; });
        var enemyGo = Make("Enemy", "Enemy", null, 2);
        Add<Collider>(enemyGo, c => c.isTrigger = true);
        // With ChancesOfBeingHit at 0 the 5 damage always lands, and the enemy is destroyed 0.5 s
        // after its health reaches 0.
        var enemy = Add<Enemy>(enemyGo, e => { e.EnemyHealth = 5; e.ChancesOfBeingHit = 0; e.DestroyTime = 0.5f; });
        Host.HoldButtons("Attack_Right");
        Host.Step();
        Host.HoldButtons();
        // Reads the velocity of the first HitObjectScript found.
        Vector3 Push() => ((HitObjectScript)Object.FindObjectsOfType(typeof(HitObjectScript))[0]).GetComponent<Rigidbody>().velocity;
        var push = Push();
        Assert.Equal(Combat.AnimationStates.AttackRight, combat.AnimationState);
        Assert.True(anim.GetBool("Attack_Right"));
        Run(0.3f);
        // The hit object reaches the enemy at x 2, deals all 5 health and is gone within 0.3 s.
        Assert.Equal(0, enemy.EnemyHealth);
        Assert.Equal(0, Count<HitObjectScript>());
        anim.Play("Attack_Right");
        // Once the Attack_Right animation is playing, the state returns to Idle.
        Host.Step();
        Assert.Equal(Combat.AnimationStates.Idle, combat.AnimationState);
        Run(0.5f);
        // Unity's overloaded == treats the destroyed GameObject as null.
        Assert.True(enemyGo == null);
        Host.HoldButtons("Attack_Left");
        Host.Step(1 / 30f);
        // An attack to the left pushes its hit object with the mirrored x velocity.
        Assert.Equal(-push.x, Push().x, 3);
    }
}
