// Engine stand-in: a prefab is JSON {"name","active","components":{"Type":{"field":value or "child/path"}},"children":[..]}.
// A loaded prefab is an asset outside the scene; Instantiate builds its tree afresh, sets the
// fields, names the root "<name>(Clone)" and only then calls Awake on each component in tree order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    static partial class Prefab
    {
        static readonly Dictionary<GameObject, JsonElement> mLayouts = new Dictionary<GameObject, JsonElement>();
        static readonly Dictionary<string, Type> mTypes = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            var layout = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            var asset = Build(layout, null);
            mLayouts[asset] = layout;
            return asset;
        }

        internal static Object Instantiate(Object original)
        {
            var prefab = original as GameObject;
            if (prefab == null || !mLayouts.TryGetValue(prefab, out var layout))
            {
                throw new NotSupportedException("The engine stand-in instantiates prefabs only.");
            }
            // The clone is rebuilt from the JSON read at load time, so changes made to the loaded
            // asset after that are not carried over, unlike Unity, which copies the original
            // object as it is now.
            var root = Build(layout, null);
            root.name = prefab.name + "(Clone)";
            var all = new List<GameObject>();
            Flatten(root, all);
            foreach (var go in all)
            {
                go.isAsset = false;
                Engine.Objects.Add(go);
            }
            Engine.AwakeTree(root);
            return root;
        }

        static void Flatten(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children) Flatten(child.gameObject, all);
        }

        /// <summary>Builds the tree as an asset (no Awake), then sets the components' fields.</summary>
        static GameObject Build(JsonElement layout, Transform parent)
        {
            var fields = new List<(Component, JsonElement)>();
            var root = BuildNode(layout, parent, fields);
            foreach (var (component, values) in fields)
            {
                foreach (var value in values.EnumerateObject()) Set(component, value.Name, value.Value, root);
            }
            return root;
        }

        static GameObject BuildNode(JsonElement node, Transform parent, List<(Component, JsonElement)> fields)
        {
            var go = new GameObject(node.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
            go.transform.parent = parent;
            if (node.TryGetProperty("active", out var active)) go.activeField = active.GetBoolean();
            if (node.TryGetProperty("components", out var components))
            {
                foreach (var entry in components.EnumerateObject())
                {
                    var type = FindType(entry.Name) ?? throw new InvalidOperationException("Unknown component " + entry.Name);
                    fields.Add((go.GetComponent(type) ?? go.AddComponent(type), entry.Value));
                }
            }
            if (node.TryGetProperty("children", out var children))
            {
                foreach (var child in children.EnumerateArray()) BuildNode(child, go.transform, fields);
            }
            return go;
        }

        static Type FindType(string name)
        {
            if (mTypes.TryGetValue(name, out var type)) return type;
            foreach (var assembly in new[] { "Assembly-CSharp", "Plugins", "UnityEngine" })
            {
                type = type ?? Type.GetType(name + ", " + assembly) ?? Type.GetType("UnityEngine." + name + ", " + assembly);
            }
            type = type ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
            return mTypes[name] = type;
        }

        static void Set(Component component, string name, JsonElement value, GameObject root)
        {
            for (var t = component.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var field = t.GetField(name, flags);
                if (field != null) { field.SetValue(component, Convert(value, field.FieldType, root)); return; }
                var property = t.GetProperty(name, flags);
                if (property != null && property.CanWrite) { property.SetValue(component, Convert(value, property.PropertyType, root)); return; }
            }
            throw new InvalidOperationException(component.GetType().Name + " has no field " + name);
        }

        static object Convert(JsonElement value, Type type, GameObject root)
        {
            if (value.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var path = value.GetString();
                var found = path == string.Empty ? root.transform : root.transform.Find(path);
                if (found == null) throw new InvalidOperationException("No object at path " + path);
                return type == typeof(GameObject) ? found.gameObject : found.GetComponent(type);
            }
            if (type == typeof(string)) return value.GetString();
            if (type == typeof(bool)) return value.GetBoolean();
            if (type.IsEnum) return Enum.Parse(type, value.GetString());
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                var n = value.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                var v = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
                return type == typeof(Vector3) ? (object)v : new Vector2(v.x, v.y);
            }
            if (type.IsPrimitive) return System.Convert.ChangeType(value.GetDouble(), type);
            var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments().FirstOrDefault();
            if (element != null && value.ValueKind == JsonValueKind.Array)
            {
                var items = value.EnumerateArray().Select(e => Convert(e, element, root)).ToArray();
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            throw new InvalidOperationException("Can't set a " + type.Name + " from " + value);
        }
    }
}
