// Stand-in for Unity's prefab assets (Unity engine is not part of this project): reads a prefab written in a plain text
// format, one object a line, '#' starts a comment line:
//     .: UIPanel, SomeScript            the root object's components
//     Bg: UISprite                      child "Bg" under the root
//     Btn/Login: UIButton, BoxCollider  child "Login" under child "Btn" (missing objects on the way are made)
//     Title/Label: UILabel = Some text  after "=": the first component with a writable string "text" gets it
// Component names are simple type names: UnityEngine's own first, then any loaded assembly's type of that name that
// derives from Component (global namespace before namespaced ones). The result is a template: outside the scene, never
// updated; Object.Instantiate copies it into the scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
        static bool sReferencesLoaded;

        internal static GameObject Read(string file, string rootName)
        {
            GameObject root = new GameObject(rootName, false);
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    Debug.LogWarning(file + ":" + lineNo + ": expected 'path: Component, ...'");
                    continue;
                }
                string path = line.Substring(0, colon).Trim();
                string rest = line.Substring(colon + 1);
                string text = null;
                int eq = rest.IndexOf('=');
                if (eq >= 0)
                {
                    text = rest.Substring(eq + 1).Trim();
                    rest = rest.Substring(0, eq);
                }
                GameObject go = Walk(root, path);
                foreach (string part in rest.Split(','))
                {
                    string typeName = part.Trim();
                    if (typeName.Length == 0) continue;
                    Type t = ResolveComponent(typeName);
                    if (t == null)
                    {
                        Debug.LogWarning(file + ":" + lineNo + ": unknown component '" + typeName + "'");
                        continue;
                    }
                    if (t == typeof(Transform)) continue;
                    go.AddComponent(t);
                }
                if (text != null) SetText(go, text);
            }
            return root;
        }

        static GameObject Walk(GameObject root, string path)
        {
            Transform cur = root.transform;
            if (path == "." || path.Length == 0) return root;
            foreach (string part in path.Split('/'))
            {
                string seg = part.Trim();
                if (seg.Length == 0 || seg == ".") continue;
                Transform next = cur.Find(seg);
                if (next == null)
                {
                    GameObject child = new GameObject(seg, false);
                    child.transform.SetParent(cur, false);
                    next = child.transform;
                }
                cur = next;
            }
            return cur.gameObject;
        }

        static void SetText(GameObject go, string text)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (Component c in go.components)
            {
                Type t = c.GetType();
                PropertyInfo p = t.GetProperty("text", flags);
                if (p != null && p.PropertyType == typeof(string) && p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(c, text, null);
                    return;
                }
                FieldInfo f = t.GetField("text", flags);
                if (f != null && f.FieldType == typeof(string) && !f.IsInitOnly)
                {
                    f.SetValue(c, text);
                    return;
                }
            }
        }

        internal static Type ResolveComponent(string name)
        {
            Type t;
            if (sTypes.TryGetValue(name, out t)) return t;
            t = typeof(Component).Assembly.GetType("UnityEngine." + name);
            if (t == null || !typeof(Component).IsAssignableFrom(t)) t = Search(name);
            if (t == null && !sReferencesLoaded)
            {
                sReferencesLoaded = true;
                LoadReferences();
                t = Search(name);
            }
            if (t != null) sTypes[name] = t;
            return t;
        }

        static Type Search(string name)
        {
            Type namespaced = null;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != name || t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (string.IsNullOrEmpty(t.Namespace)) return t;
                    if (namespaced == null) namespaced = t;
                }
            }
            return namespaced;
        }

        // Assemblies load lazily in .NET; bring in everything the loaded ones reference.
        static void LoadReferences()
        {
            HashSet<string> seen = new HashSet<string>();
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly asm = queue.Dequeue();
                if (!seen.Add(asm.FullName)) continue;
                foreach (AssemblyName refName in asm.GetReferencedAssemblies())
                {
                    if (seen.Contains(refName.FullName)) continue;
                    try { queue.Enqueue(Assembly.Load(refName)); }
                    catch (Exception) { seen.Add(refName.FullName); }
                }
            }
        }
    }
}
