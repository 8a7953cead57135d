// Stand-in for the Unity engine: Instantiate. Clones a whole object tree with its components
// and serialized field values, and points references inside the tree at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject sourceRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            Engine.Defer(() =>
            {
                clone = Engine.BuildAsset(() => CloneTree(sourceRoot, map));
                clone.isAsset = false;
                foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
                clone.name = sourceRoot.name + "(Clone)";
                Transform t = clone.transform;
                SceneData scene = parent != null ? null : Engine.ActiveSceneOrDefault();
                if (parent != null)
                {
                    t.AttachTo(parent);
                }
                else
                {
                    scene.roots.Add(clone);
                    clone.sceneData = scene;
                }
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation ?? Quaternion.identity;
                }
                else if (parent != null && worldPositionStays)
                {
                    t.position = sourceRoot.transform.position;
                    t.rotation = sourceRoot.transform.rotation;
                }
                foreach (var pair in map)
                {
                    if (pair.Value is Component c) Engine.ComponentAdded(c);
                }
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            if (!source.activeSelf) go.SetActive(false);
            if (source.transform is RectTransform) go.AddComponent<RectTransform>();
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.childList)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.AttachTo(go.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The game's own scripts keep only serialized fields (public or
        /// [SerializeField]); the stand-ins keep all their state.</summary>
        static FieldInfo[] ClonedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(Behaviour) && f.Name != "enabledSelf" || f.Name == "attachedObject" || f.Name == "parentTransform" || f.Name == "childList") continue;
                    if (StandIn(t) || IsSerialized(f)) list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static readonly string[] standInNamespaces = { "UnityEngine", "TMPro", "DG.Tweening", "FMOD", "FMODUnity", "Cinemachine", "Spine", "InControl", "I2.Loc", "NodeEditorFramework" };

        internal static bool StandIn(Type t)
        {
            string ns = t.Namespace ?? "";
            if (ns == "NodeEditorFramework.Standard") return false;
            foreach (string s in standInNamespaces) if (ns == s || ns.StartsWith(s + ".")) return true;
            return t.Assembly != typeof(Object).Assembly || t.Name.StartsWith("tk2d") || t.Name.StartsWith("_2dxFX");
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in ClonedFields(source.GetType()))
            {
                bool standIn = StandIn(f.DeclaringType);
                f.SetValue(target, CopyValue(f.GetValue(source), map, standIn));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, bool shallowOk)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type t = value.GetType();
            // Delegates are copied by reference for every listed field, including a game script's
            // public delegate field. Unity does not serialize that field, so after its Instantiate
            // the clone keeps the field's initial value.
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, shallowOk), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, shallowOk));
                return list;
            }
            if (t.IsValueType) return value;
            if (t.Assembly == typeof(Object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsStatic && !f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(value), map, shallowOk));
                }
                return copy;
            }
            // Any other reference value, such as a Dictionary or a class without [Serializable],
            // is shared with the source here. Unity does not serialize such fields of a script, so
            // its clone gets the field's initial value instead.
            return value;
        }
    }
}
