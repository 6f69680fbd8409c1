// Unity stand-in: the part of Unity's player loop that runs the scripts. Stand-in only: Unity has no
// such class. The host (the example, or a test) builds each scene in code, advances frames and
// reports contacts through it; messages, coroutines, Invokes, Destroy, Instantiate and scene loads
// run here as Unity runs them. No physics is computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool invoke, stopped;
            public int frame;
            public double wake;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static string pendingScene;
        static int frame;
        static double now;

        // Every object of the open scene, parents before their children.
        public static List<GameObject> All()
        {
            var list = new List<GameObject>();
            foreach (var root in roots.ToList()) Walk(root, list);
            return list;
        }

        static void Walk(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (var child in g.transform.children) Walk(child.gameObject, list);
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        // One frame: Start where due, FixedUpdate, Update, then due coroutines and Invokes; Destroy and
        // LoadScene take effect at its end.
        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            now += Time.deltaTime;
            foreach (var b in Behaviours(All())) Call(b, null);
            foreach (var b in Behaviours(All())) Call(b, "FixedUpdate");
            foreach (var body in All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                body.transform.position += body.velocity * Time.deltaTime;
            foreach (var b in Behaviours(All())) Call(b, "Update");
            foreach (var r in routines.ToList())
                if (!r.stopped && r.frame < frame && now >= r.wake - 1e-6) Step(r);
            Input.EndFrame();
            Settle();
        }

        static void Call(MonoBehaviour b, string message)
        {
            if (!b || !b.gameObject.activeInHierarchy) return;
            if (!b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
            if (message != null && b && b.gameObject.activeInHierarchy) Send(b, message);
        }

        // Calls a message by name, public or private; an exception is logged and the run goes on, as
        // in Unity.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e) => Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        internal static void Enable(Component component)
        {
            if (!(component is MonoBehaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        // An object that becomes active gets Awake (the first time) and OnEnable; one that becomes
        // inactive loses its scripts' coroutines.
        internal static void Activated(GameObject g, bool on)
        {
            var list = new List<GameObject>();
            Walk(g, list);
            foreach (var b in Behaviours(list))
            {
                if (!on) Stop(r => r.owner == b && !r.invoke);
                else if (b && b.gameObject.activeInHierarchy) Enable(b);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body, bool invoke)
        {
            var r = new Routine { owner = owner, body = body, invoke = invoke };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
            }
            if (!more || r.stopped)
            {
                Stop(x => x == r);
                return;
            }
            r.frame = frame;
            r.wake = now + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static void Stop(Predicate<Routine> which)
        {
            foreach (var r in routines.Where(x => which(x)).ToList())
            {
                r.stopped = true;
                routines.Remove(r);
            }
        }

        internal static IEnumerator Invoker(MonoBehaviour b, string method, float delay, float rate)
        {
            yield return new WaitForSeconds(delay);
            while (true)
            {
                Send(b, method);
                if (rate < 0) yield break;
                yield return new WaitForSeconds(rate);
            }
        }

        // Copies the whole hierarchy with its components' public fields; a reference that pointed
        // inside the original points at the copy's counterpart. The copy wakes before this returns.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, map);
            foreach (var pair in map)
            {
                for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != typeof(GameObject); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            }
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            roots.Add(copy);
            if (!building && copy.activeInHierarchy) Activated(copy, true);
            return copy;
        }

        static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name, false) { tag = g.tag, active = g.active };
            map[g] = copy;
            foreach (var component in g.components)
                map[component] = component is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(component.GetType()));
            foreach (var child in g.transform.children)
            {
                var c = Clone(child.gameObject, map).transform;
                c.parentTransform = copy.transform;
                copy.transform.children.Add(c);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (!(value is Object[] array)) return value;
            var result = (Object[])array.Clone();
            for (int i = 0; i < result.Length; i++) result[i] = (Object)Remap(array[i], map);
            return result;
        }

        // Ends the host's call: pending Destroys, then a pending scene load.
        public static void Settle()
        {
            while (doomed.Count > 0)
            {
                var g = doomed[0] as GameObject;
                doomed.RemoveAt(0);
                if (!g) continue;
                if (g.transform.parentTransform is null) roots.Remove(g);
                else g.transform.parentTransform.children.Remove(g.transform);
                var list = new List<GameObject>();
                Walk(g, list);
                foreach (var x in list)
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                }
                Stop(r => r.owner.destroyed);
            }
            if (pendingScene == null) return;
            string scene = pendingScene;
            pendingScene = null;
            doomed.AddRange(roots);
            Settle();
            building = true;
            SceneManagement.SceneManager.builders[scene]();
            building = false;
            foreach (var b in Behaviours(All()))
                if (!b.awoken && b.gameObject.activeInHierarchy) Enable(b);
            Settle();
        }

        // A contact between two colliders: OnTriggerEnter when either is a trigger, else
        // OnCollisionEnter, whose gameObject is the other's body.
        public static void Contact(Collider a, Collider b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Send(script, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)other : new Collision(Body(other)));
            Settle();
        }

        static GameObject Body(Collider c)
        {
            for (var t = c.transform; t != null; t = t.parentTransform)
                if (t.GetComponent<Rigidbody>() != null) return t.gameObject;
            return c.gameObject;
        }

        // Empties the scene, the clock, the input and the saved prefs, for a host that starts afresh.
        public static void Reset()
        {
            doomed.AddRange(roots);
            Settle();
            Input.Release();
            Input.EndFrame();
            PlayerPrefs.DeleteAll();
            Time.timeScale = AudioListener.volume = 1;
            Application.quitRequested = false;
        }
    }
}
