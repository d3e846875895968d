// Stand-in for the Unity engine (UnityEngine): the player loop. Engine.RunFrame() runs one frame
// (Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, then the destroys and a
// requested level load); Engine.Quit() sends OnApplicationQuit. Script messages are private methods
// found by name through reflection, as the engine calls them. Written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static bool s_Quitting;

        /// <summary>Set by Application.Quit(); the player stops running frames and calls Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The engine starts, as the player does: its clock from naught, and play not quitting.</summary>
        public static void Begin()
        {
            Time.Restart();
            QuitRequested = false;
        }

        /// <summary>Builds scene (index) when Application.LoadLevel asks for it. Set by the player.</summary>
        public static Action<int> LevelLoader;

        class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time, Repeat;
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }
        internal static GameObject[] LiveObjects() { return s_Objects.ToArray(); }

        internal static List<Transform> Subtree(Transform root)
        {
            List<Transform> list = new List<Transform>();
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.Add(t);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            return list;
        }

        internal static void CollectInChildren(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !t.gameObject.m_ActiveSelf) return;
            foreach (Component c in t.gameObject.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in t.m_Children) CollectInChildren(child, type, includeInactive, found);
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                if (found != null) break;
            }
            s_Types[name] = found;
            return found;
        }

        // The method a script message names: public or private, declared on the script's class or a base.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
            string key = argCount == 1 ? name + "/1" : name;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name != name || m.IsGenericMethodDefinition || count > 1) continue;
                    if (found == null || (count == argCount && found.GetParameters().Length != count)) found = m;
                }
            }
            byName[key] = found;
            return found;
        }

        static object Invoke(MonoBehaviour target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static bool Call(MonoBehaviour target, string method, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), method, arg == null ? 0 : 1);
            if (m == null) return false;
            IEnumerator routine = Invoke(target, m, arg) as IEnumerator;
            if (routine != null) StartCoroutine(target, routine, null);
            return true;
        }

        // Awake once the object is active; OnEnable/OnDisable as the object and script turn on and off.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null) return;
            if (!mb.m_Awoken && mb.gameObject.activeInHierarchy) { mb.m_Awoken = true; Call(mb, "Awake"); }
            bool run = !mb.m_Destroyed && mb.gameObject.activeInHierarchy && mb.m_Enabled;
            if (run && !mb.m_Running) { mb.m_Running = true; Call(mb, "OnEnable"); }
            else if (!run && mb.m_Running) { mb.m_Running = false; Call(mb, "OnDisable"); }
            if (!mb.gameObject.activeInHierarchy) StopCoroutines(mb, co => true);
        }

        // A component grown on a placeholder has the values the prefab gave it before it wakes: its
        // serialized lists and arrays, none null; and a script of the calling code on the prefab's
        // root has its public fields of an object's or a component's type (not hidden from the
        // inspector, not set by the class itself) pointing at the root's child named after the
        // field, as the editor wired a window's parts.
        internal static void Serialized(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null) continue;
                if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                else if (c.gameObject.m_Root && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && !f.IsNotSerialized && !f.IsDefined(typeof(HideInInspector), true) && CodeScan.Wired(f))
                {
                    GameObject child = c.transform.Grown(f.Name).gameObject;
                    f.SetValue(c, t == typeof(GameObject) ? child : (object)child.GetComponent(t));
                }
            }
        }

        // A component grown on a placeholder had its values set in the prefab (OnValidate, as the
        // editor calls it then); a script grown after the placeholder's first frame has had its
        // Start by now.
        internal static void Grown(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            Call(mb, "OnValidate");
            Transform top = c.transform;
            while (top.m_Parent != null && top.m_Parent.gameObject.m_Placeholder) top = top.m_Parent;
            if (mb.m_Running && !mb.m_Started && top.gameObject.m_Frame < Time.frameCount) { mb.m_Started = true; Call(mb, "Start"); }
        }

        // The placeholder copy placed last under an object of the scene, and active, of a prefab
        // that the calling code loads; none while no such window is open, as in the engine.
        internal static GameObject NewestPlaceholderWindow()
        {
            for (int i = s_Objects.Count - 1; i >= 0; i--)
            {
                GameObject go = s_Objects[i];
                Transform parent = go.transform.m_Parent;
                if (!go.m_Placeholder || go.m_Prefab || parent == null || parent.gameObject.m_Placeholder || !go.activeInHierarchy) continue;
                if (CodeScan.Loads(go.name)) return go;
            }
            return null;
        }

        // Set while the player or a test looks: a look-up then finds what is there and grows nothing.
        internal static bool Looking { get; private set; }

        /// <summary>Runs a look-up of the player's or a test's: only the game's own code grows a
        /// placeholder's parts, as the prefab carried them.</summary>
        public static T Look<T>(Func<T> look)
        {
            Looking = true;
            try { return look(); }
            finally { Looking = false; }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Transform t in Subtree(go.transform))
                foreach (Component c in t.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
        }

        internal static void Message(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && Call((MonoBehaviour)c, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- the frame ----

        static List<MonoBehaviour> RunningScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Running && !mb.m_Destroyed) list.Add(mb);
                }
            return list;
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void RunFrame()
        {
            // The frame here calls no FixedUpdate, OnGUI or collision and trigger messages and
            // steps no physics, unlike Unity's player loop, which sends all of these.
            Time.BeginFrame();
            List<MonoBehaviour> scripts = RunningScripts();
            // A script added by another's Start gets its own Start in the same frame, before any Update.
            for (bool started = true; started; )
            {
                started = false;
                foreach (MonoBehaviour mb in scripts)
                    if (!mb.m_Started && mb.m_Running && !mb.m_Destroyed) { mb.m_Started = true; Call(mb, "Start"); started = true; }
                if (started) scripts = RunningScripts();
            }
            foreach (MonoBehaviour mb in scripts)
                if (mb.m_Started && mb.m_Running && !mb.m_Destroyed) Call(mb, "Update");
            RunInvokes();
            StepCoroutines(false);
            foreach (MonoBehaviour mb in scripts)
                if (mb.m_Started && mb.m_Running && !mb.m_Destroyed) Call(mb, "LateUpdate");
            StepCoroutines(true);
            RunDestroys();
            RunLevelLoad();
        }

        /// <summary>Ends play: OnApplicationQuit to every running script, then every object is destroyed
        /// (OnDisable, OnDestroy) and PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            if (s_Quitting) return;
            s_Quitting = true;
            QuitRequested = true;
            foreach (MonoBehaviour mb in RunningScripts()) Call(mb, "OnApplicationQuit");
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !go.m_Destroyed) DestroyNow(go);
            PlayerPrefs.Save();
            s_Quitting = false;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new Invocation { Owner = owner, Method = method, Time = UnityEngine.Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i) || i.Time > Time.time) continue;
                if (i.Owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
                if (i.Repeat > 0) i.Time += i.Repeat; else s_Invokes.Remove(i);
                if (!Call(i.Owner, i.Method))
                    Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.m_GameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        // Runs a coroutine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            co.m_WaitUntil = -1;
            co.m_EndOfFrame = false;
            co.m_WaitFor = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count > 0) continue;
                    Finish(co);
                    // A coroutine that yielded this one goes on at once, as in the engine.
                    foreach (Coroutine waiting in s_Coroutines.ToArray())
                        if (waiting.m_WaitFor == co && !waiting.m_Done) Step(waiting);
                    return;
                }
                object current = top.Current;
                if (current is IEnumerator) { co.m_Stack.Push((IEnumerator)current); continue; }
                if (current is WaitForSeconds) co.m_WaitUntil = Time.time + ((WaitForSeconds)current).m_Seconds;
                else if (current is WaitForEndOfFrame) co.m_EndOfFrame = true;
                else if (current is Coroutine)
                {
                    if (((Coroutine)current).m_Done) continue;
                    co.m_WaitFor = current;
                }
                else if (current is WWW)
                {
                    if (((WWW)current).isDone) continue;
                    co.m_WaitFor = current;
                }
                return;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_EndOfFrame != endOfFrame) continue;
                if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
                if (!endOfFrame && co.m_LastFrame == Time.frameCount) continue;
                if (co.m_WaitUntil >= 0 && Time.time < co.m_WaitUntil) continue;
                Coroutine inner = co.m_WaitFor as Coroutine;
                if (inner != null && !inner.m_Done) continue;
                WWW www = co.m_WaitFor as WWW;
                if (www != null && !www.isDone) continue;
                Step(co);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> pending in s_PendingDestroys.ToArray())
            {
                if (pending.Value > Time.time) continue;
                s_PendingDestroys.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                List<Transform> tree = Subtree(go.transform);
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                        if (c is MonoBehaviour) EndScript((MonoBehaviour)c);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (Transform t in tree)
                {
                    foreach (Component c in t.gameObject.m_Components) c.m_Destroyed = true;
                    t.gameObject.m_Destroyed = true;
                    s_Objects.Remove(t.gameObject);
                }
            }
            else if (component is Transform)
                Debug.LogError("Destroying the transform component is not permitted.");
            else if (component != null)
            {
                if (component is MonoBehaviour) EndScript((MonoBehaviour)component);
                component.m_Destroyed = true;
                if (component.m_GameObject != null) component.m_GameObject.m_Components.Remove(component);
            }
            else obj.m_Destroyed = true;
        }

        static void EndScript(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (mb.m_Running) { mb.m_Running = false; Call(mb, "OnDisable"); }
            if (mb.m_Awoken) Call(mb, "OnDestroy");
            mb.m_Destroyed = true;
            StopCoroutines(mb, co => true);
            CancelInvokes(mb, null);
        }

        // ---- levels ----

        static int s_PendingLevel = -1;

        internal static void RequestLevel(int index) { s_PendingLevel = index; }

        static void RunLevelLoad()
        {
            if (s_PendingLevel < 0) return;
            int index = s_PendingLevel;
            s_PendingLevel = -1;
            foreach (GameObject go in LiveObjects())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_Prefab && !go.m_DontDestroyOnLoad) DestroyNow(go);
            if (LevelLoader != null) LevelLoader(index);
            else Debug.LogWarning("Application.LoadLevel(" + index + "): no level loader registered");
        }

        // ---- Instantiate ----

        sealed class IdentityComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null) return original.CloneAsset();
            Dictionary<object, object> map = new Dictionary<object, object>(new IdentityComparer());
            GameObject source = go ?? component.gameObject;
            GameObject copy = CopyObject(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            RefreshTree(copy);
            return go != null ? copy : (Object)map[component];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_Placeholder = source.m_Placeholder;
            copy.m_Root = source.m_Root;
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (parent != null) { to.m_Parent = parent; parent.m_Children.Add(to); }
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.m_GameObject = copy;
                copy.m_Components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.m_Children) CopyObject(child.gameObject, to, map);
            return copy;
        }

        // The script's own fields, copied; references into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            Behaviour b = from as Behaviour;
            if (b != null) ((Behaviour)to).m_Enabled = b.m_Enabled;
            // Every instance field declared on the component's own classes is copied, private and
            // non-serialized ones included, unlike Unity, whose Instantiate copies only serialized
            // fields and leaves the rest at their constructed values. Fields of delegate types are
            // skipped.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Array array = value as Array;
            if (array != null)
            {
                // Arrays are cloned one level deep; only the references in a one-dimensional array
                // of reference types are remapped onto the copies, and the objects they point at
                // are shared, not copied.
                Array copy = (Array)array.Clone();
                if (copy.Rank == 1 && !copy.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && (value is IList || value is IDictionary) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                if (value is IList)
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    foreach (object item in (IList)value) list.Add(Remap(item, map));
                    return list;
                }
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)value) dict[e.Key] = Remap(e.Value, map);
                return dict;
            }
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done, m_EndOfFrame;
        internal float m_WaitUntil = -1;
        internal object m_WaitFor;
        internal int m_LastFrame;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
