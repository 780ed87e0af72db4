/*
 * Covers enemies that react to Animator states, along with the lance, spear and ball throwers.
 * Each test builds its objects with the Scene helpers and may attach state behaviours and play
 * them. It then advances time with Host.Step or Run and checks animator parameters, rigidbody
 * velocity, facing (the sign of localScale.x) and how many ballController objects exist.
 * Behaviours can only be attached after Enemy has run, because Enemy returns the Animator they
 * attach to and gives the EnemyAI its player reference.
 */
using UnityEngine;
using Xunit;

/// <summary>Enemies driven by animator states, and the throwers.</summary>
public class EnemyTests : Scene
{
    /// <summary>
    /// Builds an enemy with zero gravity, an Animator and an EnemyAI pointed at the given player,
    /// and returns the Animator so tests can add state behaviours. With gravity at zero, the body
    /// moves only where the tested code sets its velocity.
    /// </summary>
    static Animator Enemy(GameObject player, out GameObject e)
    {
        e = Make("Enemy");
        Add<Rigidbody2D>(e, r => r.gravityScale = 0);
        var anim = Add<Animator>(e);
        Add<EnemyAI>(e, a => a.player = player);
        return anim;
    }

    /// <summary>
    /// A lance prefab whose ballController has speed 5, given to the throwers as the object they
    /// spawn.
    /// </summary>
    static GameObject Lance() => Prefab("Lance", l => Add<ballController>(l, b => b.speed = 5));

    [Fact]
    public void E1_Sees_the_player_along_its_facing_unless_something_is_nearer()
    {
        // The player stands 5 units to the right, so the expected distance parameter is 5.
        var anim = Enemy(Target(5), out GameObject e);
        // A localScale.x of -1 is the facing that sees the player here; the next check shows that
        // scale one does not.
        e.transform.localScale = new Vector3(-1, 1, 1);
        Host.Step();
        Assert.Equal(5, anim.GetFloat("distance"), 3);
        Assert.True(anim.GetBool("isVisible"));
        e.transform.localScale = Vector3.one;
        Host.Step();
        Assert.False(anim.GetBool("isVisible"));
        e.transform.localScale = new Vector3(-1, 1, 1);
        // A crate at x 2 lies between the enemy and the player at x 5, so the nearer hit hides the
        // player even though the enemy faces the right way.
        Box(Make("Crate", "Untagged", null, 2));
        Host.Step();
        Assert.False(anim.GetBool("isVisible"));
    }

    [Fact]
    public void E2_States_set_their_flags_while_active_and_EnemyBase_keeps_NPC_and_player()
    {
        var player = Target(4);
        var anim = Enemy(player, out GameObject e);
        // Kept in a variable so the test can read the NPC and player references that the Idle
        // state fills in.
        var idle = new EnemyBase();
        anim.AddBehaviour("Chase", new Chase());
        anim.AddBehaviour("Patrol", new Patrol());
        anim.AddBehaviour("Slash", new Slash());
        anim.AddBehaviour("Throw", new Throw());
        anim.AddBehaviour("Stand", new Stand());
        anim.AddBehaviour("Idle", idle);
        // Each Play is expected to set that state's own flag and clear the flag of the state
        // before it.
        anim.Play("Chase");
        Assert.True(anim.GetBool("isChasing"));
        anim.Play("Patrol");
        Assert.True(anim.GetBool("isPatroling") && !anim.GetBool("isChasing"));
        anim.Play("Slash");
        Assert.True(anim.GetBool("isSlashing") && !anim.GetBool("isPatroling"));
        anim.Play("Throw");
        Assert.True(anim.GetBool("isThrowing") && !anim.GetBool("isSlashing"));
        anim.Play("Stand");
        Assert.False(anim.GetBool("isThrowing"));
        // Besides clearing isThrowing, the Stand state writes this line to the host log.
        Assert.Contains("I'm starting to stand", Host.Log);
        anim.Play("Idle");
        Assert.Same(e, idle.NPC);
        Assert.Same(player, idle.player);
    }

