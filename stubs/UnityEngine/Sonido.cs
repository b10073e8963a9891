// Stand-in for the Unity engine, written from the game's calls: audio clips, audio sources and
// Resources.Load. There is no sound device: a source only keeps its playing time.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        /// <summary>
        /// Always gives true here without reading anything, while Unity's LoadAudioData reports
        /// whether the clip's audio data loaded.
        /// </summary>
        public bool LoadAudioData() => true;
    }

    public sealed class AudioSource : Behaviour
    {
        bool sonando, pausado;
        readonly List<float> sueltos = new List<float>();   // time left of each one-shot

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float volume { get; set; } = 1f;
        public bool ignoreListenerPause { get; set; }
        public float time { get; set; }
        public bool isPlaying => sonando || sueltos.Count > 0;

        public void Play() { if (clip == null) return; time = 0; sonando = true; pausado = false; }
        public void Pause() { if (sonando) pausado = true; sonando = false; }
        public void UnPause() { if (pausado) sonando = true; pausado = false; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        /// <summary>
        /// volumeScale is ignored in this stub, whereas Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) sueltos.Add(clip.length); }

        // Called by Motor once a frame.
        internal void Avanzar(float dt)
        {
            for (int i = sueltos.Count - 1; i >= 0; i--) if ((sueltos[i] -= dt) <= 0) sueltos.RemoveAt(i);
            if (!sonando || clip == null) return;
            time += dt;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else { sonando = false; time = 0; }
        }
    }

    public static class Resources
    {
        internal static string carpeta;
        static readonly Dictionary<string, AudioClip> cargados = new Dictionary<string, AudioClip>();
        internal static void Olvidar(string nuevaCarpeta) { carpeta = nuevaCarpeta; cargados.Clear(); }

        public static Object Load(string path) => Load<Object>(path);

        // Only clips: Resources/<path>.wav beside the game's assembly. Missing gives null.
        public static T Load<T>(string path) where T : Object
        {
            // Any T that cannot hold an AudioClip gives null here, while Unity's Resources.Load
            // also loads assets of other types.
            if (!typeof(T).IsAssignableFrom(typeof(AudioClip))) return null;
            if (cargados.TryGetValue(path, out var hecho) && hecho != null) return hecho as T;
            var archivo = Path.Combine(carpeta ?? System.AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(archivo)) return null;
            var clip = new AudioClip { name = Path.GetFileName(path), length = Duracion(File.ReadAllBytes(archivo)) };
            cargados[path] = clip;
            return clip as T;
        }

        // Length of a PCM WAV: data bytes over bytes per second from the fmt chunk.
        static float Duracion(byte[] b)
        {
            int porSegundo = 0, datos = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                int largo = System.BitConverter.ToInt32(b, i + 4);
                if (id == "fmt ") porSegundo = System.BitConverter.ToInt32(b, i + 16);
                else if (id == "data") datos = largo;
                i += 8 + largo + (largo & 1);
            }
            return porSegundo > 0 ? (float)datos / porSegundo : 0f;
        }
    }
}
