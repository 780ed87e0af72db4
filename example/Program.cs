// The host's part for one level: builds the level's scene in code as the inspector would set it, then
// reads one line of held key names a frame from standard input and steps the frame.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds one level by hand and then runs it one frame per line of standard input. The level has a
/// ground slab, a camera that follows the player, a fully equipped player, one enemy, a save
/// object, a menu and a gate, and each component's fields are set as the inspector would set them.
/// Host.Reset must run first, because it clears the scene and the layer names that the constants
/// below fill in. Each layer constant is used twice: as an object's layer, and as a mask built with
/// 1 &lt;&lt; layer. The two uses must agree, or ground checks and range checks find nothing. Each
/// input line holds its keys for one 1/60 s step and then prints one status line for the player,
/// the enemy and the scene.
/// </summary>
static class Program
{
    /// <summary>
    /// Layer indices. As masks they become 1 &lt;&lt; 8 = 256, 1 &lt;&lt; 9 = 512 and 1 &lt;&lt; 10
    /// = 1024.
    /// </summary>
    const int Ground = 8, Executable = 9, PlayerLayer = 10;

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent. Every object
    /// made here has z = 0.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Adds a box collider of the given width and height, solid unless trigger is true.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The player and the enemy get the same knock-back forces (15 across, 5 up) and the same
    /// explosion prefab.
    /// </summary>
    static void Knockable(GameObject go, GameObject explosion)
    {
        var knock = go.AddComponent<KnockBack>();
        knock.hitExplosionPrefab = explosion;
        knock.knockForceX = 15;
        knock.knockForceY = 5;
    }

