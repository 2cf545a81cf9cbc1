// Stand-in for Unity's Instantiate: copies a hierarchy the way Unity's serialisation does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Stubs = typeof(Object).Assembly;
        static readonly Dictionary<Assembly, bool> s_UserAssemblies = new Dictionary<Assembly, bool>();
        static readonly Dictionary<Type, bool> s_PlainValues = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, Transform parent, bool setWorld, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source == null)
            {
                Object asset = (Object)New(original.GetType());
                map[original] = asset;
                CopyFields(original, asset, original.GetType(), map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            List<Component> pairs = new List<Component>();
            GameObject root = CopyObject(source, map, pairs);
            root.name = source.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], pairs[i].GetType(), map);
            }
            Transform t = root.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (setWorld)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent == null)
            {
                t.m_LocalPosition = source.m_Transform.position;
                t.m_LocalRotation = source.m_Transform.rotation;
                t.m_LocalScale = source.m_Transform.lossyScale;
                if (source.m_Transform.m_Parent != null) t.m_EulerHint = null;
            }
            Engine.ActivateCopy(root);
            return (Object)map[original];
        }

        static GameObject CopyObject(GameObject src, Dictionary<object, object> map, List<Component> pairs)
        {
            GameObject go = new GameObject(src.name, true);
            map[src] = go;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
                if (copy is Transform tr)
                {
                    go.m_Transform = tr;
                    Engine.Register(go);
                    continue;
                }
                pairs.Add(c);
                pairs.Add(copy);
                if (copy is Behaviour b)
                {
                    b.m_Enabled = ((Behaviour)c).m_Enabled;
                    Engine.Track(b);
                }
            }
            Transform st = src.m_Transform, t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            t.m_EulerHint = st.m_EulerHint;
            if (t is RectTransform rt) rt.m_SizeDelta = ((RectTransform)st).m_SizeDelta;
            foreach (Transform child in st.m_Children)
            {
                Transform ct = CopyObject(child.m_GameObject, map, pairs).m_Transform;
                ct.m_Parent = t;
                t.m_Children.Add(ct);
            }
            return go;
        }

        // The core's own types keep their state themselves; engine and plug-in types copy every field
        // but their [NonSerialized] runtime state, scripts only what Unity serialises.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !IsCore(t); t = t.BaseType)
            {
                bool all = t.Assembly == s_Stubs;
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (all ? !IsListener(f.FieldType) && !f.IsNotSerialized : IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        // Delegates are runtime listeners, which Unity does not copy: the copy keeps its own (initial) ones.
        static bool IsListener(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            // A list whose items are themselves lists or arrays passes this check, so the stub
            // copies it, unlike Unity, whose serialiser skips such nested collections and leaves
            // the copy with its own initial value.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || !IsUserType(t)) return false;
            return t.Assembly == s_Stubs || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract);
        }

        // Types of the stubs and of assemblies built on them (scripts); not the framework's or other libraries'.
        static bool IsUserType(Type t)
        {
            Assembly a = t.Assembly;
            if (a == s_Stubs) return true;
            if (!s_UserAssemblies.TryGetValue(a, out bool user))
            {
                user = Array.Exists(a.GetReferencedAssemblies(), n => n.Name == s_Stubs.GetName().Name);
                s_UserAssemblies[a] = user;
            }
            return user;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] script class stays null in this stub, unlike Unity,
            // whose serialiser gives the copy a new default instance of that class.
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
            if (value is Object obj) return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            if (t.IsValueType && IsPlainValue(t)) return value;
            // Shared and cyclic references to script objects stay shared in the copy here through
            // map, unlike Unity, which copies references to plain serialisable classes by value,
            // so each field gets its own instance.
            if (!t.IsValueType && map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                if (t.GetArrayRank() != 1) return array.Clone();
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[value] = list;
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                map[value] = dict;
                foreach (DictionaryEntry e in (IDictionary)value) dict[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return dict;
            }
            if (!IsUserType(t)) return value;
            object result = New(t);
            if (!t.IsValueType) map[value] = result;
            CopyFields(value, result, t, map);
            return result;
        }

        static bool IsPlainValue(Type t)
        {
            if (s_PlainValues.TryGetValue(t, out bool plain)) return plain;
            plain = true;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if (!(ft.IsPrimitive || ft.IsEnum || (ft.IsValueType && ft != t && IsPlainValue(ft)))) plain = false;
            }
            s_PlainValues[t] = plain;
            return plain;
        }

        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(AnyInstance, null, Type.EmptyTypes, null) != null) return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
