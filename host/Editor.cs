using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// A scene or prefab names a script the game assembly does not have (yet).
    public sealed class MissingScript : Exception
    {
        public MissingScript(string name) : base(name) { }
    }

    /// What the Unity editor does when it loads a scene or prefab file: it makes the objects, adds the scripts
    /// by class name (as the file names them; many game classes are internal) and sets their inspector fields.
    static class Editor
    {
        static readonly Assembly game = Assembly.Load("Assembly-CSharp");
        static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static Type Script(string name)
        {
            if (scripts.TryGetValue(name, out var t)) return t;
            t = game.GetType(name) ?? game.GetTypes().FirstOrDefault(x => x.Name == name);
            if (t == null || !typeof(Component).IsAssignableFrom(t)) throw new MissingScript(name);
            return scripts[name] = t;
        }

        public static GameObject Obj(string name, Transform parent = null, int layer = 0, Vector3 pos = default, float yaw = 0)
        {
            var g = new GameObject(name) { layer = layer };
            g.transform.parent = parent;
            g.transform.localPosition = pos;
            g.transform.localEulerAngles = Vector3.up * yaw;
            return g;
        }

        /// A path of nested objects under parent ("root/chest/..."), made as needed; returns the last.
        public static GameObject Path(Transform parent, string path, int layer = 0)
        {
            foreach (var part in path.Split('/'))
                parent = (parent.Find(part) ?? Obj(part, parent, layer).transform);
            return parent.gameObject;
        }

        /// Adds the script and sets its fields: name, value, name, value...
        public static Component Add(GameObject g, string script, params object[] fields)
        {
            var c = g.AddComponent(Script(script));
            for (int i = 0; i + 1 < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
            return c;
        }

        static void Set(object target, string member, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(member, Inst | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
                var p = t.GetProperty(member, Inst | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType)); return; }
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        static object Convert(object v, Type to) =>
            v == null || to.IsInstanceOfType(v) ? v
            : to.IsEnum ? (v is string s ? Enum.Parse(to, s) : Enum.ToObject(to, v))
            : System.Convert.ChangeType(v, to);

        /// A renderer with a placeholder mesh, as a model's part carries.
        public static MeshRenderer Model(GameObject g, string material)
        {
            g.AddComponent<MeshFilter>();
            var r = g.AddComponent<MeshRenderer>();
            r.material = Mat(material);
            return r;
        }

        public static SphereCollider Sphere(GameObject g, float radius)
        {
            var c = g.AddComponent<SphereCollider>();
            c.radius = radius;
            return c;
        }

        public static AudioSource Audio(GameObject g, string clip = null, float volume = 1f, bool loop = false)
        {
            var a = g.AddComponent<AudioSource>();
            a.playOnAwake = false;
            a.clip = clip == null ? null : (AudioClip)Resources.Load(clip, typeof(AudioClip));
            a.volume = volume;
            a.loop = loop;
            return a;
        }

        /// An Animation holding the named clips (name:seconds).
        public static Animation Clips(GameObject g, params string[] clips)
        {
            var a = g.AddComponent<Animation>();
            a.playAutomatically = false;
            foreach (var c in clips)
            {
                var p = c.Split(':');
                a.AddClip(new AnimationClip { name = p[0], length = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1f }, p[0]);
            }
            return a;
        }

        public static Camera Cam(GameObject g, float depth, int mask, CameraClearFlags clear = CameraClearFlags.Depth)
        {
            var c = g.AddComponent<Camera>();
            c.depth = depth;
            c.cullingMask = mask;
            c.clearFlags = clear;
            return c;
        }

        public static Material Mat(string path) => (Material)Resources.Load(path, typeof(Material));
        public static TextAsset Text(string path) => (TextAsset)Resources.Load(path, typeof(TextAsset));
    }
}
