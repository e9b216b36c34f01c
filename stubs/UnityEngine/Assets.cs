// Stands in for the Unity engine: Resources (files under the client's Resources folder) and the asset types.
// Art and prefabs that have no file load as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path (no extension) under the Resources folder: GALNETIX_RESOURCES if set, else the
    /// AppContext setting "Galnetix.Resources", else a "Resources" folder beside the app, else the first
    /// "002_Galnetix/Resources" found going up from the app's folder. TextAsset comes from .json, .txt, .bytes, .xml,
    /// .csv files (missing: null). Paths match whatever their case, as in the engine. A GameObject, component, Sprite,
    /// Texture or other asset with no file is a blank placeholder, the same object each time it is loaded; one loaded by
    /// component type carries that component, and a prefab whose prefab file names a script as its "m_Script", else one
    /// named after a script (the client names a presenter's prefab after its type), carries that script. A script on a
    /// placeholder has its serialized references filled as a prefab would hold them: each GameObject or component field
    /// by a blank child named after the field, each array or list empty, each string empty, each of the engine's
    /// serializable classes (RectOffset) a new one, each of the client's ([Serializable]) a new one filled the same way;
    /// a script's prefab file (see <c>LayoutOf</c>) says where its prefab
    /// holds otherwise.
    /// </summary>
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string s_Root;

        public static string RootFolder
        {
            get => s_Root ?? (s_Root = FindRoot());
            set => s_Root = value;
        }

        static string FindRoot()
        {
            string dir = Environment.GetEnvironmentVariable("GALNETIX_RESOURCES");
            if (string.IsNullOrEmpty(dir)) dir = AppContext.GetData("Galnetix.Resources") as string;
            if (!string.IsNullOrEmpty(dir)) return Path.GetFullPath(dir);
            string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (Directory.Exists(beside)) return beside;
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "002_Galnetix", "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
            return beside;
        }

        static string FindFile(string path, Type type)
        {
            string[] parts = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string dir = RootFolder;
            foreach (string part in parts.Take(parts.Length - 1))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            string name = parts[parts.Length - 1];
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta")).ToArray();
            if (type == typeof(TextAsset)) return files.FirstOrDefault(f => TextExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
            return files.FirstOrDefault();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string file = FindFile(path, type);
            string name = Path.GetFileName(path);

            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null && TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant())))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(Object) && file == null && ScriptNamed(name) == null) return null;

            string key = path + "|" + (typeof(Component).IsAssignableFrom(type) || type == typeof(Object) || type == typeof(GameObject) ? "GameObject" : type.FullName);
            s_Cache.TryGetValue(key, out Object cached);
            if (!Object.IsAlive(cached)) cached = s_Cache[key] = Placeholder(name, type, file);
            if (cached is GameObject go && typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type) ?? (type.IsAbstract ? null : Furnish(go.AddComponent(type), 0));
            return type.IsInstanceOfType(cached) ? cached : null;
        }

        static Object Placeholder(string name, Type type, string file = null)
        {
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true);
                Transform.ReplaceWithRect(go);
                Type script = PrefabScript(file) ?? ScriptNamed(name);
                if (script != null) Furnish(go.AddComponent(script), 0);
                return go;
            }
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(32, 32) { name = name }, new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f), 100f).Named(name);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type).Named(name);
            if (type.IsAbstract) return type.IsAssignableFrom(typeof(Texture2D)) ? new Texture2D(32, 32) { name = name } : null;
            return ((Object)Activator.CreateInstance(type, true)).Named(name);
        }

        static readonly Dictionary<string, Type> s_Scripts = new Dictionary<string, Type>();

        /// <summary>The script (or engine component) that a prefab file names as its "m_Script" (a prefab not named after its script), or null.</summary>
        static Type PrefabScript(string file)
        {
            if (file == null || !file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase)) return null;
            using (var json = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file)))
                return json.RootElement.TryGetProperty("m_Script", out var script) ? ComponentNamed(script.GetString()) : null;
        }

        /// <summary>The script (a MonoBehaviour of the loaded assemblies) of that name, or null.</summary>
        internal static Type ScriptNamed(string name)
        {
            lock (s_Scripts)
            {
                if (s_Scripts.TryGetValue(name, out Type found)) return found;
                found = AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Object).Assembly && !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .FirstOrDefault(t => t.Name == name && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(MonoBehaviour).IsAssignableFrom(t));
                s_Scripts[name] = found;
                return found;
            }
        }

        /// <summary>
        /// Fills the script's serialized references that are unset, as a prefab or scene would hold them: a GameObject or
        /// component field by a blank child named after the field (the child of that name, if a path made it already; its
        /// own script fields filled in turn, four levels deep), an array or list by an empty one, a string by "", a
        /// serializable class by a new one (the engine never leaves one null). The other
        /// scripts on its object are filled too; the engine's own components are left as they are.
        /// </summary>
        internal static Component Furnish(Component script, int depth)
        {
            if (script == null) return null;
            // The other scripts and components that its prefab holds on the same object ("m_Components" of its prefab file).
            if (LayoutOf(script.GetType()) is Dictionary<string, string[]> layout && layout.TryGetValue("m_Components", out string[] others) && others != null)
                foreach (Type other in others.Select(ComponentNamed))
                    if (other != null && script.gameObject.GetComponent(other) == null) script.gameObject.AddComponent(other);
            // The scripts that came with it (RequireComponent) are held by the same object, and filled the same way.
            foreach (Component held in script.gameObject.GetComponents(typeof(MonoBehaviour)))
                if (held.GetType().Assembly != typeof(Object).Assembly) FillFields(held, depth);
            return script;
        }

        static void FillFields(Component script, int depth)
        {
            Dictionary<string, string[]> layout = LayoutOf(script.GetType());
            // "./path": the components of an object below the script's object that no field names (one its code finds by name);
            // "./path.member", after them, a member of that object, of one of its components or of its transform.
            if (layout != null)
                foreach (var entry in layout.Where(e => e.Key.StartsWith("./") && e.Value != null).OrderBy(e => e.Key.IndexOf('.', 2) >= 0))
                {
                    int dot = entry.Key.IndexOf('.', 2);
                    var held = (GameObject)At(script.transform, entry.Key.Substring(2, (dot < 0 ? entry.Key.Length : dot) - 2), typeof(GameObject), depth);
                    if (dot >= 0)
                    {
                        string member = entry.Key.Substring(dot + 1);
                        object owner = new object[] { held }.Concat(held.GetComponents(typeof(Component))).FirstOrDefault(o => o.GetType().GetProperty(member) != null);
                        var property = owner?.GetType().GetProperty(member);
                        property?.SetValue(owner, Value(script.transform, property.PropertyType, entry.Value, depth));
                        continue;
                    }
                    foreach (Type type in entry.Value.Select(ComponentNamed).Where(t => t != null && held.GetComponent(t) == null))
                        if (type.Assembly == typeof(Object).Assembly) held.AddComponent(type); else Furnish(held.AddComponent(type), depth + 1);
                }
            for (Type t = script.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (layout != null && layout.TryGetValue(f.Name, out string[] names))
                    {
                        if (names != null) f.SetValue(script, Held(script.transform, f.FieldType, names, depth));
                        continue;
                    }
                    if (f.GetValue(script) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(script, string.Empty);
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(script, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(script, Activator.CreateInstance(ft));
                    else if (ft.Assembly == typeof(Object).Assembly && ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(script, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft)) f.SetValue(script, NewSerializable(ft, 0));
                    else if (depth < 4 && (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)))
                        f.SetValue(script, At(script.transform, f.Name, ft, depth));
                }
            // "field.member": a member of the script or component that a field holds (of each that an array field holds),
            // set as its own prefab holds it; "field.field.member" one of what that holds in turn.
            if (layout != null)
                foreach (var entry in layout.Where(e => e.Key.Contains('.') && !e.Key.Contains('/') && e.Value != null))
                {
                    string[] names = entry.Key.Split('.');
                    IEnumerable<object> holders = HeldEach(FieldOf(script.GetType(), names[0])?.GetValue(script));
                    foreach (string name in names.Skip(1).Take(names.Length - 2))
                        holders = holders.Where(h => h != null).SelectMany(h => HeldEach(FieldOf(h.GetType(), name)?.GetValue(h))).ToList();
                foreach (object held in holders)
                {
                    if (held == null) continue;
                    string last = names[names.Length - 1];
                    if (EventOf(held, last) != null) continue; // a call that the prefab wires: below, once the components are there
                    var member = FieldOf(held.GetType(), last);
                    if (last == "m_Components" && (held as GameObject ?? (held as Component)?.gameObject) is GameObject holder)
                    {
                        foreach (Type other in entry.Value.Select(ComponentNamed))
                            if (other != null && holder.GetComponent(other) == null) Furnish(holder.AddComponent(other), depth + 1);
                    }
                    else if (member != null) member.SetValue(held, Value(script.transform, member.FieldType, entry.Value, depth));
                    else
                    {
                        // A property of what it holds, or of a component's or object's transform ("list.sizeDelta", "collider.localPosition").
                        object owner = held.GetType().GetProperty(last) != null ? held : held is Component component ? component.transform : held is GameObject go ? go.transform : held;
                        if (owner.GetType().GetProperty(last) is System.Reflection.PropertyInfo property)
                            property.SetValue(owner, Value(script.transform, property.PropertyType, entry.Value, depth));
                        else if (held is Animator animator) animator.SetBoolClipEnd(last, entry.Value[0]);
                    }
                }
                }
            // "field/path": the components that the object at the path below what the field holds (below each, for an
            // array) carries, as its prefab holds them.
            if (layout != null)
                foreach (var entry in layout.Where(e => e.Key.Contains('/') && !e.Key.StartsWith("./") && e.Value != null))
                {
                    int slash = entry.Key.IndexOf('/');
                    foreach (object held in HeldEach(FieldOf(script.GetType(), entry.Key.Substring(0, slash))?.GetValue(script)))
                    {
                        Transform below = held is GameObject go ? go.transform : (held as Component)?.transform;
                        if (below == null) continue;
                        foreach (Type component in entry.Value.Select(ComponentNamed).Where(type => type != null))
                            At(below, entry.Key.Substring(slash + 1), component, depth);
                    }
                }
            // "field.onClick": ["Method", argument]: the call that the prefab wires from the event that what the field holds
            // raises (of a component of the object it holds: a button's) to the script's method, with the argument if any.
            if (layout != null)
                foreach (var entry in layout.Where(e => e.Key.Contains('.') && !e.Key.Contains('/') && e.Value != null && e.Value.Length > 0))
                {
                    int dot = entry.Key.LastIndexOf('.');
                    string last = entry.Key.Substring(dot + 1);
                    foreach (object held in HeldEach(FieldOf(script.GetType(), entry.Key.Substring(0, dot))?.GetValue(script)))
                    {
                        if (held == null) continue;
                        if (EventOf(held, last) is Events.UnityEventBase wired) wired.AddPersistentCall(script, entry.Value[0], entry.Value.Length > 1 ? entry.Value[1] : null);
                        // "piece.fade": ["OnFinishAnimation"]: the event that ends the clip of a state of the animator on the object held.
                        else if (held is GameObject go && go.GetComponent<Animator>() is Animator animator && typeof(GameObject).GetProperty(last) == null && typeof(RectTransform).GetProperty(last) == null)
                            animator.SetBoolClipEnd(last, entry.Value[0]);
                    }
                }
        }

        /// <summary>The event of that name (a button's "onClick") of what a field holds, or of a component of the object it holds, or null.</summary>
        static Events.UnityEventBase EventOf(object held, string name)
        {
            foreach (object owner in held is GameObject go ? go.GetComponents(typeof(Component)) : new[] { held })
                if (owner?.GetType().GetProperty(name)?.GetValue(owner) is Events.UnityEventBase found) return found;
            return null;
        }

        /// <summary>A class of the client's that the engine serializes ([Serializable], not an engine object).</summary>
        static bool IsSerializableClass(Type type) => type.IsClass && type.IsSerializable && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type)
            && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly
            && (type.Namespace == null || !type.Namespace.StartsWith("System")) && type.GetConstructor(Type.EmptyTypes) != null;

        /// <summary>
        /// A serializable class as the engine deserializes it, never null: a new one, its unset strings "", arrays and
        /// lists empty, and the serializable classes that it holds made the same way (a few levels deep).
        /// </summary>
        static object NewSerializable(Type type, int level)
        {
            object made = Activator.CreateInstance(type);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetValue(made) != null || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(made, string.Empty);
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(made, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(made, Activator.CreateInstance(ft));
                    else if (level < 4 && IsSerializableClass(ft)) f.SetValue(made, NewSerializable(ft, level + 1));
                }
            return made;
        }

        /// <summary>A member's value by the prefab file's names: a flag, number, text or enum value, a vector, else what Held gives.</summary>
        static object Value(Transform parent, Type type, string[] names, int depth)
        {
            if (type.IsEnum) return Enum.Parse(type, names[0]);
            if (type.IsPrimitive || type == typeof(string)) return Convert.ChangeType(names[0], type, System.Globalization.CultureInfo.InvariantCulture);
            return IsVector(type) ? Vector(type, names) : Held(parent, type, names, depth);
        }

        static bool IsVector(Type type) => type == typeof(Vector2) || type == typeof(Vector3);

        static object Vector(Type type, string[] numbers)
        {
            float[] v = numbers.Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
        }

        /// <summary>A component of the engine or a script of the loaded assemblies, by its name, or null.</summary>
        internal static Type ComponentNamed(string name) =>
            typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) ?? ScriptNamed(name);

        /// <summary>The entries of an array that a field holds, else what it holds.</summary>
        static IEnumerable<object> HeldEach(object held) => held is Array all ? all.Cast<object>() : new[] { held };

        static System.Reflection.FieldInfo FieldOf(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static readonly Dictionary<Type, Dictionary<string, string[]>> s_Layouts = new Dictionary<Type, Dictionary<string, string[]>>();

        /// <summary>
        /// The prefab file of a script, or null: "&lt;script name&gt;.prefab" in the Resources folder, a JSON object
        /// whose members name the fields that the script's prefab holds otherwise than a placeholder does. A list of
        /// names gives an array or list field one entry a name (a blank child of that name, or a blank asset such as a
        /// Sprite); one name gives a field the object at that path below the script's object ("a/b": b under a, "."
        /// the script's object), made blank where missing; "field.member" sets a member (field or property) of the script
        /// or component that the field holds (of each, for an array) the same way, its paths also from the script's object
        /// ("field.field.member": of what that holds in turn), or a vector of what it holds ("point.localPosition": [x, y,
        /// z]; of a component's or object's transform when it has no such property: "list.sizeDelta": [w, h]), or a
        /// flag, number, text or enum value of it ("mark.m_ActiveSelf": [false], an object that the prefab holds inactive;
        /// "collider.tag": "Block"; "list.m_ScrollDirection": ["Horizontal"]), or, for an animator, the event that ends the
        /// clip of the state a bool parameter drives ("animator.show": ["EndAni"]), or, for an event that what the field holds
        /// raises (a button's, or that of a button on the object it holds), the call that the prefab wires from it to the
        /// script's method, with its argument if it has one ("skip.onClick": ["OnTouch", "0"]), or, for an object that carries an
        /// animator, the event that ends the clip of a state played on it ("piece.fade": ["OnFinishAnimation"]); "field/path" lists the components (of
        /// the engine, or scripts) that the object at that path below what the field holds (below each, for an array)
        /// carries, made blank where missing; null leaves the field unassigned.
        /// "./path" lists the components of an object at that path that no field names, one that the script's code finds
        /// by name ("./Title": ["TextMeshProUGUI"]), and "./path.member" sets a member of that object, of one of its components
        /// or of its transform ("./Collider.tag": "Monster"). "m_Components" lists the other scripts and components (the engine's:
        /// "Text", "Image", ...) that the prefab holds on the script's object ("field.m_Components": on the object that a
        /// field holds, a prefab such as a list's entry).
        /// </summary>
        static Dictionary<string, string[]> LayoutOf(Type script)
        {
            lock (s_Layouts)
            {
                if (s_Layouts.TryGetValue(script, out var found)) return found;
                string file = Directory.Exists(RootFolder) ? Directory.GetFiles(RootFolder, "*.prefab")
                    .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), script.Name, StringComparison.OrdinalIgnoreCase)) : null;
                return s_Layouts[script] = file != null ? ReadLayout(file) : null;
            }
        }

        /// <summary>A layout file's members in their order: each a list of names (one name, a list of one; null, null).</summary>
        static Dictionary<string, string[]> ReadLayout(string file)
        {
            var found = new Dictionary<string, string[]>();
            using (var json = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file)))
                foreach (var member in json.RootElement.EnumerateObject())
                    found[member.Name] = member.Value.ValueKind == System.Text.Json.JsonValueKind.Null ? null
                        : member.Value.ValueKind == System.Text.Json.JsonValueKind.String ? new[] { member.Value.GetString() }
                        : member.Value.EnumerateArray().Select(e => e.ValueKind == System.Text.Json.JsonValueKind.String ? e.GetString() : e.GetRawText()).ToArray();
            return found;
        }

        /// <summary>The scene file "&lt;scene&gt;.scene" in the Resources folder (see SceneManager), or null.</summary>
        internal static Dictionary<string, string[]> SceneLayoutOf(string scene)
        {
            string file = Path.Combine(RootFolder, scene + ".scene");
            return File.Exists(file) ? ReadLayout(file) : null;
        }

        /// <summary>What a field of the type holds by the prefab file's names: entries of an array or list, else the one object.</summary>
        static object Held(Transform parent, Type type, string[] names, int depth)
        {
            bool many = type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
            Type element = !many ? type : type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var entries = Array.CreateInstance(element, names.Length);
            for (int i = 0; i < names.Length; i++)
                entries.SetValue(element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element) ? At(parent, names[i], element, depth)
                    : IsVector(element) ? Vector(element, names[i].Trim('[', ']').Split(','))
                    : element.IsEnum || element.IsPrimitive || element == typeof(string) ? Value(parent, element, new[] { names[i] }, depth) : Load(names[i], element), i);
            if (!many) return names.Length > 0 ? entries.GetValue(0) : null;
            return type.IsArray ? entries : Activator.CreateInstance(type, entries);
        }

        /// <summary>The object at the path below the parent, as the type asks for it; what is missing on the way is made blank.</summary>
        static Object At(Transform parent, string path, Type type, int depth)
        {
            string[] parts = path.Split('/').Where(part => part != ".").ToArray();
            for (int i = 0; i < parts.Length; i++)
            {
                Transform next = parent.m_Children.FirstOrDefault(c => c.name == parts[i]);
                if (next == null)
                {
                    if (i == parts.Length - 1) return BlankChild(parent, parts[i], type, depth);
                    next = ((GameObject)BlankChild(parent, parts[i], typeof(GameObject), depth)).transform;
                }
                parent = next;
            }
            if (type == typeof(GameObject)) return parent.gameObject;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return type.IsInstanceOfType(parent) ? parent : Transform.ReplaceWithRect(parent.gameObject);
            // A script on the same object belongs to the same level of the prefab.
            return parent.gameObject.GetComponent(type) ?? Furnish(parent.gameObject.AddComponent(type), parts.Length == 0 ? depth : depth + 1);
        }

        static Object BlankChild(Transform parent, string name, Type type, int depth)
        {
            var child = new GameObject(name, true);
            if (parent is RectTransform) Transform.ReplaceWithRect(child);
            child.transform.m_Parent = parent;
            parent.m_Children.Add(child.transform);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return type.IsInstanceOfType(child.transform) ? child.transform : Transform.ReplaceWithRect(child);
            return Furnish(child.AddComponent(type), depth + 1);
        }

        static T Named<T>(this T o, string name) where T : Object
        {
            o.name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        /// <summary>The assets of the type in the folder (and below it), or the one asset at the path.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(RootFolder, path ?? "");
            if (!Directory.Exists(full))
            {
                Object one = FindFile(path, typeof(Object)) != null ? Load(path, systemTypeInstance) : null;
                return one == null ? new Object[0] : new[] { one };
            }
            return Directory.GetFiles(full, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .Select(f => Path.GetRelativePath(RootFolder, f).Replace('\\', '/'))
                .Select(f => f.Substring(0, f.Length - Path.GetExtension(f).Length)).Distinct()
                .Select(p => Load(p, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            Load(path, type);
            request.Complete();
            return request;
        }

        public static T GetBuiltinResource<T>(string path) where T : Object => (T)GetBuiltinResource(typeof(T), path);
        public static Object GetBuiltinResource(Type type, string path) => Placeholder(Path.GetFileNameWithoutExtension(path), type);

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        /// <summary>Objects of the type in the loaded scenes, inactive ones too, and the loaded assets.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            var gos = SceneManagement.SceneManager.AllGameObjects().Concat(s_Cache.Values.OfType<GameObject>().Where(Object.IsAlive));
            foreach (GameObject go in gos)
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.GetComponents(type));
            }
            found.AddRange(s_Cache.Values.Where(o => Object.IsAlive(o) && !(o is GameObject) && type.IsInstanceOfType(o)));
            return found.Distinct().ToArray();
        }
    }

    public class ResourceRequest : AsyncOperation { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes => (byte[])m_Bytes.Clone();
        /// <summary>The file as UTF-8 text (a byte order mark is dropped).</summary>
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public enum FilterMode { Point = 0, Bilinear = 1 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    /// <summary>A texture holds its size and settings; nothing is drawn.</summary>
    public class Texture : Object
    {
        internal int m_Width = 32;
        internal int m_Height = 32;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>Holds its size; nothing reads pixels back, so the pixels set are not kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
        }
        internal Texture2D() : this(32, 32) { }

        public void SetPixels32(Color32[] colors) { }
        public void Apply() { }
        public bool Resize(int width, int height)
        {
            m_Width = width; m_Height = height;
            return true;
        }
        /// <summary>Takes the size from a PNG header; the picture stays blank.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit = 100f;

        public Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = Vector2.Scale(pivot, rect.size), m_PixelsPerUnit = pixelsPerUnit };

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size / 2f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }

    public sealed class Shader : Object
    {
        internal Shader() { }
        /// <summary>A shader by name; there is no renderer, so every name is found.</summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Holds the shader, colour, texture and named properties set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            foreach (var kv in source.m_Properties) m_Properties[kv.Key] = kv.Value;
            name = source.name;
        }
        internal Material() { }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        T Get<T>(string name, T fallback) => m_Properties.TryGetValue(name, out object v) && v is T t ? t : fallback;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetColor(string name, Color value) => m_Properties[name] = value;
        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (var kv in mat.m_Properties) m_Properties[kv.Key] = kv.Value;
        }
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTexture(string name, Texture value) => m_Properties[name] = value;
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioClip : Object
    {
    }
}
