// Stand-in for the Unity engine's own loop (UnityEngine): not Unity. The host's part, used by the example
// and the tests: it resets the scene, sets input and clicks, marks prefabs and steps frames in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> Scene = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static Dictionary<(IBox, IBox), bool> touching = new Dictionary<(IBox, IBox), bool>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Names of the 32 layers, as the project's tag and layer settings hold them.</summary>
        public static string[] LayerNames;
        /// <summary>Texts of the GUI buttons the player clicks in the next OnGUI.</summary>
        public static HashSet<string> Clicks = new HashSet<string>();
        /// <summary>What OnGUI drew in the last frame: box texts and the colours textures were drawn in.</summary>
        public static List<object> Drawn = new List<object>();
        public static List<string> Log = new List<string>();
        public static Material BlitMaterial;
        public static bool QuitRequested;

        public static void Reset()
        {
            Scene = new List<GameObject>(); coroutines.Clear(); doomed.Clear(); touching.Clear();
            LayerNames = new string[32];
            Clicks.Clear(); Drawn.Clear(); Log.Clear(); BlitMaterial = null; QuitRequested = false;
            Input.held.Clear(); Input.before.Clear(); Input.buttons.Clear(); Input.buttonsBefore.Clear();
            Time.time = Time.deltaTime = 0; Time.fixedDeltaTime = 0.02f;
            Physics2D.gravity = new Vector2(0, -9.81f); Physics2D.ignored.Clear();
            SceneManager.Reset();
            // Reseeded with 0, so every run draws the same numbers. Unity seeds its generator
            // differently on each run.
            Random.rng = new System.Random(0);
            Screen.width = 1920; Screen.height = 1080; Screen.fullScreen = true;
            Screen.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
            SystemInfo.supportsImageEffects = true;
            Application.dataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "Assets");
            GUI.skin = null; GUI.color = Color.white;
        }

        /// <summary>Keys held from the next frame on (any earlier ones are let go).</summary>
        public static void Hold(params KeyCode[] keys) => Input.held = new HashSet<KeyCode>(keys);

        /// <summary>The game's own virtual buttons held from the next frame on, by name.</summary>
        public static void HoldButtons(params string[] names) => Input.buttons = new HashSet<string>(names);

        /// <summary>Keeps an object out of the scene as a prefab: no messages, not found.</summary>
        public static void MakePrefab(GameObject go) => go.isPrefab = true;

        public static void Step(float dt = 1 / 60f)
        {
            Time.deltaTime = Time.fixedDeltaTime = dt;
            // A coroutine started during this frame is first resumed in the next frame's pass.
            List<Coroutine> waiting = coroutines.ToList();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs exactly once per Step, with fixedDeltaTime forced to dt. Unity runs
            // it zero or more times a frame on its own fixed timestep.
            foreach (MonoBehaviour b in Behaviours()) Send(b, "FixedUpdate");
            PhysicsStep(dt);
            Time.time += dt;

            foreach (MonoBehaviour b in Behaviours()) Send(b, "Update");
            foreach (Animator a in Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animator>().ToList()) a.UpdateStates();
            // Only MoveNext is called and the yielded value is never read, so every yield waits
            // exactly one frame. Unity honours yield instructions such as WaitForSeconds.
            foreach (Coroutine c in waiting)
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) coroutines.Remove(c);

            Drawn.Clear();
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnGUI");
            Clicks.Clear();
            foreach (Camera cam in Scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToList())
                foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                    Send(b, "OnRenderImage", new RenderTexture(), new RenderTexture());

            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
            Input.before = new HashSet<KeyCode>(Input.held);
            Input.buttonsBefore = new HashSet<string>(Input.buttons);
        }

        static List<MonoBehaviour> Behaviours() =>
            Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        internal static IEnumerable<T> Colliders<T>() where T : Component, IBox =>
            Scene.SelectMany(g => g.components).OfType<T>().Where(c => c.Live);

        /// <summary>
        /// Only gravity and landing on the top of a solid collider without a body are simulated.
        /// Here solid colliders never push bodies apart and OnCollision messages are never sent,
        /// unlike Unity's physics.
        /// </summary>
        static void PhysicsStep(float dt)
        {
            foreach (GameObject g in Scene.Where(g => g.activeInHierarchy).ToList())
            {
                Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
                if (rb != null)
                {
                    rb.velocity += Physics2D.gravity * rb.gravityScale * dt;
                    Collider2D own = g.components.OfType<Collider2D>().FirstOrDefault(c => c.Live && !c.isTrigger);
                    float bottom = own != null ? own.Min.y : 0;
                    g.transform.position += (Vector3)(rb.velocity * dt);
                    if (own != null && rb.velocity.y <= 0) Land(rb, own, bottom);
                }
                Rigidbody body = g.GetComponent<Rigidbody>();
                if (body != null)
                {
                    if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * dt;
                    g.transform.position += body.velocity * dt;
                }
            }
            var now = new Dictionary<(IBox, IBox), bool>();
            Pairs(Colliders<Collider2D>().ToList<IBox>(), now, (a, b) => !Physics2D.ignored.Contains(((Collider2D)a, (Collider2D)b)));
            Pairs(Colliders<Collider>().ToList<IBox>(), now, (a, b) => true);
            foreach (var pair in now.Keys)
            {
                if (!touching.ContainsKey(pair)) Touch(pair, "Enter");
                if (Alive(pair)) Touch(pair, "Stay");
            }
            foreach (var pair in touching.Keys.Where(p => !now.ContainsKey(p)).ToList())
                if (Alive(pair)) Touch(pair, "Exit");
            touching = now;
        }

        /// <summary>Sets a body that moved down onto the solid top of an object without a body down on that top.</summary>
        static void Land(Rigidbody2D rb, Collider2D own, float bottomBefore)
        {
            Collider2D ground = Colliders<Collider2D>()
                .Where(c => !c.isTrigger && c.gameObject.GetComponent<Rigidbody2D>() == null && !Physics2D.ignored.Contains((own, c))
                    && bottomBefore >= c.Max.y - 1e-4f && own.Min.y < c.Max.y && own.Min.x < c.Max.x && c.Min.x < own.Max.x)
                .OrderByDescending(c => c.Max.y).FirstOrDefault();
            if (ground == null) return;
            Vector3 p = rb.transform.position;
            rb.transform.position = new Vector3(p.x, ground.Max.y + (p.y - own.Min.y), p.z);
            rb.velocity = new Vector2(rb.velocity.x, 0);
        }

        static void Pairs(List<IBox> boxes, Dictionary<(IBox, IBox), bool> now, Func<IBox, IBox, bool> allowed)
        {
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    IBox a = boxes[i], b = boxes[j];
                    // A pair is recorded only when at least one side is a trigger, so two solid
                    // colliders never count as touching here.
                    if ((a.Trigger || b.Trigger) && allowed(a, b) && a.Min.x <= b.Max.x && b.Min.x <= a.Max.x
                        && a.Min.y <= b.Max.y && b.Min.y <= a.Max.y && a.Min.z <= b.Max.z && b.Min.z <= a.Max.z)
                        now[(a, b)] = true;
                }
        }

        static bool Alive((IBox, IBox) pair) => (Component)pair.Item1 && (Component)pair.Item2;

        static void Touch((IBox a, IBox b) pair, string phase)
        {
            string message = "OnTrigger" + phase + (pair.a is Collider2D ? "2D" : "");
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                foreach (MonoBehaviour m in ((Component)self).gameObject.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
                    Send(m, message, other);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour m) Send(m, "Awake");
        }

        /// <summary>Calls a message by name, public or not, inherited too, with or without its parameters.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour) || target.destroyed) return;
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == message);
                methods[(type, message)] = method;
            }
            if (method == null) return;
            object[] pass = method.GetParameters().Length == 0 ? null : args;
            try { method.Invoke(target, pass); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (routine.MoveNext()) coroutines.Add(c);
            return c;
        }

        internal static void DestroyAt(Object obj, float at) => doomed.Add((obj, at));

        /// <summary>
        /// A destroyed behaviour gets only OnDisable here. Unity also sends OnDestroy.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Component c && !(obj is Transform))
            {
                if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g == null) { obj.destroyed = true; return; }
            foreach (Transform t in g.transform.SelfAndDescendants().ToList())
            {
                foreach (Component comp in t.gameObject.components.Where(c => !(c is Transform)).ToList()) DestroyNow(comp);
                t.gameObject.destroyed = t.destroyed = true;
                Scene.Remove(t.gameObject);
            }
            g.transform.parent?.children.Remove(g.transform);
        }
    }
}