    [Fact]
    public void E3_Patrol_walks_and_turns_at_a_ledge_or_after_five_seconds()
    {
        Ground();
        var anim = Enemy(Target(50), out GameObject e);
        // The turnpoint is a child half a unit ahead of the enemy and 0.4 below it, where Walking
        // looks for ground.
        var turn = Make("turnpoint", "Untagged", e.transform, 0.5f, -0.4f);
        var walk = Add<Walking>(e, w => { w.speed = 2; w.direction = 1; w.distance = 0.5f; w.turnpoint = turn.transform; });
        anim.AddBehaviour("Patrol", new Patrol());
        anim.Play("Patrol");
        Run(1);
        // After one second of patrol, the velocity equals speed 2 times direction 1.
        Assert.Equal(2, e.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(1, walk.direction);
        // The test treats x 99.8 as a ledge: the turnpoint finds no ground there, so direction
        // flips to -1 and the sprite mirrors.
        e.transform.position = new Vector3(99.8f, 0, 0);
        Host.Step();
        Assert.Equal(-1, walk.direction);
        Assert.Equal(-1, e.transform.localScale.x);
        e.transform.position = Vector3.zero;
        // Back on solid ground, the patrol turns again once its five-second timer runs out, which
        // brings direction back to 1.
        Run(5.1f);
        Assert.Equal(1, walk.direction);
    }

    [Fact]
    public void E4_Chase_runs_to_the_target_facing_it_and_stops_within_three()
    {
        var target = Target(10);
        var anim = Enemy(target, out GameObject e);
        Add<Runing>(e, r => { r.target = target; r.movespeed = 4; });
        anim.AddBehaviour("Chase", new Chase());
        anim.Play("Chase");
        Host.Step();
        // Velocity is movespeed 4 toward the target at x 10.
        Assert.Equal(4, e.GetComponent<Rigidbody2D>().velocity.x);
        target.transform.position = new Vector3(-10, 0, 0);
        Host.Step();
        Assert.Equal(-4, e.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1, e.transform.localScale.x);
        // A gap of 2.5 is under the stopping distance of three, so horizontal velocity drops to
        // zero.
        target.transform.position = e.transform.position + new Vector3(2.5f, 0, 0);
        Host.Step();
        Assert.Equal(0, e.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void E5_Slash_approaches_the_player_and_stops_within_three()
    {
        var player = Target(-10);
        var anim = Enemy(player, out GameObject e);
        Add<Attacking>(e, a => a.movespeed = 3);
        // Before the Slash state plays, Attacking leaves the body still, so approaching depends on
        // that state being active.
        Host.Step();
        Assert.Equal(0, e.GetComponent<Rigidbody2D>().velocity.x);
        anim.AddBehaviour("Slash", new Slash());
        anim.Play("Slash");
        Host.Step();
        // The player is at -10, so the approach runs at -movespeed (-3) and the enemy turns to
        // face left.
        Assert.Equal(-3, e.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1, e.transform.localScale.x);
        // A gap of 2 is inside three, so the enemy stops.
        player.transform.position = e.transform.position + new Vector3(-2, 0, 0);
        Host.Step();
        Assert.Equal(0, e.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void E6_Slashing_throws_a_lance_each_throwing_time_with_a_slow_cooldown()
    {
        var anim = Enemy(Target(50), out GameObject e);
        var melee = Add<MeleeAttack>(e, m =>
        {
            // The spawn point is a child one unit ahead, which is why the first lance is expected
            // at x about 1.
            m.LanceObject = Lance(); m.LanceSpawnPosition = Make("Spawn", "Untagged", e.transform, 1);
            m.maxThrowingTime = 0.5f; m.maxCooldownTime = 1;
        });
        anim.AddBehaviour("Slash", new Slash());
        anim.Play("Slash");
        Host.Step();
        var lance = (ballController)Object.FindObjectsOfType(typeof(ballController))[0];
        Assert.Equal(1, lance.direction);
        Assert.Equal(1, lance.transform.position.x, 1);
        Run(0.5f);
        Assert.Equal(2, Count<ballController>());
        // The expected cooldown grows at 0.2 per simulated second: 0.5 s of Run plus one more 1/60
        // step gives 0.2 × 0.5 + 0.2/60, about 0.103.
        Assert.Equal(0.2f * 0.5f + 0.2f / 60, melee.cooldownTime, 3);
    }

    [Fact]
    public void E7_Throwing_throws_a_spear_the_way_it_faces_with_a_real_time_cooldown()
    {
        var anim = Enemy(Target(50), out GameObject e);
        // Facing left makes the spear's direction -1.
        e.transform.localScale = new Vector3(-1, 1, 1);
        var spear = Add<SpearThrow>(e, m =>
        {
            m.LanceObject = Lance(); m.LanceSpawnPosition = Make("Spawn", "Untagged", e.transform, 1);
            m.maxThrowingTime = 0.5f; m.maxCooldownTime = 2;
        });
        anim.AddBehaviour("Throw", new Throw());
        anim.Play("Throw");
        Run(0.5f);
        var first = (ballController)Object.FindObjectsOfType(typeof(ballController))[0];
        Assert.Equal(-1, first.direction);
        Assert.Equal(1, Count<ballController>());
        // Unlike MeleeAttack, this cooldown advances at one per second, so it reads 0.5 after 0.5
        // s.
        Assert.Equal(0.5f, spear.cooldownTime, 3);
        Host.Step();
        // One step later a second spear is expected.
        Assert.Equal(2, Count<ballController>());
    }

    [Fact]
    public void E8_Guard_or_chaser_measures_and_faces_the_player()
    {
        Target(-4);
        var e = Make("Enemy");
        var anim = Add<Animator>(e);
        // enemyType false is expected to set isEnemyTypeGuard to true.
        Add<IntelligentEnemy>(e, i => i.enemyType = false);
        Host.Step();
        Assert.True(anim.GetBool("isEnemyTypeGuard"));
        Assert.Equal(4, anim.GetFloat("distance"), 3);
        // With the player at -4, distance reads 4 and the enemy turns to face left.
        Assert.Equal(-1, e.transform.localScale.x);
    }

    [Fact]
    public void E9_T_throws_one_lance_and_no_second_before_the_throwing_time()
    {
        // Uses default timing values; only the lance and spawn point are set.
        var thrower = Add<LanceThrowing>(Make("Thrower"), t => { t.LanceObject = Lance(); t.LanceSpawnPosition = Make("Spawn"); });
        Press(KeyCode.T);
        Assert.Equal(1, Count<ballController>());
        Run(0.1f);
        // Pressed 0.1 s after the first throw, this is still inside the throwing time, so no lance
        // is added.
        Press(KeyCode.T);
        Run(0.3f);
        Assert.Equal(1, Count<ballController>());
        Run(0.4f);
        // Now 0.8 s after the first throw, the press spawns a second lance.
        Press(KeyCode.T);
        Assert.Equal(2, Count<ballController>());
    }

    /// <summary>
    /// Builds a steveAI that has no gravity, walks at 2, waits one second between throws, and fires
    /// a speed-6 ball from its own position.
    /// </summary>
    static steveAI Steve(GameObject target) => Add<steveAI>(Make("Steve"), s =>
    {
        Add<Rigidbody2D>(s.gameObject, r => r.gravityScale = 0);
        s.target = target; s.movespeed = 2; s.maxCooldownTime = 1;
        s.ballPrefab = Prefab("Ball", b => Add<ballController>(b, c => c.speed = 6));
        s.firePoint = s.transform;
    });

    [Fact]
    public void E10_Ranged_walker_walks_up_throws_from_afar_then_waits()
    {
        var target = Target(20);
        var steve = Steve(target);
        Host.Step();
        // The target is 20 away, so on the first step Steve both walks toward it at movespeed 2
        // and throws a ball facing right.
        Assert.Equal(2, steve.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(1, Count<ballController>());
        Assert.Equal(1, steve.ball.GetComponent<ballController>().direction);
        // At 0.9 s the one-second cooldown has not run out, so there is still one ball; at 1.1 s
        // there are two.
        Run(0.9f);
        Assert.Equal(1, Count<ballController>());
        Run(0.2f);
        Assert.Equal(2, Count<ballController>());
        // A target only 2 away stops the walk.
        target.transform.position = steve.transform.position + new Vector3(2, 0, 0);
        Host.Step();
        Assert.Equal(0, steve.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void E11_A_spawned_ball_flies_the_way_its_direction_says()
    {
        var steve = Steve(Target(-12));
        Host.Step();
        float x = steve.ball.transform.position.x;
        Run(0.5f);
        // The ball flies left at speed 6, so 0.5 s moves it 6 × 0.5 = 3 units toward negative x.
        Assert.Equal(x - 3, steve.ball.transform.position.x, 3);
    }
}
