/*
 * Stand-in for the Unity engine: rendering, physics, audio, animation and text components. Nothing
 * is drawn or heard; they hold the state that scripts set and read. Physics is the least that lets
 * scripts run: bodies move by their velocity, contacts and ray casts test colliders' bounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] m_types;
        public RequireComponent(Type requiredComponent) { m_types = new[] { requiredComponent }; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_types = new[] { requiredComponent, requiredComponent2 }; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>A 1x1 transparent PNG: the blank picture that stands in for art.</summary>
        internal static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; shader = source.shader; mainTexture = source.mainTexture; }

        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        /// <summary>
        /// Values set here stay apart from color, so setting "_Color" leaves color unchanged. In
        /// Unity they are the same property. The copy constructor also leaves them out.
        /// </summary>
        public void SetColor(string propertyName, Color value) { m_properties[propertyName] = value; }
        public void SetTexture(string propertyName, Texture texture) { m_properties[propertyName] = texture; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Font : Object
    {
        public Material material { get; set; } = new Material();
    }

    public class TextAsset : Object
    {
        internal string m_text;
        public string text { get { return m_text; } }
        public override string ToString() { return m_text; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Renderer : Component
    {
        private Material m_material;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public Material material
        {
            get
            {
                // As in the engine, reading material gives this renderer its own copy.
                if (m_material == null && sharedMaterial != null) m_material = new Material(sharedMaterial);
                return m_material ?? (m_material = new Material());
            }
            set { m_material = value; sharedMaterial = value; }
        }
        /// <summary>
        /// Bounds come only from the transform's position and scale; Unity's renderer bounds follow
        /// the mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); }
        }
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        /// <summary>
        /// Physics.Contact never sets this, so it stays zero, whereas Unity gives the relative
        /// velocity of the two bodies.
        /// </summary>
        public Vector3 relativeVelocity { get; set; }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        /// <summary>
        /// Physics.Step never reads this, drag or the joints below, so bodies feel no gravity,
        /// unlike Unity.
        /// </summary>
        public bool useGravity { get; set; } = true;
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public float breakForce { get; set; } = Mathf.Infinity;
    }

    public class SpringJoint : Joint
    {
        public float spring { get; set; }
        public float damper { get; set; }
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
    }

    public static class Physics
    {
        private static readonly HashSet<KeyValuePair<Collider, Collider>> s_contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>
        /// One physics step: bodies move by their velocity (no forces, no solver), and a pair of
        /// colliders whose bounds start or stop overlapping, one of them on a rigidbody, gets
        /// OnCollisionEnter/Exit or, for a trigger, OnTriggerEnter/Exit.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>())
                if (!body.isKinematic) body.transform.position += Constrain(body.velocity, body.constraints) * dt;
            var colliders = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = Body(a), bodyB = Body(b);
                    if (bodyA == null && bodyB == null || bodyA == bodyB) continue;
                    if (Overlap(a.bounds, b.bounds)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (var pair in now.Where(p => !s_contacts.Contains(p)).ToList()) Contact(pair, "Enter");
            foreach (var pair in s_contacts.Where(p => !now.Contains(p)).ToList())
                if (pair.Key && pair.Value) Contact(pair, "Exit");
            s_contacts.Clear();
            s_contacts.UnionWith(now);
        }

        /// <summary>A collider belongs to the rigidbody on its object or on the nearest parent.</summary>
        private static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }

        private static Vector3 Constrain(Vector3 v, RigidbodyConstraints c)
        {
            return new Vector3((c & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x,
                               (c & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : v.y,
                               (c & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z);
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
                && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        private static void Contact(KeyValuePair<Collider, Collider> pair, string phase)
        {
            bool trigger = pair.Key.isTrigger || pair.Value.isTrigger;
            if (trigger)
            {
                pair.Key.gameObject.SendMessage("OnTrigger" + phase, pair.Value, SendMessageOptions.DontRequireReceiver);
                pair.Value.gameObject.SendMessage("OnTrigger" + phase, pair.Key, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                pair.Key.gameObject.SendMessage("OnCollision" + phase, new Collision(pair.Value), SendMessageOptions.DontRequireReceiver);
                pair.Value.gameObject.SendMessage("OnCollision" + phase, new Collision(pair.Key), SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static void Clear() { s_contacts.Clear(); }

        /// <summary>Every enabled collider whose bounds the ray passes through, in any order.</summary>
        public static RaycastHit[] RaycastAll(Ray ray) { return Cast(ray, 0f); }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius) { return Cast(ray, radius); }

        private static RaycastHit[] Cast(Ray ray, float radius)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
            {
                if (!c.enabled) continue;
                Bounds b = c.bounds;
                float distance;
                if (Intersects(ray, b.min - Vector3.one * radius, b.max + Vector3.one * radius, out distance))
                    hits.Add(new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) });
            }
            return hits.ToArray();
        }

        private static bool Intersects(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float tMin = 0f, tMax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            distance = tMin;
            return tMin <= tMax;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject tagged = Scene.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() != null);
                // With no active object tagged MainCamera, this falls back to any camera, whereas
                // Unity's Camera.main gives null.
                return tagged != null ? tagged.GetComponent<Camera>() : (Camera)Object.FindObjectOfType(typeof(Camera));
            }
        }

        public static Camera mainCamera { get { return main; } }

        public Color backgroundColor { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>An orthographic camera looking along +z, centred on its position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            // The camera's rotation and orthographic flag are ignored here, unlike Unity, which
            // projects through the real view.
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                               c.y + (position.y - Screen.height / 2f) * unitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * pixelsPerUnit + Screen.width / 2f,
                               (position.y - c.y) * pixelsPerUnit + Screen.height / 2f, position.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(position);
            return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public float time { get; set; }
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        /// <summary>The last clip played once over the source.</summary>
        public AudioClip lastOneShot { get; private set; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }

        /// <summary>A playing source's time runs with the frames and wraps at the clip's end when it loops.</summary>
        internal static void Advance(float dt)
        {
            foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>())
            {
                if (!source.isPlaying) continue;
                // Time grows by dt whatever the pitch, whereas Unity's playback rate changes with
                // pitch.
                source.time += dt;
                float length = source.clip.length;
                if (length > 0 && source.time >= length)
                {
                    if (source.loop) source.time %= length;
                    else { source.time = 0; source.isPlaying = false; }
                }
            }
        }
    }

    public class TrackedReference { }

    public class AnimationState : TrackedReference
    {
        public string name { get; set; }
        public bool enabled { get; set; }
        public float length { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        /// <summary>Clip names and lengths, as "name:seconds" entries; set in a prefab file.</summary>
        public string[] clips = new string[0];
        private List<AnimationState> m_states;

        private List<AnimationState> States
        {
            get
            {
                if (m_states == null)
                    m_states = clips.Select(c => c.Split(':')).Select(p => new AnimationState
                    {
                        name = p[0],
                        length = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 0f
                    }).ToList();
                return m_states;
            }
        }

        public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }

        public string playing { get; private set; }

        /// <summary>
        /// Nothing advances an animation state's time, so this stays true until Stop. Unity's turns
        /// false once a clip that does not loop ends.
        /// </summary>
        public bool isPlaying { get { return playing != null; } }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            playing = animation;
            state.enabled = true;
            state.time = 0;
            return true;
        }

        public bool Play() { return clips.Length > 0 && Play(States[0].name); }

        public void Stop() { playing = null; foreach (AnimationState s in States) s.enabled = false; }

        public IEnumerator GetEnumerator() { return States.GetEnumerator(); }
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public float startSize { get; set; } = 1f;
        public int emitted { get; private set; }
        public void Emit(int count) { emitted += count; }
        /// <summary>
        /// Play and Stop do nothing here, whereas Unity's start and stop emission; only Emit
        /// changes state.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Font font { get; set; } = new Font();
        public int fontSize { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public string name { get; set; } = string.Empty;
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_className;

        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        /// <summary>Only java.util.Locale is answered: its language and country come from UNITY_LOCALE (e.g. fr_CA).</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            string[] locale = (Environment.GetEnvironmentVariable("UNITY_LOCALE") ?? "en_US").Split('_');
            object result = null;
            if (methodName == "getLanguage") result = locale[0];
            else if (methodName == "getCountry") result = locale.Length > 1 ? locale[1] : string.Empty;
            else if (methodName == "toString") result = string.Join("_", locale);
            return (ReturnType)result;
        }

        /// <summary>An object of the class, or the install referrer from UNITY_INSTALL_REFERRER.</summary>
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            object result = typeof(ReturnType) == typeof(AndroidJavaObject) ? new AndroidJavaObject(m_className)
                : methodName == "getInstallReferrer" ? Environment.GetEnvironmentVariable("UNITY_INSTALL_REFERRER") : null;
            return (ReturnType)result;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }
}

namespace UnityEngine.Purchasing
{
    /// <summary>Unity IAP's product kinds; no store is reached through it here.</summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
}
