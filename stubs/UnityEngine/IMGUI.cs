// Stand-in for the Unity engine, written from the game's calls: the immediate-mode GUI (OnGUI).
// Nothing is drawn: buttons answer clicks, and texts drawn on Repaint are recorded for Motor.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextClipping { Overflow = 0, Clip = 1 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public sealed class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; }
        public Vector2 delta { get; set; }
        internal Vector2 raton;   // screen pixels, top-left origin
        // In the current GUI space: through the inverse of GUI.matrix and the open groups / scroll views.
        public Vector2 mousePosition => GUI.ALocal(raton);
        public void Use() => type = EventType.Used;
    }

    public class GUIContent
    {
        public static GUIContent none = new GUIContent("");
        public string text { get; set; }
        public GUIContent() : this("") { }
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
        internal GUIStyleState Copia() => new GUIStyleState { background = background, textColor = textColor };
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public TextAnchor alignment { get; set; }
        public TextClipping clipping { get; set; }
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            normal = other.normal.Copia(); hover = other.hover.Copia(); active = other.active.Copia(); focused = other.focused.Copia();
            fontSize = other.fontSize; fontStyle = other.fontStyle; wordWrap = other.wordWrap; richText = other.richText;
            alignment = other.alignment; clipping = other.clipping;
            border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }

        static GUIStyle ninguno;
        public static GUIStyle none => ninguno ??= new GUIStyle();

        // A plain estimate: glyphs 0.55 of the font size wide, lines 1.3 of it tall.
        float Tam => fontSize > 0 ? fontSize : 13;
        string[] Lineas(GUIContent c) => (richText ? GUI.SinEtiquetas(c.text ?? "") : c.text ?? "").Split('\n');

        public Vector2 CalcSize(GUIContent content)
        {
            int max = 0;
            var lineas = Lineas(content);
            foreach (var l in lineas) max = Mathf.Max(max, l.Length);
            return new Vector2(max * 0.55f * Tam + padding.horizontal, lineas.Length * 1.3f * Tam + padding.vertical);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            int n = 0, cabe = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal) / (0.55f * Tam)));
            foreach (var l in Lineas(content))
            {
                if (!wordWrap) { n++; continue; }
                int largo = 0; n++;
                foreach (var palabra in l.Split(' '))
                {
                    if (largo > 0 && largo + 1 + palabra.Length > cabe) { n++; largo = palabra.Length; }
                    else largo += (largo > 0 ? 1 : 0) + palabra.Length;
                }
            }
            return n * 1.3f * Tam + padding.vertical;
        }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle { wordWrap = true, richText = true, padding = new RectOffset(3, 3, 3, 3) };
        public GUIStyle button { get; set; } = new GUIStyle { alignment = TextAnchor.MiddleCenter, richText = true, padding = new RectOffset(6, 6, 3, 3) };
        public GUIStyle box { get; set; } = new GUIStyle { alignment = TextAnchor.UpperCenter, wordWrap = true, richText = true, padding = new RectOffset(4, 4, 4, 4) };
    }

    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;
        static GUISkin piel;
        public static GUISkin skin { get => piel ??= new GUISkin(); set => piel = value; }

        // Open groups and scroll views: where local (0,0) falls before GUI.matrix, and the clip in screen pixels.
        struct Marco { public Vector2 origen; public Rect recorte; }
        static readonly List<Marco> pila = new List<Marco>();
        static Vector2 Origen => pila.Count > 0 ? pila[pila.Count - 1].origen : Vector2.zero;

        internal static void Reiniciar() { matrix = Matrix4x4.identity; color = Color.white; pila.Clear(); }

        static readonly Regex etiquetas = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>");
        internal static string SinEtiquetas(string texto) => etiquetas.Replace(texto, "");

        internal static Vector2 ALocal(Vector2 pantalla) => (Vector2)matrix.inverse.MultiplyPoint3x4(pantalla) - Origen;

        internal static Rect APantalla(Rect r)
        {
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var e in new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax) })
            {
                var p = matrix.MultiplyPoint3x4(e + Origen);
                x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y); x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y);
            }
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }

        static bool EnRecorte(Rect pantalla) => pila.Count == 0 || pila[pila.Count - 1].recorte.Overlaps(pantalla);

        static bool RatonEn(Rect r)
        {
            var e = Event.current;
            if (e == null || pila.Count > 0 && !pila[pila.Count - 1].recorte.Contains(e.raton)) return false;
            return r.Contains(ALocal(e.raton));
        }

        static void Abrir(Rect position, Vector2 corrimiento)
        {
            var r = APantalla(position);
            if (pila.Count > 0)
            {
                var c = pila[pila.Count - 1].recorte;
                float x0 = Mathf.Max(r.xMin, c.xMin), y0 = Mathf.Max(r.yMin, c.yMin);
                r = new Rect(x0, y0, Mathf.Max(0, Mathf.Min(r.xMax, c.xMax) - x0), Mathf.Max(0, Mathf.Min(r.yMax, c.yMax) - y0));
            }
            pila.Add(new Marco { origen = Origen + position.position - corrimiento, recorte = r });
        }

        static void Cerrar() { if (pila.Count > 0) pila.RemoveAt(pila.Count - 1); }

        static void Anotar(string tipo, Rect position, string texto)
        {
            if (Event.current == null || Event.current.type != EventType.Repaint || string.IsNullOrEmpty(texto)) return;
            var r = APantalla(position);
            if (EnRecorte(r)) Motor.dibujando.Add(new Dibujo { tipo = tipo, texto = SinEtiquetas(texto), rect = r });
        }

        /// <summary>
        /// The style arguments are ignored when recording, so font, alignment and colors leave no
        /// trace in what Motor gets.
        /// </summary>
        public static void Label(Rect position, string text) => Anotar("Label", position, text);
        public static void Label(Rect position, string text, GUIStyle style) => Anotar("Label", position, text);
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Anotar("Label", position, content?.text);
        public static void Box(Rect position, string text) => Anotar("Box", position, text);
        public static void Box(Rect position, string text, GUIStyle style) => Anotar("Box", position, text);
        public static void Box(Rect position, GUIContent content, GUIStyle style) => Anotar("Box", position, content?.text);
        public static bool Button(Rect position, string text) => Button(position, new GUIContent(text), skin.button);
        public static bool Button(Rect position, string text, GUIStyle style) => Button(position, new GUIContent(text), style);

        // True on the MouseDown pass inside the rect; the first button drawn takes the event.
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            // Unity's button reports a click on the mouse-up that follows a press on it; here the
            // press itself counts, with no check of which mouse button it was.
            Anotar("Button", position, content?.text);
            var e = Event.current;
            if (e == null || e.type != EventType.MouseDown || !RatonEn(position)) return false;
            e.Use();
            return true;
        }

        /// <summary>
        /// Textures are neither drawn nor recorded in Motor.dibujando, unlike text, and the
        /// ScaleMode argument is ignored.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

        public static void BeginGroup(Rect position) => Abrir(position, Vector2.zero);
        public static void EndGroup() => Cerrar();

        // The wheel scrolls 20 pixels per unit of Event.delta, kept inside the content.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            var e = Event.current;
            // No scrollbars are drawn or answered, so the wheel is the only way to scroll; Unity
            // also draws bars that can be dragged.
            if (e != null && e.type == EventType.ScrollWheel && RatonEn(position))
            {
                scrollPosition.x = Mathf.Clamp(scrollPosition.x + e.delta.x * 20f, 0f, Mathf.Max(0f, viewRect.width - position.width));
                scrollPosition.y = Mathf.Clamp(scrollPosition.y + e.delta.y * 20f, 0f, Mathf.Max(0f, viewRect.height - position.height));
                e.Use();
            }
            Abrir(position, scrollPosition + viewRect.position);
            return scrollPosition;
        }
        public static void EndScrollView() => Cerrar();
    }
}
