// Stand-in for the Unity engine: Object - a destroyed object compares equal to null; Instantiate clones a
// hierarchy and points references into it at the clones; Destroy takes an object out with its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public string name
        {
            get { return NameHolder().objectName; }
            set { NameHolder().objectName = value; }
        }

        /// <summary>A component shares its game object's name.</summary>
        internal virtual Object NameHolder()
        {
            return this;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original);
        }

        /// <summary>
        /// Destruction takes effect at once, and OnDestroy is sent during the call, whereas Unity
        /// defers the destruction until after the current frame's update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                c.go.components.Remove(c);
                DestroyComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                EngineLoop.Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    EngineLoop.Send(b, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.go);
            }
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
            EngineLoop.objects.Remove(go);
        }

        private static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                // A shallow member-wise copy, so reference-type fields stay shared with the
                // original, whereas Unity builds the copy from the object's serialized data.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (Object clone in map.Values)
            {
                if (clone is Component c && !(c is Transform))
                {
                    for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            f.SetValue(c, Remap(f.GetValue(c), map));
                        }
                    }
                }
            }
            Transform rt = root.transform, st = source.transform;
            if (st.parentTransform != null)
            {
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
                rt.localScale = st.lossyScale;
            }
            EngineLoop.AwakeTree(root);
            return (T)map[original];
        }

        /// <summary>
        /// Copies the objects and components. Like Unity, a component is constructed anew (so fields
        /// that Unity does not serialize keep their initial values) and takes the serialized ones:
        /// public or [SerializeField], not readonly or [NonSerialized]; engine components copy all.
        /// </summary>
        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, isStatic = source.isStatic };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))))
                        {
                            f.SetValue(copy, f.GetValue(c));
                        }
                    }
                }
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabled = b.enabled;
                }
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.go, map);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>References into the cloned hierarchy (also inside arrays and lists) lead to the clones.</summary>
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            Type type = value?.GetType();
            if (value is Array array && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
