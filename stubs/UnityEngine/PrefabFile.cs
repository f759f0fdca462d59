// Stand-in for Unity's prefab assets (Unity engine is not part of this project): reads a prefab written in a plain text
// format, one object a line, '#' starts a comment line:
//     .: UIPanel, SomeScript            the root object's components
//     Bg: UISprite                      child "Bg" under the root
//     Btn/Login: UIButton, BoxCollider  child "Login" under child "Btn" (missing objects on the way are made)
//     Title/Label: UILabel = Some text  after "=": the first component with a writable string "text" gets it
//     Part: TitlePart.fLifeTime = 2.5   a component's serialized field (the component is added when missing): a value
//     Bg: Equips.items = @A/1, @A/2     (number, bool, enum name, string, or the name of a blank asset such as a clip),
//                                       "@path" the object at that path in this prefab ("@." the root) or its component
//                                       of the field's type; arrays and lists take values separated by ","
//     Off: GameObject.m_IsActive = false  the object is saved inactive
// Component names are simple type names: UnityEngine's own first, then any loaded assembly's type of that name that
// derives from Component (global namespace before namespaced ones). The result is a template: outside the scene, never
// updated; Object.Instantiate copies it into the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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
            List<Action> fieldSets = new List<Action>();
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
                string where = file + ":" + lineNo;
                if (rest.IndexOf('.') >= 0 && text != null)
                {
                    string[] member = rest.Trim().Split('.');
                    string value = text;
                    if (member[0].Trim() == "GameObject" && member[1].Trim() == "m_IsActive")
                    {
                        go.activeSelfFlag = bool.Parse(value);
                        continue;
                    }
                    fieldSets.Add(delegate { SetField(root, go, member[0].Trim(), member[1].Trim(), value, where); });
                    continue;
                }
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
            // Fields are set once the whole tree stands, so "@path" may name objects of later lines.
            foreach (Action set in fieldSets) set();
            return root;
        }

        static void SetField(GameObject root, GameObject go, string typeName, string fieldName, string value,
                             string where)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type t = ResolveComponent(typeName);
            if (t == null)
            {
                Debug.LogWarning(where + ": unknown component '" + typeName + "'");
                return;
            }
            Component c = go.GetComponent(t) ?? go.AddComponent(t);
            FieldInfo f = null;
            for (Type b = t; f == null && b != null; b = b.BaseType)
                f = b.GetField(fieldName, flags | BindingFlags.DeclaredOnly);
            if (c == null || f == null)
            {
                Debug.LogWarning(where + ": no field '" + fieldName + "' on " + typeName);
                return;
            }
            Type ft = f.FieldType;
            bool isList = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
            Type element = ft.IsArray ? ft.GetElementType() : isList ? ft.GetGenericArguments()[0] : null;
            if (element == null)
            {
                f.SetValue(c, Value(root, ft, value, where));
                return;
            }
            string[] parts = value.Split(',');
            IList list = ft.IsArray ? Array.CreateInstance(element, parts.Length) : (IList)Activator.CreateInstance(ft);
            for (int i = 0; i < parts.Length; i++)
            {
                object v = Value(root, element, parts[i].Trim(), where);
                if (ft.IsArray) list[i] = v; else list.Add(v);
            }
            f.SetValue(c, list);
        }

        static object Value(GameObject root, Type type, string text, string where)
        {
            if (text.StartsWith("@"))
            {
                GameObject target = Walk(root, text.Substring(1).Trim());
                if (type == typeof(GameObject) || type == typeof(Object)) return target;
                Component c = target.GetComponent(type);
                if (c == null) Debug.LogWarning(where + ": no " + type.Name + " at " + text);
                return c;
            }
            // A mesh is read from its file under the resources root (the path is the value).
            if (type == typeof(Mesh)) return Resources.Load<Mesh>(text);
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(GameObject)
                && !typeof(Component).IsAssignableFrom(type))
            {
                // An asset (a clip, a texture): art is not in the project, so a blank one of that name.
                Object blank = (Object)Activator.CreateInstance(type, true);
                blank.objName = text;
                return blank;
            }
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static GameObject Walk(GameObject root, string path)
        {
            Transform cur = root.transform;
            if (path == "." || path.Length == 0) return root;
            foreach (string part in path.Split('/'))
            {
                // A name keeps its own spaces (Unity allows "Bg "); only the line's ends are trimmed.
                string seg = part;
                if (seg.Trim().Length == 0 || seg == ".") continue;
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
