/*
 * Stand-in for the Unity engine: Resources.Load over a folder of plain files, the prefab file
 * format, Instantiate's deep copy, and WWW on HttpClient.
 *
 * A prefab is an XML file NAME.prefab:
 *   <GameObject name="Dialog" active="true" tag="" position="0,0,0" scale="1,1,1">
 *     <Component type="ClassName">
 *       <field>value</field>                  numbers, booleans, strings, enum names, "x,y,z", "r,g,b,a"
 *       <field ref="Child/Grandchild" />      a GameObject of this prefab ("" is the root) ...
 *       <field ref="Child" component="T" />   ... or one of its components
 *       <field res="Path/In/Resources" />     something Resources.Load gives
 *       <list><item>..</item></list>          an array or List; <list /> is an empty one
 *     </Component>
 *     <GameObject name="Child"> ... </GameObject>
 *   </GameObject>
 * Text files (.xml, .txt, .json, .bytes) load as TextAssets. Art that has no file (Material,
 * Texture2D, AudioClip, ...) loads as a blank placeholder named after its path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Resources.Load looks a path up in a cache and otherwise reads a prefab or text file under
    /// the resources folder. Prefabs.Read builds the GameObject tree from prefab XML but queues
    /// every field assignment in a pending list, so references to any object in the tree resolve
    /// only after the whole tree exists. Prefabs.Clone serves Instantiate in two passes: CopyTree
    /// creates the objects and empty components and records each source-to-copy pair in a reference
    /// map, then CopyFields copies serialized fields through Map so references inside the tree
    /// point at the copies. The finished copy is registered as a scene root and awakened. WWW sends
    /// its request on one shared HttpClient in the background and reports through isDone, error,
    /// bytes and text.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        private static readonly string[] s_textExtensions = { ".xml", ".txt", ".json", ".bytes" };

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (!s_cache.TryGetValue(path, out asset))
            {
                asset = LoadFile(path);
                if (asset != null) s_cache[path] = asset;
            }
            if (asset == null && systemTypeInstance != null && typeof(Object).IsAssignableFrom(systemTypeInstance)
                && systemTypeInstance != typeof(GameObject) && systemTypeInstance != typeof(TextAsset))
            {
                // Unlike Unity, whose Resources.Load returns null for a path with no asset, a
                // missing asset of any requested Object type other than GameObject and TextAsset
                // is created here as a blank instance named after the last path segment.
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = Path.GetFileName(path);
            }
            if (asset != null && systemTypeInstance != null && !systemTypeInstance.IsInstanceOfType(asset)) return null;
            return asset;
        }

        private static Object LoadFile(string path)
        {
            string basePath = Path.Combine(Host.ResourcesPath, path);
            if (File.Exists(basePath + ".prefab")) return Prefabs.Read(basePath + ".prefab", Path.GetFileName(path));
            foreach (string ext in s_textExtensions)
                if (File.Exists(basePath + ext))
                    return new TextAsset { name = Path.GetFileName(path), m_text = File.ReadAllText(basePath + ext) };
            return null;
        }
    }

    internal static class Prefabs
    {
        private static readonly BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Read(string file, string name)
        {
            XElement root = XDocument.Load(file).Root;
            var pending = new List<Action>();
            GameObject go = Build(root, null, pending);
            go.name = root.Attribute("name") == null ? name : go.name;
            var context = go;
            foreach (Action bind in pending) bind();
            return context;
        }

        private static GameObject Build(XElement e, Transform parent, List<Action> pending)
        {
            var go = new GameObject((string)e.Attribute("name") ?? "GameObject", true);
            if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
            go.m_activeSelf = (string)e.Attribute("active") != "false";
            if (e.Attribute("tag") != null) go.tag = (string)e.Attribute("tag");
            if (e.Attribute("position") != null) go.transform.localPosition = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("position"));
            if (e.Attribute("scale") != null) go.transform.localScale = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("scale"));
            foreach (XElement child in e.Elements())
            {
                if (child.Name == "GameObject") { Build(child, go.transform, pending); continue; }
                Type type = Scene.FindType((string)child.Attribute("type"));
                if (type == null) throw new InvalidDataException("Unknown component type " + child.Attribute("type"));
                Component c = type == typeof(Transform) ? go.transform : Add(go, type);
                foreach (XElement field in child.Elements())
                {
                    XElement f = field;
                    pending.Add(() => SetMember(c, f.Name.LocalName, f, go.transform.root));
                }
            }
            return go;
        }

        /// <summary>Adds a component to a prefab object, after the ones it requires, as the editor does.</summary>
        private static Component Add(GameObject go, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type required in require.m_types)
                    if (go.GetComponent(required) == null) Add(go, required);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            return c;
        }

        private static void SetMember(object target, string member, XElement value, Transform root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(member, Fields);
                if (fi != null) { fi.SetValue(target, Value(fi.FieldType, value, root)); return; }
                PropertyInfo pi = t.GetProperty(member, Fields);
                if (pi != null && pi.CanWrite) { pi.SetValue(target, Value(pi.PropertyType, value, root)); return; }
            }
            throw new InvalidDataException(target.GetType().Name + " has no field " + member);
        }

        private static object Value(Type type, XElement e, Transform root)
        {
            if (e.Attribute("ref") != null)
            {
                string path = (string)e.Attribute("ref");
                Transform t = path == string.Empty ? root : root.Find(path);
                if (t == null) throw new InvalidDataException("No object " + path + " in prefab " + root.gameObject.name);
                string component = (string)e.Attribute("component");
                if (component != null) return t.gameObject.GetComponent(component);
                return type == typeof(GameObject) || type == typeof(Object) ? (object)t.gameObject
                    : type == typeof(Transform) ? t : t.gameObject.GetComponent(type);
            }
            if (e.Attribute("res") != null) return Resources.Load((string)e.Attribute("res"), type);
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                var items = e.Elements("item").Select(i => Value(element, i, root)).ToList();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            return Parse(type, e.Value);
        }

        internal static object Parse(Type type, string text)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                float[] n = text.Split(',').Select(s => float.Parse(s, inv)).ToArray();
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            }
            return Convert.ChangeType(text, type, inv);
        }

        /// <summary>Instantiate: copies a GameObject tree with its components' serialized fields.</summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var material = original as Material;
                return material != null ? new Material(material) : (Object)CopyPlain(original, new Dictionary<object, object>());
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.m_isAsset = false;
            copy.m_keepOnLoad = false;
            Scene.AddRoot(copy);
            Messages.AwakenTree(copy);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true) { m_activeSelf = source.m_activeSelf, tag = source.tag, layer = source.layer };
            if (parent != null) go.m_isAsset = false;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_components.Skip(1).Where(c => !c.m_destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.m_children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        private static bool Serialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Serialized(f, engineType)) f.SetValue(to, Map(f.GetValue(from), map));
            }
            var b = from as Behaviour;
            if (b != null && !b.enabled) typeof(Behaviour).GetField("m_enabled", Fields).SetValue(to, false);
        }

        private static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object || value is string || value.GetType().IsValueType || value is Delegate) return value;
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            return value.GetType().IsSerializable ? CopyPlain(value, map) : value;
        }

        private static object CopyPlain(object value, Dictionary<object, object> map)
        {
            object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
            map[value] = copy;
            for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsStatic) f.SetValue(copy, f.Name == "m_destroyed" ? false : Map(f.GetValue(value), map));
            return copy;
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>A real HTTP request; UNITY_WWW_REDIRECT sends it to a server on this machine.</summary>
    public sealed class WWW : IDisposable
    {
        /// <summary>
        /// Requests time out after ten seconds here, a limit that Unity's WWW does not impose.
        /// </summary>
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task m_task;
        private byte[] m_bytes;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            // Without a redirect no request is made and error is set at once, whereas Unity's WWW
            // would go to the network.
            if (Host.WwwRedirect == null)
            {
                error = "Could not resolve host: " + new Uri(url).Host + " (no network)";
                m_task = Task.CompletedTask;
                Report();
                return;
            }
            var original = new Uri(url);
            var target = new Uri(new Uri(Host.WwwRedirect), original.PathAndQuery);
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target);
            request.Headers.Add("X-Forwarded-Host", original.Host);
            if (form != null) request.Content = new FormUrlEncodedContent(form.m_fields);
            m_task = Send(request);
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            Report();
        }

        private void Report()
        {
            if (Host.Echo) Console.WriteLine("[WWW] " + url + (error == null ? " done" : " failed: " + error));
        }

        public string url { get; private set; }
        public bool isDone { get { return m_task.IsCompleted; } }
        public string error { get; private set; }
        public byte[] bytes { get { return isDone ? m_bytes ?? new byte[0] : new byte[0]; } }
        public string text { get { return isDone && m_bytes != null ? System.Text.Encoding.UTF8.GetString(m_bytes) : string.Empty; } }
        /// <summary>
        /// The downloaded bytes are ignored here: each call gives a new 1x1 texture named after the
        /// url, whereas Unity decodes the downloaded image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
        public void Dispose() { }
    }
}
