// Stand-in for the Unity engine, written from the game's calls. Motor is not Unity's: it is the
// player loop, driven by the host example and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives frames itself at a fixed step instead of running Unity's player loop. Every frame
    /// advances all clocks, realtimeSinceStartup included, by exactly Paso rather than by elapsed
    /// wall-clock time, so runs repeat exactly. Unity also calls FixedUpdate, LateUpdate and other
    /// callbacks, which are never called here.
    /// </summary>
    public struct Dibujo { public string tipo; public string texto; public Rect rect; }

    public static class Motor
    {
        public const float Paso = 1f / 60f;

        internal static List<Dibujo> dibujando = new List<Dibujo>();
        static List<Dibujo> dibujados = new List<Dibujo>();
        static readonly List<Event> eventos = new List<Event>();
        static Vector2 raton;   // top-left origin

        public static IReadOnlyList<Dibujo> Dibujados => dibujados;
        public static bool Cerrado => Application.cerrado;

        public static void Arrancar(Assembly juego, string archivoPreferencias = null)
        {
            Escena.Vaciar();
            Input.apretadas.Clear(); Input.bajadas.Clear();
            Input.mousePosition = Vector3.zero; Input.mouseScrollDelta = Vector2.zero;
            raton = new Vector2(0, 720);
            eventos.Clear(); dibujando = new List<Dibujo>(); dibujados = new List<Dibujo>();
            GUI.Reiniciar(); GUI.skin = null; Event.current = null;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1; Time.frameCount = 0;
            Screen.width = 1280; Screen.height = 720; Screen.fullScreen = false;
            Application.cerrado = false;
            // The fixed seed makes random values repeat from run to run, whereas Unity seeds its
            // generator differently on each start.
            Random.InitState(12345);
            PlayerPrefs.Cargar(archivoPreferencias);
            Resources.Olvidar(string.IsNullOrEmpty(juego.Location) ? null : Path.GetDirectoryName(juego.Location));

            // Unity's order of load types: subsystems, assemblies, splash, before scene, after scene.
            var orden = new[] { 4, 3, 0, 1, 2 };   // rank of each RuntimeInitializeLoadType value
            var metodos = juego.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.a != null)
                .OrderBy(x => orden[(int)x.a.loadType]);
            foreach (var (m, _) in metodos) m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public static void Cuadros(int n = 1) { for (int i = 0; i < n; i++) Cuadro(); }
        public static void Segundos(float segundos) => Cuadros((int)Math.Ceiling(segundos / Paso - 1e-3));

        public static void Tecla(KeyCode tecla)
        {
            Bajar(tecla);
            Cuadro();
            Soltar(tecla);
            Cuadro();
        }

        public static void Mantener(KeyCode tecla, float segundos)
        {
            Bajar(tecla);
            Segundos(segundos);
            Soltar(tecla);
        }

        public static void Mover(float x, float y)
        {
            raton = new Vector2(x, y);
            Cuadro();
        }

        public static void Click(float x, float y)
        {
            Mover(x, y);
            Bajar(KeyCode.Mouse0);
            eventos.Add(new Event { type = EventType.MouseDown, raton = raton });
            Cuadro();
            Soltar(KeyCode.Mouse0);
        }

        public static void Rueda(float x, float y, float delta)
        {
            Mover(x, y);
            eventos.Add(new Event { type = EventType.ScrollWheel, raton = raton, delta = new Vector2(0, delta) });
            Input.mouseScrollDelta = new Vector2(0, -delta);
            Cuadro();
        }

        public static bool Boton(string texto)
        {
            foreach (var d in dibujados)
                if (d.texto.Contains(texto, StringComparison.Ordinal)) { Click(d.rect.center.x, d.rect.center.y); return true; }
            return false;
        }

        public static bool Hay(string texto) => dibujados.Any(d => d.texto.Contains(texto, StringComparison.Ordinal));

        public static IReadOnlyList<(string nombre, Vector2 pantalla)> Objetos()
        {
            var cam = Camera.main ?? Object.FindObjectOfType<Camera>();
            var r = new List<(string, Vector2)>();
            var vistos = new HashSet<GameObject>();
            foreach (var sr in Escena.componentes.OfType<SpriteRenderer>().ToArray())
            {
                if (sr.sprite == null || !sr.gameObject.activeInHierarchy || !vistos.Add(sr.gameObject)) continue;
                var p = sr.transform.position;
                // Without a camera the world position is given as it is.
                Vector2 pantalla = cam != null ? (Vector2)cam.WorldToScreenPoint(p) : (Vector2)p;
                if (cam != null) pantalla.y = Screen.height - pantalla.y;
                r.Add((sr.gameObject.name, pantalla));
            }
            return r;
        }

        static void Bajar(KeyCode k) { Input.apretadas.Add(k); Input.bajadas.Add(k); }
        static void Soltar(KeyCode k) => Input.apretadas.Remove(k);

        // One frame: time, Start, Update, audio, then OnGUI (one pass per input event, then Repaint).
        static void Cuadro()
        {
            Time.deltaTime = Paso * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledDeltaTime = Paso;
            Time.unscaledTime += Paso;
            Time.realtimeSinceStartup += Paso;
            Time.frameCount++;
            Input.mousePosition = new Vector3(raton.x, Screen.height - raton.y, 0);

            var lista = Escena.componentes.OfType<MonoBehaviour>().ToArray();
            foreach (var mb in lista)
                if (mb.Vivo && !mb.iniciado) { mb.iniciado = true; mb.Llamar(mb.Ciclo.Start); }
            foreach (var mb in lista)
                if (mb.Vivo && mb.iniciado) mb.Llamar(mb.Ciclo.Update);
            foreach (var a in Escena.componentes.OfType<AudioSource>().ToArray()) a.Avanzar(Paso);

            // Only queued input events and Repaint reach OnGUI. Unity also sends a Layout event
            // before each of them, which never happens here.
            eventos.Add(new Event { type = EventType.Repaint, raton = raton });
            dibujando = new List<Dibujo>();
            foreach (var e in eventos.ToArray())
                foreach (var mb in Escena.componentes.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.Vivo || !mb.iniciado || mb.Ciclo.OnGUI == null) continue;
                    GUI.Reiniciar();
                    Event.current = e;
                    try { mb.Llamar(mb.Ciclo.OnGUI); }
                    finally { Event.current = null; GUI.Reiniciar(); }
                }
            eventos.Clear();
            dibujados = dibujando;

            Input.bajadas.Clear();
            Input.mouseScrollDelta = Vector2.zero;
        }
    }
}