    static void Main()
    {
        Host.Reset();
        Host.LayerNames[Ground] = "WhatIsGround";
        Host.LayerNames[Executable] = "Executable";
        Host.LayerNames[PlayerLayer] = "Player";
        // Points any path built from Application.dataPath at a folder under the system temp
        // directory.
        Application.dataPath = Path.Combine(Path.GetTempPath(), "platformer-example", "Assets");
        // Sets the active scene that each status line prints. The gate below names the next scene.
        SceneManager.LoadScene("Level1");

        var explosion = Make("HitExplosion");
        // Marked as prefabs, so the host sends these objects no messages and they are not found in
        // the scene. The player's components are given them as templates.
        Host.MakePrefab(explosion);
        var ballPrefab = Make("DarkBall");
        Box(ballPrefab, 0.3f, 0.3f, true);
        ballPrefab.AddComponent<ballController>().speed = 12;
        Host.MakePrefab(ballPrefab);

        // The player is made inactive and switched on once its parts are set, as a loaded scene is.
        var player = Make("Player", "Player", null, 0, 0);
        player.SetActive(false);
        // The enemy's whatIsPlayer mask is 1 << 10, so this layer is what lets the enemy find the
        // player.
        player.layer = PlayerLayer;
        Make("Keybinding", "Untagged", player.transform).AddComponent<KeyBinding>();

        var saving = Make("Saving", "Saving");
        saving.AddComponent<Score>();
        var saveload = saving.AddComponent<SaveLoad>();
        // The alphabet has 65 characters. decipherTable[i] is character i, and PasswordList[i] is
        // the character 7 places later, wrapping round. For example, i = 0 'a' gives 'h', and i =
        // 64 '-' gives (64 + 7) % 65 = 6, 'g'. Both arrays must stay the same length.
        string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789=.-";
        saveload.decipherTable = new string[chars.Length];
        saveload.PasswordList = new string[chars.Length];
        for (int i = 0; i < chars.Length; i++)
        {
            saveload.decipherTable[i] = chars[i].ToString();
            saveload.PasswordList[i] = chars[(i + 7) % chars.Length].ToString();
        }
        Make("GameMenu", "GameMenu").AddComponent<GameMenu>();

        // The box is 100 tall and centred at y = -50.5, so its top is at -0.5 and it spans x from
        // -100 to 100. The player's box is 1 tall and centred at 0, so its bottom is also at -0.5
        // and the player starts standing on the ground.
        var ground = Make("Ground", "Untagged", null, 0, -50.5f);
        ground.layer = Ground;
        Box(ground, 200, 100);

        var camera = Make("Main Camera", "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<cameraShake>();
        camera.AddComponent<FadeOut>();
        // The -10 z offset keeps the camera behind the z = 0 plane that every object lies in.
        var follow = camera.AddComponent<cameraFollow>();
        follow.target = player.transform;
        follow.offset = new Vector3(0, 0, -10);

        // The body keeps its default gravity scale, so the host's physics pulls the player down
        // and lands it on the ground.
        var body = player.AddComponent<Rigidbody2D>();
        Box(player, 0.5f, 1);
        var animator = player.AddComponent<Animator>();
        var movement = player.AddComponent<horizontalMovement>();
        movement.moveSpeed = 8;
        movement.canTurn = true;
        // The check point is 0.55 below the player's origin. With radius 0.1 it covers y from
        // -0.65 to -0.45, which takes in the ground top at -0.5 while the player stands.
        var groundCheck = Make("groundCheck", "Untagged", player.transform, 0, -0.55f);
        var jump = player.AddComponent<Jump>();
        jump.jumpHeight = 15;
        jump.groundCheck = groundCheck.transform;
        jump.groundCheckRadius = 0.1f;
        jump.WhatIsGround = 1 << Ground;
        // Shares the player's animator with playerAttack. Its mask 1 << 9 = 512 matches the
        // enemy's layer.
        var vymyceni = player.AddComponent<Vymyceni>();
        vymyceni.anim = animator;
        vymyceni.executionRadius = 1.5f;
        vymyceni.whatIsExecutable = 1 << Executable;
        vymyceni.maxActiveTime = 0.5f;
        vymyceni.maxCooldownTime = 1;
        vymyceni.maxSpinTime = 0.7f;
        vymyceni.maxExecuteTime = 0.5f;
        Knockable(player, explosion);
        // The hitbox sits 0.5 in front of the player and its collider starts disabled. The same
        // transform is also the dark ball's fire point.
        var hitbox = Make("HitBox", "Untagged", player.transform, 0.5f, 0);
        var hitboxCollider = Box(hitbox, 0.44f, 0.15f, true);
        hitboxCollider.enabled = false;
        hitbox.AddComponent<HitTrigger>().damage = 1;
        var attack = player.AddComponent<playerAttack>();
        attack.anim = animator;
        attack.hitBox = hitboxCollider;
        attack.maxAttackTimer = 0.3f;
        attack.maxCooldownTimer = 0.3f;
        attack.maxComboTimer = 1;
        var darkBall = player.AddComponent<DarkEnergyBall>();
        darkBall.ballPrefab = ballPrefab;
        darkBall.firePoint = hitbox.transform;
        darkBall.maxAttackTime = 0.3f;
        var playerHealth = player.AddComponent<Health>();
        // The chained assignment gives both fields the value 3.
        playerHealth.health = playerHealth.maxHealth = 3;
        player.AddComponent<Death>();
        // Activated only now, after every component and field is in place.
        player.SetActive(true);

        var enemy = Make("Enemy", "Enemy", null, 1, 0);
        enemy.SetActive(false);
        enemy.layer = Executable;
        // With a gravity scale of 0, the host's physics never pulls the enemy down, so it stays at
        // y = 0 beside the player at x = 1.
        enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(enemy, 0.5f, 1);
        var enemyAnimator = enemy.AddComponent<Animator>();
        var behaviour = enemy.AddComponent<enemyBehaviour>();
        behaviour.anim = enemyAnimator;
        behaviour.moveSpeed = 2;
        behaviour.maxFlipDelay = 0.5f;
        behaviour.maxFlipTime = 3;
        behaviour.playerRangeRadius = 6;
        // Mask 1024 matches the player's layer 10. The player starts 1 unit away, well inside the
        // radius of 6.
        behaviour.whatIsPlayer = 1 << PlayerLayer;
        behaviour.maxCombatLeaveTime = 3;
        var orientation = enemy.AddComponent<enemyOrientation>();
        // The three check points sit below the origin, ahead and below at x 0.4, and ahead at body
        // height. All are tested against the ground mask 256.
        orientation.groundCheck = Make("groundCheck", "Untagged", enemy.transform, 0, -0.55f).transform;
        orientation.platformCheck = Make("platformCheck", "Untagged", enemy.transform, 0.4f, -0.55f).transform;
        orientation.wallCheck = Make("wallCheck", "Untagged", enemy.transform, 0.4f, 0).transform;
        orientation.checkRadius = 0.1f;
        orientation.whatIsGround = 1 << Ground;
        var melee = enemy.AddComponent<enemyMeleeAttack>();
        // Unlike the player's hitbox, this trigger box starts enabled.
        melee.hitBox = Box(Make("HitBox", "Untagged", enemy.transform, 0.5f, 0), 0.5f, 0.5f, true);
        melee.meleeRange = 1.5f;
        melee.maxAttackTimer = 0.5f;
        melee.dashSpeed = 5;
        melee.maxDashTimer = 0.1f;
        melee.dashCooldownMax = 1;
        melee.maxCooldown = 1;
        melee.maxPreparationTimer = 0.3f;
        melee.maxFollowDelay = 0.5f;
        Knockable(enemy, explosion);
        var enemyHealth = enemy.AddComponent<Health>();
        enemyHealth.health = enemyHealth.maxHealth = 3;
        var enemyDeath = enemy.AddComponent<Death>();
        // Only the enemy's Death gets a recovery time. The player's keeps its default.
        enemyDeath.maxTimeToRecover = 3;
        enemy.SetActive(true);

        // The gate is a 1 by 4 trigger at x = 30, far to the right of the start.
        var gate = Make("Gate", "Gate", null, 30, 0);
        Box(gate, 1, 4, true);
        gate.AddComponent<GateController>().SceneName = "Level2";

        string line;
        int frame = 0;
        // QuitRequested is checked before each read, and a null line at end of input also ends the
        // loop.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var held = new System.Collections.Generic.List<KeyCode>();
            // Empty entries are dropped, so extra spaces between names do no harm.
            foreach (string name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Enum.TryParse also accepts a number such as "32" as a KeyCode, so the
                // int.TryParse test turns such numbers away. Matching is case-sensitive: "D" gives
                // KeyCode.D, but "d" is reported as not a key.
                if (Enum.TryParse(name, out KeyCode key) && !int.TryParse(name, out _)) held.Add(key);
                else Console.WriteLine($"not a key: {name}");
            }
            // Hold replaces the whole held set, so a key missing from this line is released even
            // if the last line held it.
            Host.Hold(held.ToArray());
            Host.Step(1 / 60f);
            frame++;
            // The status line is printed after the step, so it shows the state at the end of this
            // frame.
            Console.WriteLine($"frame {frame}: player {player.transform.position} velocity {body.velocity} grounded {jump.grounded} " +
                $"attacking {attack.attacking} health {playerHealth.health} | enemy x {enemy.transform.position.x:F2} health {enemyHealth.health} fainted {enemyDeath.fainted} | scene {SceneManager.GetActiveScene().name}");
        }
    }
}
