// Stand-in for the Unity player loop (the host program, not rebuilt): it holds the scene and runs one frame at a
// time as Unity does: Awake when a component first becomes active, Start before its first Update, FixedUpdate at
// fixed steps of scaled time, Update, coroutines, tweens, then the frame's Destroys. Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<Coroutine> _coroutines = new List<Coroutine>();
        private static List<Object> _destroyQueue = new List<Object>();
        private static bool _loading;
        private static double _fixedTime;

        internal static List<Transform> Roots { get; private set; } = new List<Transform>();

        // The length of one frame in game time: 60 frames a second.
        public static float FrameTime { get; set; } = 1f / 60f;

        #region Scene

        // Starts a new scene as Unity's play mode does: no objects, time reset and the scripts' static fields fresh.
        // Objects made until Load() are the scene being loaded: they wake together in Load().
        public static void NewScene()
        {
            Roots = new List<Transform>();
            _coroutines = new List<Coroutine>();
            _destroyQueue = new List<Object>();
            _fixedTime = 0;
            _loading = true;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            DG.Tweening.DOTween.Clear();
            foreach (Type type in AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Host).Assembly).SelectMany(SafeTypes))
            {
                if (typeof(Object).IsAssignableFrom(type) && !type.ContainsGenericParameters)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsLiteral && !field.IsInitOnly)
                        {
                            // Each writable static field becomes null or its type's default, not
                            // its initializer's value, which a Unity domain reload would restore.
                            field.SetValue(null, null);
                        }
                    }
                }
            }
        }

        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        // The scene is loaded: every active component wakes.
        public static void Load()
        {
            _loading = false;
            foreach (Transform root in Roots.ToList())
            {
                AwakeTree(root.gameObject);
            }
        }

        // Takes an object out of the scene: it becomes an asset (a prefab) that only Instantiate copies.
        public static GameObject Prefab(GameObject gameObject)
        {
            Roots.Remove(gameObject.transform);
            return gameObject;
        }

        internal static void AddRoot(Transform transform) => Roots.Add(transform);

        internal static bool InScene(GameObject gameObject) => Roots.Contains(gameObject.transform.root);

        internal static IEnumerable<GameObject> Tree(GameObject gameObject)
        {
            yield return gameObject;
            foreach (Transform child in gameObject.transform._children.ToList())
            {
                foreach (GameObject descendant in Tree(child.gameObject))
                {
                    yield return descendant;
                }
            }
        }

        // The scene's active objects, in hierarchy order.
        public static IEnumerable<GameObject> SceneObjects() => Roots.ToList().SelectMany(r => Tree(r.gameObject)).Where(g => g.activeInHierarchy);

        internal static IEnumerable<Component> SceneComponents() => SceneObjects().SelectMany(g => g._components.Where(c => !c._destroyed).ToList());

        internal static void AwakeTree(GameObject gameObject)
        {
            if (_loading || !gameObject.activeInHierarchy || !InScene(gameObject))
            {
                return;
            }
            foreach (GameObject g in Tree(gameObject).Where(g => g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour behaviour in g._components.OfType<MonoBehaviour>().Where(b => !b._awoken).ToList())
                {
                    behaviour._awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        #endregion

        #region Objects

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(source, parent, map);
            copy.name = source.name + "(Clone)";
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            AwakeTree(copy);
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.transform.SetParent(parent, false);
            copy.tag = source.tag;
            copy._activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source._components.Where(c => !(c is Transform) && !c._destroyed))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone._gameObject = copy;
                copy._components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform._children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // Copies a component's field values; references into the copied hierarchy point into the copy.
        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            // Copies every instance field, private and unserialized ones too, and shares arrays
            // and lists with the source; Unity's Instantiate copies only serialized fields and
            // gives the clone its own serialized arrays and lists.
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                    {
                        value = mapped;
                    }
                    field.SetValue(copy, value);
                }
            }
            if (source is Behaviour sourceBehaviour)
            {
                ((Behaviour)copy).enabled = sourceBehaviour.enabled;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj) && !_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        private static void DestroyQueued()
        {
            List<Object> queue = _destroyQueue;
            _destroyQueue = new List<Object>();
            // No OnDisable or OnDestroy is sent to what is destroyed here, unlike Unity.
            foreach (Object obj in queue.Where(o => !o._destroyed))
            {
                if (obj is GameObject gameObject)
                {
                    foreach (GameObject g in Tree(gameObject).ToList())
                    {
                        g._destroyed = true;
                        g._components.ForEach(c => c._destroyed = true);
                    }
                    gameObject.transform.Siblings.Remove(gameObject.transform);
                }
                else if (obj is Component component)
                {
                    component._destroyed = true;
                    component.gameObject._components.Remove(component);
                }
                else
                {
                    obj._destroyed = true;
                }
            }
            _coroutines.RemoveAll(c => c.Owner._destroyed);
        }

        #endregion

        #region Loop

        // Runs one frame.
        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            StartPending();
            _fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (_fixedTime >= Time.fixedDeltaTime)
            {
                _fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                // Time.timeAsDouble keeps the frame's time during these calls, whereas Unity
                // returns Time.fixedTime inside FixedUpdate.
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    Call(behaviour, "FixedUpdate");
                }
                foreach (Rigidbody2D body in SceneComponents().OfType<Rigidbody2D>().ToList())
                {
                    body.Step(Time.fixedDeltaTime);
                }
            }
            Time.deltaTime = frameDelta;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Call(behaviour, "Update");
            }
            RunCoroutines();
            DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
            DestroyQueued();
        }

        // Runs the frames of the given game time.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // A tap on the screen: Input.GetMouseButtonDown(0) is true for the next frame.
        public static void Tap() => Input.Tap();

        private static List<MonoBehaviour> Behaviours()
        {
            return SceneComponents().OfType<MonoBehaviour>().Where(b => b.enabled && b._started).ToList();
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour behaviour in SceneComponents().OfType<MonoBehaviour>().Where(b => b._awoken && !b._started && b.enabled).ToList())
            {
                behaviour._started = true;
                Call(behaviour, "Start");
            }
        }

        // Calls a method of a script by name, as Unity calls its messages; exceptions are logged.
        internal static bool Call(MonoBehaviour behaviour, string methodName, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!_methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                _methods[(type, methodName)] = method;
            }
            if (method == null || behaviour._destroyed)
            {
                return false;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            if (Advance(coroutine))
            {
                _coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match) => _coroutines.RemoveAll(match);

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in _coroutines.ToList())
            {
                if (!_coroutines.Contains(coroutine) || coroutine.ResumeFrame > Time.frameCount || coroutine.ResumeTime > Time.timeAsDouble || coroutine.ResumeUnscaledTime > Time.unscaledTimeAsDouble)
                {
                    continue;
                }
                if (coroutine.Owner._destroyed || !coroutine.Owner.gameObject.activeInHierarchy || !Advance(coroutine))
                {
                    _coroutines.Remove(coroutine);
                }
            }
        }

        // Runs a coroutine to its next yield; false when it has ended (or thrown, which is logged).
        private static bool Advance(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.Routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            object current = coroutine.Routine.Current;
            // Any other yielded value, such as a Coroutine, WaitForFixedUpdate or
            // WaitForEndOfFrame, only waits one frame, whereas Unity waits for the nested
            // coroutine to end or for that point of the loop.
            coroutine.ResumeFrame = Time.frameCount + 1;
            coroutine.ResumeTime = current is WaitForSeconds wait ? Time.timeAsDouble + wait._seconds : 0;
            coroutine.ResumeUnscaledTime = current is WaitForSecondsRealtime realtime ? Time.unscaledTimeAsDouble + realtime._seconds : 0;
            return true;
        }

        #endregion
    }
}
