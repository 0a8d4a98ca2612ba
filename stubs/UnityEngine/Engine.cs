// Stand-in for the Unity player loop: life cycle messages, coroutines, invokes, destruction and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        private class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Repeat;
        }

        private class DestroyEntry
        {
            public Object Target;
            public float Due;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<GameObject> _pending = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> _destroyQueue = new List<DestroyEntry>();
        private static readonly List<KeyValuePair<int, Action>> _posted = new List<KeyValuePair<int, Action>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        private static int _suspend;
        internal static int prefabMode;
        private static string _pendingLevel;

        // ---- objects and life cycle ----

        internal static void Created(GameObject go)
        {
            if (prefabMode > 0) return;
            go.inScene = true;
            _objects.Add(go);
            if (_suspend > 0) _pending.Add(go);
            else go.live = true;
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>(_objects.Count);
            foreach (GameObject go in _objects)
            {
                if (!go.destroyed) list.Add(go);
            }
            return list;
        }

        internal static void ComponentAdded(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            GameObject go = component.gameObject;
            if (b == null || !go.inScene) return;
            _behaviours.Add(b);
            if (go.live && go.activeInHierarchy)
            {
                Awake(b);
                if (b.enabled && go.activeInHierarchy) Enable(b);
            }
        }

        internal static void BeginSuspend()
        {
            _suspend++;
        }

        internal static void EndSuspend()
        {
            if (--_suspend > 0) return;
            GameObject[] list = _pending.ToArray();
            _pending.Clear();
            HashSet<GameObject> set = new HashSet<GameObject>(list);
            foreach (GameObject go in list) go.live = true;
            foreach (GameObject go in list)
            {
                if (go.destroyed) continue;
                Transform parent = go.transform.parent;
                if (parent == null || !set.Contains(parent.gameObject)) Activate(go);
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (!go.live || go.destroyed) return;
            bool active = go.activeInHierarchy;
            if (active == wasActive) return;
            if (active) Activate(go);
            else Deactivate(go);
        }

        private static void Activate(GameObject go)
        {
            if (!go.live || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (!b.awoken) Awake(b);
                if (b.enabled && !b.onEnableCalled && go.activeInHierarchy) Enable(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                StopCoroutines(b);
                if (b.onEnableCalled) Disable(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.gameObject.live || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.onEnableCalled)
            {
                if (!b.awoken) Awake(b);
                Enable(b);
            }
            else if (!b.enabled && b.onEnableCalled)
            {
                Disable(b);
            }
        }

        private static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
        }

        private static void Enable(MonoBehaviour b)
        {
            b.onEnableCalled = true;
            Call(b, "OnEnable");
        }

        private static void Disable(MonoBehaviour b)
        {
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }

        // ---- messages found by name ----

        private static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            _methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            return m == null ? null : Invoke(b, m, null);
        }

        internal static bool Message(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 1);
            if (m != null)
            {
                Invoke(b, m, new object[] { value });
                return true;
            }
            m = FindMethod(b.GetType(), name, 0);
            if (m == null) return false;
            Invoke(b, m, null);
            return true;
        }

        private static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(b, args);
                IEnumerator routine = result as IEnumerator;
                // Any found method that returns IEnumerator is started as a coroutine, whatever
                // the message, while Unity refuses to run Update and other per-frame messages as
                // coroutines.
                if (routine != null && m.ReturnType == typeof(IEnumerator)) StartCoroutine(b, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Broadcast(string name, object value)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.live && b.gameObject.activeInHierarchy) Message(b, name, value);
            }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Add(routine);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (co.owner == owner) co.finished = true;
            }
        }

        private static void Step(Coroutine co)
        {
            co.resumeTime = -1f;
            co.waitFor = null;
            while (!co.finished)
            {
                IEnumerator top = co.stack[co.stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.finished = true;
                    return;
                }
                if (co.finished) return;
                if (!moved)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    if (co.stack.Count == 0) co.finished = true;
                    continue;
                }
                object current = top.Current;
                co.resumeFrame = Time.frameCount + 1;
                WaitForSeconds wait = current as WaitForSeconds;
                Coroutine other = current as Coroutine;
                IEnumerator nested = current as IEnumerator;
                if (wait != null) co.resumeTime = Time.time + wait.seconds;
                else if (other != null && !other.finished) co.waitFor = other;
                else if (nested != null)
                {
                    co.stack.Add(nested);
                    continue;
                }
                return;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.finished) continue;
                MonoBehaviour owner = co.owner;
                if (owner.destroyed || !owner.gameObject.activeInHierarchy)
                {
                    co.finished = true;
                    continue;
                }
                if (co.waitFor != null && !co.waitFor.finished) continue;
                if (co.resumeTime >= 0f && Time.time < co.resumeTime) continue;
                if (Time.frameCount < co.resumeFrame) continue;
                Step(co);
            }
            _coroutines.RemoveAll(c => c.finished);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.Target = target;
            e.Method = method;
            e.Due = Time.time + delay;
            e.Repeat = repeat;
            _invokes.Add(e);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (!_invokes.Contains(e)) continue;
                if (e.Target.destroyed)
                {
                    _invokes.Remove(e);
                    continue;
                }
                if (Time.time < e.Due) continue;
                if (e.Repeat >= 0f) e.Due += Math.Max(e.Repeat, 0.0001f);
                else _invokes.Remove(e);
                Call(e.Target, e.Method);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            DestroyEntry e = new DestroyEntry();
            e.Target = obj;
            e.Due = Time.time + delay;
            _destroyQueue.Add(e);
        }

        private static void RunDestroyQueue(bool all)
        {
            foreach (DestroyEntry e in _destroyQueue.ToArray())
            {
                if (all || Time.time >= e.Due)
                {
                    _destroyQueue.Remove(e);
                    DestroyNow(e.Target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                if (go.live && go.activeInHierarchy) Deactivate(go);
                SendDestroy(go);
                go.transform.Detach();
                MarkDestroyed(go);
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (component != null)
            {
                MonoBehaviour b = component as MonoBehaviour;
                if (b != null)
                {
                    StopCoroutines(b);
                    if (b.onEnableCalled) Disable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SendDestroy(child.gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- scenes ----

        internal static void RequestLevel(string name)
        {
            _pendingLevel = name;
        }

        internal static void LoadPendingLevel()
        {
            if (_pendingLevel == null) return;
            string name = _pendingLevel;
            _pendingLevel = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            Compact();
            Application.loadedLevelName = name;
            Application.loadedLevel = sceneOrder.IndexOf(name);
            BeginSuspend();
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndSuspend();
            }
            Broadcast("OnLevelWasLoaded", Application.loadedLevel);
        }

        // ---- the frame ----

        internal static void Post(Action answer)
        {
            _posted.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
        }

        internal static void RunFrame(float step)
        {
            LoadPendingLevel();
            Time.Advance(step);
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (!b.destroyed && !b.started && b.onEnableCalled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // No FixedUpdate message is ever sent in this loop, unlike Unity, which calls it on
            // its fixed time step; trigger handling is stepped just once per frame, between Start
            // and Update.
            Physics.StepTriggers();
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (!b.destroyed && b.started && b.onEnableCalled) Call(b, "Update");
            }
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (!b.destroyed && b.started && b.onEnableCalled) Call(b, "LateUpdate");
            }
            RunDestroyQueue(false);
            foreach (KeyValuePair<int, Action> answer in _posted.ToArray())
            {
                if (answer.Key >= Time.frameCount) continue;
                _posted.Remove(answer);
                try
                {
                    answer.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            LoadPendingLevel();
            Compact();
        }

        private static void Compact()
        {
            _objects.RemoveAll(o => o.destroyed);
            _behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void Reset()
        {
            RunDestroyQueue(true);
            foreach (GameObject go in SceneObjects())
            {
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            }
            _objects.Clear();
            _behaviours.Clear();
            _pending.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            _posted.Clear();
            scenes.Clear();
            sceneOrder.Clear();
            _suspend = 0;
            prefabMode = 0;
            _pendingLevel = null;
        }
    }
}
