// Stand-in for Unity's objects, components and messages (UnityEngine): not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }

        static bool Gone(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !Gone(o);
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneInto(map, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.RemapFields(map);
            copy.AwakeAll();
            return (T)map[original];
        }

        public static void Destroy(Object obj) => Host.DestroyAt(obj, Time.time);
        public static void Destroy(Object obj, float t) => Host.DestroyAt(obj, Time.time + t);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        /// <summary>
        /// Does nothing here; Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static Object[] FindObjectsOfType(Type type) =>
            Host.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        public bool activeSelf { get; private set; } = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.Scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only turning on does anything, and only the wake-up; Unity also sends OnEnable on
            // activation and OnDisable on deactivation.
            if (value) AwakeAll();
        }

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeInHierarchy) Host.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

        /// <summary>
        /// Matches the whole name only; Unity also accepts a slash-separated path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.Scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        internal void AwakeAll()
        {
            foreach (Transform t in transform.SelfAndDescendants())
                if (t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject.components.ToList()) Host.Awake(c);
        }

        internal GameObject CloneInto(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyLocal(transform);
            copy.transform.parent = parent;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component cc = c.Clone();
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneInto(map, copy.transform);
            return copy;
        }

        internal void RemapFields(Dictionary<Object, Object> map)
        {
            foreach (Transform t in transform.SelfAndDescendants())
                foreach (Component c in t.gameObject.components.Where(c => !(c is Transform)))
                    for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; }
        internal bool awoken, started;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        internal virtual Component Clone()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                // Only turning off sends a message; Unity also sends OnEnable when a behaviour is
                // turned back on.
                if (was && !value && awoken && gameObject.activeInHierarchy) Host.Send(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal IEnumerable<Transform> SelfAndDescendants() => new[] { this }.Concat(children.SelectMany(c => c.SelfAndDescendants()));
        internal void CopyLocal(Transform t) { localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p; rotation = r;
            }
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale, d = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;
        /// <summary>
        /// Looks only at direct children by exact name; Unity also follows a slash-separated path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string layerName) => Array.IndexOf(Host.LayerNames, layerName);
    }

    public class ScriptableObject : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        AnimatorStateInfo current;

        T Get<T>(string n) => parameters.TryGetValue(n, out object v) ? (T)v : default;
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => Get<bool>(n);
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => Get<float>(n);
        public void SetInteger(string n, int v) => parameters[n] = v;
        public int GetInteger(string n) => Get<int>(n);
        /// <summary>
        /// The layer index is ignored, so every layer reports the single current state; Unity keeps
        /// a state per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;

        List<StateMachineBehaviour> On(string state) =>
            state != null && behaviours.TryGetValue(state, out var list) ? list : new List<StateMachineBehaviour>();

        /// <summary>The controller asset's part: attaches a behaviour to a state.</summary>
        public void AddBehaviour(string state, StateMachineBehaviour b)
        {
            if (!behaviours.ContainsKey(state)) behaviours[state] = new List<StateMachineBehaviour>();
            behaviours[state].Add(b);
        }

        /// <summary>Switches the current state, as the controller's transitions would.</summary>
        public void Play(string state)
        {
            AnimatorStateInfo old = current;
            // Exit and enter callbacks run at once inside Play; in Unity the switch and its
            // callbacks happen during the animator's next update.
            foreach (var b in On(old.state)) b.OnStateExit(this, old, 0);
            current = new AnimatorStateInfo { state = state };
            foreach (var b in On(state)) b.OnStateEnter(this, current, 0);
        }

        internal void UpdateStates() { foreach (var b in On(current.state).ToList()) b.OnStateUpdate(this, current, 0); }

        internal override Component Clone()
        {
            var a = (Animator)base.Clone();
            a.parameters = new Dictionary<string, object>(parameters);
            return a;
        }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log.Add(message?.ToString());
        /// <summary>
        /// Both draw methods do nothing; Unity draws these lines in the scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string dataPath { get; set; }
        /// <summary>
        /// Only records the request on the host; Unity closes the running player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        float? fixedAspect;
        public float aspect { get => fixedAspect ?? (float)Screen.width / Screen.height; set => fixedAspect = value; }
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Light : Behaviour
    {
        public float intensity = 1, range = 10;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float startSize = 1;
        internal float noiseFrequency = 0.5f, noiseScrollSpeed, noiseStrength = 1;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public NoiseModule noise => new NoiseModule { system = this };

        public struct NoiseModule
        {
            internal ParticleSystem system;
            public float frequency { get => system.noiseFrequency; set => system.noiseFrequency = value; }
            public float scrollSpeed { set => system.noiseScrollSpeed = value; }
            public float strength { get => system.noiseStrength; set => system.noiseStrength = value; }
        }
    }

    public class Shader : Object
    {
        public bool isSupported { get; set; } = true;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public static Texture2D blackTexture { get; } = new Texture2D();
    }

    public class RenderTexture : Texture { }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// The shader argument is ignored, so the material keeps no link to it, unlike Unity's
        /// Material.shader.
        /// </summary>
        public Material(Shader shader) { }
        public void SetVector(string n, Vector4 v) => values[n] = v;
        public void SetFloat(string n, float v) => values[n] = v;
        public void SetColor(string n, Color v) => values[n] = v;
        public void SetTexture(string n, Texture v) => values[n] = v;
        /// <summary>
        /// A name that was never set throws KeyNotFoundException in these getters; Unity does not
        /// throw for an unknown property name.
        /// </summary>
        public Vector4 GetVector(string n) => (Vector4)values[n];
        public float GetFloat(string n) => (float)values[n];
        public Color GetColor(string n) => (Color)values[n];
    }

    public static class Graphics
    {
        /// <summary>
        /// Nothing is rendered and the pass is ignored; only the material is recorded on the host,
        /// whereas Unity draws the source into the destination through it.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) => Host.BlitMaterial = mat;
    }

    public class GUISkin : ScriptableObject { }

    public static class GUI
    {
        public static GUISkin skin { get; set; }
        public static Color color { get; set; } = Color.white;
        public static bool Button(Rect position, string text) => Host.Clicks.Remove(text);
        public static void Box(Rect position, string text) => Host.Drawn.Add(text);
        public static void DrawTexture(Rect position, Texture image) => Host.Drawn.Add(color);
    }
}
