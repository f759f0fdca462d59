// Stand-in for UnityEngine.Resources (Unity engine is not part of this project): loads assets from files under
// StandIn.ResourcesRoot. Paths have no extension; "path.*" is looked up (folders matched ignoring case when no exact
// match). TextAsset: the file's text and bytes (null when there is no file). GameObject: a "path.prefab" file in the
// plain prefab format (see PrefabFile.cs), kept as an inactive template outside the scene; a blank placeholder object
// named after the last path segment when there is none. Mesh: the vertices of a "path.obj" file. Art, audio and
// other assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            Object cached;
            if (sCache.TryGetValue(key, out cached) && cached != null) return cached;
            Object loaded = LoadNew(path, type);
            if (loaded != null) sCache[key] = loaded;
            return loaded;
        }

        // Nothing is held beyond what the scripts reference; the request completes at once.
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }

        internal static void ClearCache() { sCache.Clear(); }

        static Object LoadNew(string path, Type type)
        {
            string name = path.Replace('\\', '/').TrimEnd('/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            List<string> files = FindFiles(path);
            string prefab = files.Find(delegate (string f) { return f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase); });
            string other = files.Find(delegate (string f) { return !f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase); });

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && (prefab != null || other == null)))
            {
                GameObject go = prefab != null ? PrefabFile.Read(prefab, name) : new GameObject(name, false);
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                Component c = go.GetComponent(type);
                return c != null ? c : (type.IsAbstract ? null : go.AddComponent(type));
            }
            if (type == typeof(TextAsset) || (type == typeof(Object) && IsText(other)))
                return other != null ? new TextAsset(other, name) : null;
            if (type == typeof(Object))
                type = IsImage(other) ? typeof(Texture2D) : IsAudio(other) ? typeof(AudioClip) : typeof(TextAsset);
            if (type == typeof(TextAsset)) return new TextAsset(other, name);
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.objName = name;
            Texture tex = blank as Texture;
            if (tex != null && other != null) tex.ReadSize(other);
            Mesh mesh = blank as Mesh;
            if (mesh != null && other != null) mesh.ReadObj(other);
            return blank;
        }

        static bool HasExt(string file, params string[] exts)
        {
            if (file == null) return false;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return Array.IndexOf(exts, ext) >= 0;
        }

        static bool IsImage(string f) { return HasExt(f, ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".exr"); }
        static bool IsAudio(string f) { return HasExt(f, ".mp3", ".ogg", ".wav", ".aif", ".aiff"); }
        static bool IsText(string f) { return f != null && !IsImage(f) && !IsAudio(f); }

        // Files "<ResourcesRoot>/<path>.*" (and "<path>" itself), .meta files left out.
        static List<string> FindFiles(string path)
        {
            List<string> found = new List<string>();
            string rel = path.Replace('\\', '/').Trim('/');
            int cut = rel.LastIndexOf('/');
            string dir = ResolveDir(StandIn.ResourcesRoot, cut < 0 ? "" : rel.Substring(0, cut));
            string baseName = rel.Substring(cut + 1);
            if (dir == null || baseName.Length == 0) return found;
            foreach (StringComparison cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    string fileName = Path.GetFileName(f);
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), baseName, cmp) || string.Equals(fileName, baseName, cmp))
                        found.Add(f);
                }
                if (found.Count > 0) break;
            }
            found.Sort(StringComparer.Ordinal);
            return found;
        }

        static string ResolveDir(string root, string relDir)
        {
            if (!Directory.Exists(root)) return null;
            string cur = root;
            foreach (string part in relDir.Split('/'))
            {
                if (part.Length == 0) continue;
                string exact = Path.Combine(cur, part);
                if (Directory.Exists(exact)) { cur = exact; continue; }
                string match = null;
                foreach (string d in Directory.GetDirectories(cur))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { match = d; break; }
                if (match == null) return null;
                cur = match;
            }
            return cur;
        }
    }
}
