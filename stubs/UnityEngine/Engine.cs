// Stand-in for the Unity engine: the engine's inner workings (not public API). Keeps the live scene
// registry, sends the engine messages (Awake, Start, Update), runs coroutines, clones objects for
// Instantiate and destroys them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>Set while Resources builds a template: objects made then are not live.</summary>
        internal static bool sBuildingTemplate;

        private static readonly List<GameObject> sObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly Dictionary<string, MethodInfo> sMessages = new Dictionary<string, MethodInfo>();
        private static bool sDirty;

        private const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #region Registry
        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                sBehaviours.Add(mb);
            }
        }

        internal static List<GameObject> LiveObjects()
        {
            Compact();
            return sObjects;
        }

        private static void Compact()
        {
            if (sDirty)
            {
                sDirty = false;
                sObjects.RemoveAll(o => o.mDestroyed);
                sBehaviours.RemoveAll(b => b.mDestroyed);
            }
        }
        #endregion

        #region Messages
        private static MethodInfo FindMessage(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo mi;
            if (sMessages.TryGetValue(key, out mi))
            {
                return mi;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                mi = t.GetMethod(name, kDeclared, null, Type.EmptyTypes, null);
                if (mi != null)
                {
                    break;
                }
            }
            sMessages[key] = mi;
            return mi;
        }

        /// <summary>Calls the message if the behaviour declares it; errors are logged as Unity does.</summary>
        private static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo mi = FindMessage(mb.GetType(), name);
            if (mi == null)
            {
                return;
            }
            try
            {
                mi.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Brings the behaviours of a live object (and, unless one component is named, its children) in
        /// line with its active state: Awake once when first active, coroutines stopped when inactive.
        /// </summary>
        internal static void RefreshActivation(GameObject go, Component only = null)
        {
            if (!go.mLive || go.mDestroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            Component[] comps = only != null ? new Component[] { only } : go.mComponents.ToArray();
            for (int i = 0; i < comps.Length; i++)
            {
                MonoBehaviour mb = comps[i] as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                // Awake is the only activation message this stub sends; Unity also sends OnEnable
                // when a behaviour becomes active and enabled, and OnDisable when it stops being
                // so, and neither is sent here.
                if (active && !mb.mAwoken)
                {
                    mb.mAwoken = true;
                    Send(mb, "Awake");
                }
                if (!active)
                {
                    StopCoroutines(mb);
                }
            }
            if (only == null)
            {
                Transform[] children = go.mTransform.mChildren.ToArray();
                for (int i = 0; i < children.Length; i++)
                {
                    RefreshActivation(children[i].gameObject);
                }
            }
        }
        #endregion

        #region Frame
        /// <summary>One frame: Start for new behaviours, Update, then coroutines.</summary>
        internal static void RunFrame()
        {
            // A frame here runs only Start, Update and then coroutines; Unity's frame also sends
            // FixedUpdate and LateUpdate, which this stub never calls.
            Compact();
            MonoBehaviour[] behaviours = sBehaviours.ToArray();
            for (int i = 0; i < behaviours.Length; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.mDestroyed && mb.mAwoken && !mb.mStarted && mb.isActiveAndEnabled)
                {
                    mb.mStarted = true;
                    Send(mb, "Start");
                }
            }
            for (int i = 0; i < behaviours.Length; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.mDestroyed && mb.mStarted && mb.isActiveAndEnabled)
                {
                    if (!mb.mUpdateLooked)
                    {
                        mb.mUpdateLooked = true;
                        MethodInfo mi = FindMessage(mb.GetType(), "Update");
                        if (mi != null)
                        {
                            mb.mUpdate = (Action)Delegate.CreateDelegate(typeof(Action), mb, mi);
                        }
                    }
                    if (mb.mUpdate != null)
                    {
                        try
                        {
                            mb.mUpdate();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
            Coroutine[] routines = sCoroutines.ToArray();
            for (int i = 0; i < routines.Length; i++)
            {
                Coroutine c = routines[i];
                if (c.mOwner.mDestroyed)
                {
                    c.Stop();
                }
                else if (c.Ready())
                {
                    AdvanceCoroutine(c);
                }
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }
        #endregion

        #region Coroutines
        internal static void AddCoroutine(Coroutine c)
        {
            sCoroutines.Add(c);
        }

        internal static void AdvanceCoroutine(Coroutine c)
        {
            try
            {
                c.Advance();
            }
            catch (Exception e)
            {
                c.Stop();
                Debug.LogException(e);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            for (int i = 0; i < sCoroutines.Count; i++)
            {
                Coroutine c = sCoroutines[i];
                if (ReferenceEquals(c.mOwner, owner))
                {
                    c.Stop();
                }
            }
        }
        #endregion

        #region Destroy
        internal static void Destroy(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            if (!go.mLive)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            // Unity delays destruction until after the current Update loop and sends OnDestroy,
            // but this stub unhooks the object from its parent and marks the whole tree destroyed
            // at once, with no OnDestroy.
            Transform parent = go.mTransform.mParent;
            if (parent != null)
            {
                parent.mChildren.Remove(go.mTransform);
            }
            DestroyTree(go);
            go.mTransform.mParent = null;
        }

        private static void DestroyTree(GameObject go)
        {
            for (int i = 0; i < go.mComponents.Count; i++)
            {
                Component c = go.mComponents[i];
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb);
                }
                c.mDestroyed = true;
            }
            go.mDestroyed = true;
            sDirty = true;
            List<Transform> children = go.mTransform.mChildren;
            for (int i = 0; i < children.Count; i++)
            {
                DestroyTree(children[i].gameObject);
            }
        }
        #endregion

        #region Instantiate
        /// <summary>
        /// Deep clone of a GameObject hierarchy into live objects, a root at the original's world pose. The
        /// clone's components get the serialized fields of the originals (public or [SerializeField]),
        /// with references into the cloned hierarchy pointed at the clones. Materials stay shared: each
        /// Renderer copies its own on first use of Renderer.material.
        /// </summary>
        internal static GameObject Instantiate(GameObject srcRoot)
        {
            if (srcRoot == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject dstRoot = CloneTree(srcRoot, map, sources);
            dstRoot.name = srcRoot.name + "(Clone)";
            for (int i = 0; i < sources.Count; i++)
            {
                CopyComponent(sources[i], (Component)map[sources[i]], map);
            }
            dstRoot.mTransform.position = srcRoot.mTransform.position;
            dstRoot.mTransform.rotation = srcRoot.mTransform.rotation;
            RegisterTree(dstRoot);
            RefreshActivation(dstRoot);
            return dstRoot;
        }

        private static void RegisterTree(GameObject go)
        {
            Register(go);
            for (int i = 0; i < go.mComponents.Count; i++)
            {
                RegisterComponent(go.mComponents[i]);
            }
            for (int i = 0; i < go.mTransform.mChildren.Count; i++)
            {
                RegisterTree(go.mTransform.mChildren[i].gameObject);
            }
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject dst = new GameObject();
            dst.name = src.name;
            dst.mActiveSelf = src.mActiveSelf;
            map[src] = dst;
            for (int i = 0; i < src.mComponents.Count; i++)
            {
                Component c = src.mComponents[i];
                if (c.mDestroyed)
                {
                    continue;
                }
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.mGameObject = dst;
                dst.mComponents.Add(d);
                if (d is Transform)
                {
                    dst.mTransform = (Transform)d;
                }
                map[c] = d;
                sources.Add(c);
            }
            List<Transform> children = src.mTransform.mChildren;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject child = CloneTree(children[i].gameObject, map, sources);
                child.mTransform.mParent = dst.mTransform;
                dst.mTransform.mChildren.Add(child.mTransform);
            }
            return dst;
        }

        private static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Transform st = src as Transform;
            if (st != null)
            {
                Transform dt = (Transform)dst;
                dt.mLocalPosition = st.mLocalPosition;
                dt.mLocalRotation = st.mLocalRotation;
                dt.mLocalScale = st.mLocalScale;
                if (st is RectTransform)
                {
                    ((RectTransform)dt).CopyRect((RectTransform)st);
                }
            }
            CopyFields(src, dst, src.GetType(), typeof(Component), map, 0);
        }

        private static void CopyFields(object src, object dst, Type type, Type stopAt, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                FieldInfo[] fields = t.GetFields(kDeclared);
                for (int i = 0; i < fields.Length; i++)
                {
                    FieldInfo f = fields[i];
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    object value;
                    if (CloneValue(f.GetValue(src), map, depth, out value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        /// <summary>
        /// A serialized value for the clone; false for values Unity does not serialize (the clone keeps its
        /// own).
        /// </summary>
        private static bool CloneValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            // A null field stays null in the clone here, whereas Unity's serializer gives a null
            // field of a [Serializable] class type a new instance in the copy.
            if (v == null)
            {
                return true;
            }
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type type = v.GetType();
            if (type.IsValueType || v is string)
            {
                return true;
            }
            if (v is Delegate || depth > 10)
            {
                return false;
            }
            Array array = v as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    if (CloneValue(array.GetValue(i), map, depth + 1, out item))
                    {
                        copy.SetValue(item, i);
                    }
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)v)
                {
                    object item;
                    CloneValue(element, map, depth + 1, out item);
                    list.Add(item);
                }
                result = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                // The copy takes the value's runtime type; for a plain field Unity serializes by
                // the field's declared type, so a derived instance comes back as the declared
                // class there.
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                {
                    copy = ctor.Invoke(null);
                }
                CopyFields(v, copy, type, typeof(object), map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
        #endregion
    }
}
