// Stand-in for Unity's AssetBundle: a file in the stand-in's plain JSON scene format,
// {"name": ..., "tag": ..., "components": ["TypeName", ...], "children": [...]}, read into an asset
// GameObject tree (not live: callers Instantiate it). Component types are found by name in the loaded
// assemblies.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        GameObject root;

        /// <summary>Null when the file is missing or not in the scene format.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    var root = new GameObject(Text(doc.RootElement, "name", Path.GetFileNameWithoutExtension(path))) { asset = true };
                    Fill(root, doc.RootElement);
                    return new AssetBundle { root = root, name = root.name };
                }
            }
            catch (Exception e)
            {
                Debug.LogError("AssetBundle " + path + " can't be read: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Gives only the root GameObject, while Unity's LoadAllAssets returns every asset in the
        /// bundle.
        /// </summary>
        public Object[] LoadAllAssets() => new Object[] { root };

        /// <summary>The loaded assets stay.</summary>
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;

        static string Text(JsonElement e, string key, string fallback)
            => e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : fallback;

        static void Fill(GameObject go, JsonElement e)
        {
            go.tag = Text(e, "tag", "Untagged");
            if (e.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type type = FindType(c.GetString());
                    if (type == null) Debug.LogWarning("AssetBundle: no component type " + c.GetString());
                    else if (type != typeof(Transform)) go.AddComponent(type);
                }
            if (e.TryGetProperty("material", out JsonElement m) && go.GetComponent<Renderer>() is Renderer r)
                r.sharedMaterial = new Material(Shader.Find(m.GetString()));
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray())
                {
                    var child = new GameObject(Text(c, "name", "GameObject"));
                    child.transform.SetParent(go.transform, false);
                    Fill(child, c);
                }
        }

        static Type FindType(string name)
        {
            Type[] types = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException x) { return x.Types.Where(t => t != null).ToArray(); } })
                .Where(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name)).ToArray();
            return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault();
        }
    }
}
