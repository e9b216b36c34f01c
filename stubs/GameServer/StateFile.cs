// Stand-in for the game's server: its state kept across starts, in the JSON file that
// GALNETIX_SERVER_STATE names (default /tmp/galnetix-server-state.json), so that a player who comes
// back on a later start finds the account, as on the game's server. The users are written after
// each message handled and read at start: each public field of a user and of what it holds (its
// characters, items, mails, ...), a user that another holds by its login id; a field marked
// [JsonIgnore] (a link, a match room) lives only while the server runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace GameServer
{
    static class StateFile
    {
        static string Path
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GALNETIX_SERVER_STATE");
                return string.IsNullOrEmpty(path) ? "/tmp/galnetix-server-state.json" : path;
            }
        }

        /// <summary>Reads the users kept by an earlier start, if any, over those the server begins with.</summary>
        public static void Load()
        {
            string text = File.Exists(Path) ? File.ReadAllText(Path) : "";
            if (text.Trim().Length == 0)
                return;
            var saved = new List<User>();
            foreach (JsonNode node in JsonNode.Parse(text).AsArray())
                saved.Add((User)Read(typeof(User), node));
            foreach (User user in saved)
                State.Users[user.LoginId] = user;
            // A user held by another was read as its login id alone: the user of that id stands in its place.
            foreach (User user in saved)
                foreach (FieldInfo field in Fields(typeof(User)).Where(f => f.FieldType == typeof(List<User>)))
                {
                    var list = (List<User>)field.GetValue(user);
                    var found = list.Select(other => State.Users.TryGetValue(other.LoginId, out User real) ? real : null).Where(u => u != null).ToList();
                    list.Clear();
                    list.AddRange(found);
                }
            State.NoteUids();
            Program.Log("state of {0} users read from {1}", saved.Count, Path);
        }

        /// <summary>Writes the users as they are now.</summary>
        public static void Save()
        {
            var all = new JsonArray();
            foreach (User user in State.Users.Values)
                all.Add(Write(user, true));
            File.WriteAllText(Path, all.ToJsonString());
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsDefined(typeof(JsonIgnoreAttribute)));
        }

        /// <summary>A class of the server's own (a user, character, item, mail), whose fields are written one by one.</summary>
        static bool Own(Type type)
        {
            return type.IsClass && type.Assembly == typeof(StateFile).Assembly;
        }

        static JsonNode Write(object value, bool top = false)
        {
            if (value == null)
                return null;
            if (value is User other && !top)
                return JsonValue.Create(other.LoginId);
            Type type = value.GetType();
            if (Own(type))
            {
                var obj = new JsonObject();
                foreach (FieldInfo field in Fields(type))
                    obj[field.Name] = Write(field.GetValue(value));
                return obj;
            }
            if (value is IDictionary map)
            {
                var obj = new JsonObject();
                foreach (DictionaryEntry entry in map)
                    obj[Convert.ToString(entry.Key)] = Write(entry.Value);
                return obj;
            }
            if (value is IList list && !(value is string))
                return new JsonArray(list.Cast<object>().Select(item => Write(item)).ToArray());
            return JsonSerializer.SerializeToNode(value, type);
        }

        static object Read(Type type, JsonNode node)
        {
            if (node == null)
                return null;
            if (type == typeof(User) && node is JsonValue id)
                return new User { LoginId = (string)id };
            if (Own(type))
            {
                object value = Activator.CreateInstance(type);
                Fill(value, node.AsObject());
                return value;
            }
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), node.AsArray().Count);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Read(type.GetElementType(), node[i]), i);
                return array;
            }
            if (typeof(IDictionary).IsAssignableFrom(type) || typeof(IList).IsAssignableFrom(type))
            {
                object collection = Activator.CreateInstance(type);
                Refill(collection, node);
                return collection;
            }
            return node.Deserialize(type);
        }

        /// <summary>Sets each field saved; one that can't be set (readonly) is emptied and filled instead.</summary>
        static void Fill(object target, JsonObject saved)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                if (!saved.TryGetPropertyValue(field.Name, out JsonNode node))
                    continue;
                object current = field.GetValue(target);
                if (field.IsInitOnly && current is Array array)
                    Array.Copy((Array)Read(field.FieldType, node), array, array.Length);
                else if (field.IsInitOnly && current != null)
                    Refill(current, node);
                else
                    field.SetValue(target, Read(field.FieldType, node));
            }
        }

        static void Refill(object collection, JsonNode node)
        {
            if (collection is IDictionary map)
            {
                Type[] types = collection.GetType().GetGenericArguments();
                map.Clear();
                foreach (var entry in node.AsObject())
                    map[Key(types[0], entry.Key)] = Read(types[1], entry.Value);
            }
            else if (collection is IList list)
            {
                Type item = collection.GetType().GetGenericArguments()[0];
                list.Clear();
                foreach (JsonNode element in node.AsArray())
                    list.Add(Read(item, element));
            }
        }

        static object Key(Type type, string key)
        {
            return type.IsEnum ? Enum.Parse(type, key) : type == typeof(string) ? key : Convert.ChangeType(key, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
