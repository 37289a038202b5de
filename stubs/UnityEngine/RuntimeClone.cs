// Stand-in for the Unity engine: Object.Instantiate, which copies an object or a whole hierarchy
// with its components and points references inside the copy at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("Instantiate of a null or destroyed object");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            SceneData scene = parent != null ? parent.m_gameObject.m_scene
                : Engine.s_assetMode > 0 ? null : (Engine.s_building ?? Engine.s_activeScene);
            var pairs = new List<KeyValuePair<object, object>>();
            var root = CloneShape(srcGo, scene, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            root.name = srcGo.name + "(Clone)";

            var t = root.transform;
            var src = srcGo.transform;
            if (parent != null) Engine.SetParentRaw(t, parent);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent == null ? src.m_parent != null : worldSpace) { t.position = src.position; t.rotation = src.rotation; }
            Engine.Refresh(root);
            return (Object)map[original];
        }

        // Makes the objects and components of the copy (fresh instances), hierarchy linked.
        static GameObject CloneShape(GameObject src, SceneData scene, Dictionary<object, object> map, List<KeyValuePair<object, object>> pairs)
        {
            var go = new GameObject(true);
            go.m_scene = scene;
            Engine.RegisterClone(go);
            map[src] = go;
            pairs.Add(new KeyValuePair<object, object>(src, go));
            foreach (var c in src.m_components)
            {
                if (c.m_destroyed) continue;
                var cc = (Component)New(c.GetType());
                go.AttachComponent(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<object, object>(c, cc));
            }
            foreach (var child in src.transform.m_children)
            {
                if (child.m_destroyed) continue;
                var cg = CloneShape(child.m_gameObject, scene, map, pairs);
                cg.transform.m_parent = go.transform;
                go.transform.m_children.Add(cg.transform);
            }
            return go;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (s_fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) list.Add(f);
            s_fields[type] = list;
            return list;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), map);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static bool IsSystemType(Type t) { return t.Assembly == typeof(object).Assembly || t.Namespace != null && t.Namespace.StartsWith("System"); }

        // Copies one field value: Objects are remapped into the copy; arrays, lists and plain
        // classes ([Serializable] or not, so that nothing is shared) are copied deeply; delegates and
        // other System containers (Dictionary...) keep the fresh instance's value, as the engine does.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (t.IsValueType)
            {
                // A System value type such as DateTime keeps its value in the copy here, while
                // Unity, which does not serialize DateTime, leaves such a field as the fresh
                // instance sets it.
                if (t.Namespace == "UnityEngine" || IsSystemType(t)) return v;
                foreach (var f in Fields(t)) { var fv = CopyValue(f.GetValue(v), map); if (fv != Skip) f.SetValue(v, fv); }
                return v;
            }
            // A plain object, list or array reached through two fields stays one shared object in
            // the copy, since the map hands back the first copy made, unlike Unity, whose
            // serializer copies plain classes and arrays by value, so each field would get its own
            // copy.
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Delegate) return Skip;
            var arr = v as Array;
            if (arr != null)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) { var e = CopyValue(arr.GetValue(i), map); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) { var ce = CopyValue(e, map); nl.Add(ce == Skip ? null : ce); }
                return nl;
            }
            if (IsSystemType(t)) return Skip;
            var n = New(t);
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }
}
