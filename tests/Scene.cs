/*
 * Base class for the xUnit test classes. Each test gets a fresh instance: the constructor clears
 * the shared Host world and points Application.dataPath at its own temporary folder, and Dispose
 * deletes that folder. The static helpers build GameObjects with components configured the way the
 * game's scenes set them in the inspector, and tests then advance time with Run, Press or
 * Host.Step. Higher-level builders compose the lower ones: Player adds a menu, camera, Saving
 * object and ground, and Enemy extends Dummy, so one call gives a test a working setup.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scenes as the game's scenes hold them, with the inspector's values, and steps them.</summary>
public abstract class Scene : IDisposable
{
    /// <summary>
    /// Layer numbers for the masks built below, e.g. 1 &lt;&lt; GroundLayer is 256; only
    /// GroundLayer is given a name, WhatIsGround, in the constructor.
    /// </summary>
    protected const int GroundLayer = 8, ExecLayer = 9, PlayerLayer = 10;
    /// <summary>
    /// A new GUID per instance keeps each test's save and language files apart.
    /// </summary>
    protected readonly string data = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));

    protected Scene()
    {
        Host.Reset();
        Application.dataPath = data;
        Host.LayerNames[GroundLayer] = "WhatIsGround";
    }

    public void Dispose()
    {
        // The folder exists only if something was written to it, and the delete is recursive so
        // nested cache and language files go with it.
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    protected static GameObject Make(string name, string tag = "Untagged", Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name) { tag = tag };
        // The parent is set before the position, so x and y are local to the parent; with no
        // parent they are world coordinates.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        // set applies the scene's values after AddComponent returns and before any frame is
        // stepped.
        set?.Invoke(c);
        return c;
    }

    protected static BoxCollider2D Box(GameObject go, float w = 1, float h = 1, bool trigger = false) =>
        Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.isTrigger = trigger; });

    protected static void Run(float seconds, float dt = 1 / 60f)
    {
        // The 1e-4 margin keeps float drift from adding an extra frame. For example, Run(0.45f) at
        // 1/60 s steps 27 times and stops once t reaches 0.45, instead of running a 28th frame
        // because the sum came out just under 0.45.
        for (float t = 0; t < seconds - 1e-4f; t += dt) Host.Step(dt);
    }

    protected static void Press(params KeyCode[] keys)
    {
        // The keys are held for exactly one frame, then Hold is called with no keys to release
        // them.
        Host.Hold(keys);
        Host.Step();
        Host.Hold();
    }

    protected static GameObject Prefab(string name, Action<GameObject> build = null)
    {
        var go = Make(name);
        build?.Invoke(go);
        // build runs before MakePrefab, so the registered prefab already carries its components.
        Host.MakePrefab(go);
        return go;
    }

    protected static int Count<T>() => UnityEngine.Object.FindObjectsOfType(typeof(T)).Length;

    protected static GameObject Ground(float top = -0.5f)
    {
        // The 100-high box is centred 50 below top, so its upper edge lies exactly at top; the
        // default -0.5 meets the bottom of a 1-high player box centred at y = 0.
        var g = Make("Ground", "Untagged", null, 0, top - 50);
        g.layer = GroundLayer;
        Box(g, 200, 100);
        return g;
    }

    protected static GameMenu Menu() => Add<GameMenu>(Make("GameMenu", "GameMenu"));

    protected static GameObject MainCamera()
    {
        var cam = Make("Main Camera", "MainCamera");
        Add<Camera>(cam);
        // The -10 z offset is what V11 expects on top of the target's position.
        Add<cameraFollow>(cam, f => f.offset = new Vector3(0, 0, -10));
        Add<cameraShake>(cam);
        Add<FadeOut>(cam);
        return cam;
    }

    /// <summary>The "Saving" object, with the cipher tables the inspector sets (one character each).</summary>
    protected static SaveLoad Saving()
    {
        var go = Make("Saving", "Saving");
        Add<Score>(go);
        // There are 65 characters. PasswordList maps each one to the character seven places
        // further on, wrapping at the end, so 'a' pairs with 'h' and '-' with 'g'.
        const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789=.-";
        return Add<SaveLoad>(go, s =>
        {
            s.decipherTable = new string[chars.Length];
            s.PasswordList = new string[chars.Length];
            for (int i = 0; i < chars.Length; i++)
            {
                s.decipherTable[i] = chars[i].ToString();
                s.PasswordList[i] = chars[(i + 7) % chars.Length].ToString();
            }
        });
    }

    protected static GameObject Explosion() => Prefab("HitExplosion");

    /// <summary>A player with only what trap and enemy scripts look for: tag, layer, box, health.</summary>
    protected static GameObject Target(float x = 0, float y = 0)
    {
        var p = Make("Player", "Player", null, x, y);
        // PlayerLayer is the layer selected by enemyBehaviour's whatIsPlayer mask, 1 <<
        // PlayerLayer, set in Enemy.
        p.layer = PlayerLayer;
        Box(p, 0.5f, 1);
        Add<Health>(p, h => h.health = h.maxHealth = 10);
        return p;
    }

    /// <summary>The player as the game's scenes hold it, with a menu, camera and "Saving" object beside it.</summary>
    protected static GameObject Player(float x = 0, float y = 0, bool ground = true)
    {
        Menu();
        MainCamera();
        Saving();
        if (ground) Ground();
        // The dark-ball prefab is made first so that DarkEnergyBall can be given it below.
        var ball = Prefab("DarkBall", b => Add<ballController>(b, c => c.speed = 12));
        var p = Make("Player", "Player", null, x, y);
        p.layer = PlayerLayer;
        Make("Keybinding", "Untagged", p.transform).AddComponent<KeyBinding>();
        Add<Rigidbody2D>(p);
        Box(p, 0.5f, 1);
        var anim = Add<Animator>(p);
        Add<horizontalMovement>(p, m => { m.moveSpeed = 8; m.canTurn = true; });
        // groundCheck sits 0.05 below the bottom of the 1-high box; with radius 0.1 it spans -0.65
        // to -0.45 and so reaches the default ground top at -0.5.
        var check = Make("groundCheck", "Untagged", p.transform, 0, -0.55f);
        Add<Jump>(p, j => { j.jumpHeight = 15; j.groundCheck = check.transform; j.groundCheckRadius = 0.1f; j.WhatIsGround = 1 << GroundLayer; });
        Add<Vymyceni>(p, v =>
        {
            v.anim = anim; v.executionRadius = 1.5f; v.whatIsExecutable = 1 << ExecLayer;
            v.maxActiveTime = 0.5f; v.maxCooldownTime = 1; v.maxSpinTime = 0.7f; v.maxExecuteTime = 0.5f;
        });
        Add<KnockBack>(p, k => { k.hitExplosionPrefab = Explosion(); k.knockForceX = 15; k.knockForceY = 5; });
        var hitbox = Make("HitBox", "Untagged", p.transform, 0.5f, 0);
        var box = Box(hitbox, 0.44f, 0.15f, true);
        // The attack hitbox starts disabled and is handed to playerAttack as hitBox.
        box.enabled = false;
        Add<HitTrigger>(hitbox, h => h.damage = 1);
        Add<playerAttack>(p, a => { a.anim = anim; a.hitBox = box; a.maxAttackTimer = 0.3f; a.maxCooldownTimer = 0.3f; a.maxComboTimer = 1; });
        Add<DarkEnergyBall>(p, d => { d.ballPrefab = ball; d.firePoint = hitbox.transform; d.maxAttackTime = 0.3f; });
        // The player gets 3 health, the value V8's tutorial is expected to restore, while Target
        // gives 10.
        Add<Health>(p, h => h.health = h.maxHealth = 3);
        Add<Death>(p);
        return p;
    }

    /// <summary>An enemy body: tag, executable layer, box, health, knockback and death (a tutorial dummy).</summary>
    protected static GameObject Dummy(float x = 1, float y = 0)
    {
        var e = Make("Enemy", "Enemy", null, x, y);
        e.layer = ExecLayer;
        // With gravity off, the dummy stays in place without needing ground under it.
        Add<Rigidbody2D>(e, r => r.gravityScale = 0);
        Box(e, 0.5f, 1);
        Add<Health>(e, h => h.health = h.maxHealth = 3);
        Add<KnockBack>(e, k => { k.hitExplosionPrefab = Explosion(); k.knockForceX = 15; k.knockForceY = 5; });
        Add<Death>(e, d => d.maxTimeToRecover = 3);
        return e;
    }

    /// <summary>An enemy driven by enemyBehaviour, with its orientation probes, facing right.</summary>
    protected static GameObject Enemy(float x = 3, float y = 0)
    {
        var e = Dummy(x, y);
        var anim = Add<Animator>(e);
        Add<enemyBehaviour>(e, b =>
        {
            b.anim = anim; b.moveSpeed = 2; b.maxFlipDelay = 0.5f; b.maxFlipTime = 3;
            b.playerRangeRadius = 6; b.whatIsPlayer = 1 << PlayerLayer; b.maxCombatLeaveTime = 1;
        });
        Add<enemyOrientation>(e, o =>
        {
            // The platform and wall probes sit 0.4 to the right of centre, which is what makes
            // this enemy face right.
            o.groundCheck = Make("groundCheck", "Untagged", e.transform, 0, -0.55f).transform;
            o.platformCheck = Make("platformCheck", "Untagged", e.transform, 0.4f, -0.55f).transform;
            o.wallCheck = Make("wallCheck", "Untagged", e.transform, 0.4f, 0).transform;
            o.checkRadius = 0.1f;
            o.whatIsGround = 1 << GroundLayer;
        });
        return e;
    }
}
