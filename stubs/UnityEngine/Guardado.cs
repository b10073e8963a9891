// Stand-in for the Unity engine, written from the game's calls: PlayerPrefs and JsonUtility,
// both handed to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Kept per type, as Unity does; written to the file only by Save.
        sealed class Datos
        {
            public Dictionary<string, int> enteros { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> textos { get; set; } = new Dictionary<string, string>();
        }

        static string archivo;
        static Datos datos;

        static Datos D
        {
            get { if (datos == null) Cargar(null); return datos; }
        }

        internal static void Cargar(string ruta)
        {
            // Preferences go to a JSON file under the user's home folder, not to the platform
            // store Unity uses, such as the registry on Windows.
            archivo = ruta ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".agencia", "preferencias.json");
            datos = new Datos();
            // A missing, empty or broken file counts as no preferences.
            try { if (File.Exists(archivo)) datos = JsonSerializer.Deserialize<Datos>(File.ReadAllText(archivo)) ?? datos; }
            catch (JsonException) { }
        }

        public static int GetInt(string key, int defaultValue = 0) => D.enteros.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.textos.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); D.enteros[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); D.textos[key] = value; }
        public static bool HasKey(string key) => D.enteros.ContainsKey(key) || D.textos.ContainsKey(key);
        public static void DeleteKey(string key) { D.enteros.Remove(key); D.textos.Remove(key); }

        public static void Save()
        {
            var d = D;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(archivo)));
            File.WriteAllText(archivo, JsonSerializer.Serialize(d));
        }
    }

    public static class JsonUtility
    {
        // Public fields only (and [NonSerialized] left out), as Unity's serializer does.
        static JsonSerializerOptions Opciones(bool lindo) => new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = lindo,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    ti =>
                    {
                        if (ti.Kind != JsonTypeInfoKind.Object) return;
                        // Only public fields pass this filter, so private fields marked
                        // SerializeField are dropped, while Unity's JsonUtility writes them.
                        for (int i = ti.Properties.Count - 1; i >= 0; i--)
                            if (!(ti.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute), false)) ti.Properties.RemoveAt(i);
                    }
                }
            }
        };
        static readonly JsonSerializerOptions plano = Opciones(false), lindo = Opciones(true);

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? lindo : plano);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plano);
    }
}
