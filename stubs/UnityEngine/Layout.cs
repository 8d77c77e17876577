// Stands in for Unity's scene and prefab files: builds objects from a plain text layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /*
     * Layout syntax, one line each:
     *   Name attr=value ...        an object; attributes tag=, layer= (name or number), pos=x,y[,z], rot=z or x,y,z,
     *                              scale=x,y[,z], active=false
     *   +Type field=value ...      a component of the object above it (a type name, or a full name); an object line may
     *                              also end with +Type words, components left at their defaults
     * Indenting a line deeper than an object puts it under that object; '#' starts a comment line.
     * Values: numbers, true/false, enum names, text ("quoted" when it holds spaces), x,y[,z] vectors, r,g,b[,a] colours,
     * layer names joined with '|' for a LayerMask, @A/B an object of this layout by its path (the field gets the object,
     * or its component of the field's type), $Path a prefab under Resources (or its component of the field's type).
     * All objects are built and their fields set before anything wakes.
     */
    internal static class Layout
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, Type> types;

        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject cached)) return cached;
            string file = System.IO.Path.Combine(Engine.DataFolder, "Resources", path + ".layout");
            GameObject prefab = File.Exists(file) ? Build(file).Single() : null;
            prefabs[path] = prefab;
            return prefab;
        }

        internal static List<GameObject> Build(string file)
        {
            var rootObjects = new List<GameObject>();
            var stack = new List<KeyValuePair<int, GameObject>>();
            var assignments = new List<Action>();
            int lineNumber = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                lineNumber++;
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int indent = line.Length - line.TrimStart().Length;
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent) stack.RemoveAt(stack.Count - 1);
                GameObject owner = stack.Count > 0 ? stack[stack.Count - 1].Value : null;
                List<string> tokens = Tokens(line.Trim());
                string where = System.IO.Path.GetFileName(file) + ":" + lineNumber;
                if (tokens[0].StartsWith("+"))
                {
                    if (owner == null) throw new FormatException(where + ": a component needs an object above it");
                    Type type = FindType(tokens[0].Substring(1), where);
                    Component c = type == typeof(Transform) ? owner.transform : (Component)Activator.CreateInstance(type, true);
                    if (!(c is Transform)) owner.Attach(c);
                    foreach (string token in tokens.Skip(1))
                    {
                        string[] pair = token.Split(new[] { '=' }, 2);
                        assignments.Add(() => Assign(c, pair[0], Unquote(pair[1]), rootObjects, where));
                    }
                    continue;
                }
                var go = new GameObject(Unquote(tokens[0]), false);
                foreach (string token in tokens.Skip(1)) SetAttribute(go, token, where);
                if (owner != null)
                {
                    go.transform.parentTransform = owner.transform;
                    owner.transform.children.Add(go.transform);
                }
                else rootObjects.Add(go);
                stack.Add(new KeyValuePair<int, GameObject>(indent, go));
            }
            foreach (Action assign in assignments) assign();
            return rootObjects;
        }

        static List<string> Tokens(string line)
        {
            return Regex.Matches(line, "(?:[^\\s\"]+|\"[^\"]*\")+").Cast<Match>().Select(m => m.Value).ToList();
        }

        static string Unquote(string s) { return s.Replace("\"", ""); }

        static void SetAttribute(GameObject go, string token, string where)
        {
            if (token.StartsWith("+"))
            {
                go.Attach((Component)Activator.CreateInstance(FindType(token.Substring(1), where), true));
                return;
            }
            string[] pair = token.Split(new[] { '=' }, 2);
            string value = Unquote(pair.Length > 1 ? pair[1] : "");
            switch (pair[0])
            {
                case "tag": go.tag = value; break;
                case "layer": go.layer = int.TryParse(value, out int n) ? n : LayerMask.NameToLayer(value); break;
                case "pos": go.transform.localPosition = (Vector3)Parse(typeof(Vector3), value); break;
                case "scale": go.transform.localScale = (Vector3)Parse(typeof(Vector3), value); break;
                case "rot":
                    Vector3 e = value.Contains(",") ? (Vector3)Parse(typeof(Vector3), value) : new Vector3(0, 0, float.Parse(value, CultureInfo.InvariantCulture));
                    go.transform.localRotation = Quaternion.Euler(e);
                    break;
                case "active": go.SetActive(bool.Parse(value)); break;
                default: throw new FormatException(where + ": unknown attribute " + pair[0]);
            }
        }

        /// <summary>
        /// Any public field or public settable property of the component can be set from a layout.
        /// Unity's scene loading instead writes serialized fields directly and never calls property
        /// setters.
        /// </summary>
        static void Assign(Component c, string member, string text, List<GameObject> rootObjects, string where)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            FieldInfo field = c.GetType().GetField(member, flags);
            PropertyInfo property = field == null ? c.GetType().GetProperty(member, flags) : null;
            Type type = field != null ? field.FieldType : property?.PropertyType;
            if (type == null) throw new FormatException(where + ": " + c.GetType().Name + " has no field " + member);
            object value;
            if (text.StartsWith("@")) value = Pick(FindPath(rootObjects, text.Substring(1)), type, where + " " + text);
            else if (text.StartsWith("$")) value = Pick(LoadPrefab(text.Substring(1)), type, where + " " + text);
            else value = Parse(type, text);
            if (field != null) field.SetValue(c, value);
            else property.SetValue(c, value);
        }

        static GameObject FindPath(List<GameObject> rootObjects, string path)
        {
            string[] parts = path.Split('/');
            GameObject root = rootObjects.FirstOrDefault(r => r.name == parts[0]);
            if (root == null) return null;
            if (parts.Length == 1) return root;
            Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
            return t != null ? t.gameObject : null;
        }

        static object Pick(GameObject go, Type type, string where)
        {
            if (go == null) throw new FormatException(where + ": no such object");
            if (type == typeof(GameObject)) return go;
            Component c = go.GetComponent(type);
            if (c == null) throw new FormatException(where + ": no " + type.Name + " there");
            return c;
        }

        static object Parse(Type type, string text)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            float[] f = type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)
                ? text.Split(',').Select(s => float.Parse(s, inv)).ToArray() : null;
            if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
            if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
            if (type == typeof(LayerMask))
                return (LayerMask)(int.TryParse(text, out int mask) ? mask : text.Split('|').Aggregate(0, (m, n) => m | 1 << LayerMask.NameToLayer(n)));
            return System.Convert.ChangeType(text, type, inv);
        }

        internal static Type FindType(string name, string where)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                try { Assembly.Load("Game"); } catch (IOException) { }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = a.GetTypes(); } catch (ReflectionTypeLoadException) { continue; }
                    foreach (Type t in all)
                    {
                        if (!typeof(Component).IsAssignableFrom(t)) continue;
                        types[t.FullName] = t;
                        types[t.Name] = types.ContainsKey(t.Name) && types[t.Name] != t ? null : t;
                    }
                }
            }
            if (types.TryGetValue(name, out Type found) && found != null) return found;
            throw new FormatException(where + ": unknown or ambiguous component " + name);
        }
    }
}
