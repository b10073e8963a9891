using System.Collections.Generic;
using UnityEngine;

/// <summary>Los sprites del mundo y las texturas lisas de la interfaz, hechos por código y guardados.</summary>
public static class Sprites
{
    public enum Peinado { Corto, Largo, Pelado, Rulos }

    public class Aspecto
    {
        public Color ropa, piel, pelo;
        public Peinado peinado;
        public bool traje;
    }

    static readonly Dictionary<Color, Texture2D> lisos = new Dictionary<Color, Texture2D>();
    static readonly Dictionary<(Color, Color, Color, Peinado, bool), Sprite[]> gente =
        new Dictionary<(Color, Color, Color, Peinado, bool), Sprite[]>();

    /// <summary>Una textura de 1x1 de ese color. La interfaz la pide muchas veces por cuadro.</summary>
    public static Texture2D Liso(Color color)
    {
        if (lisos.TryGetValue(color, out var hecha) && hecha != null) return hecha;
        hecha = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        hecha.SetPixel(0, 0, color);
        hecha.Apply();
        return lisos[color] = hecha;
    }

    /// <summary>El auto del salón: el mismo dibujo que SpritesClasicos.</summary>
    public static Sprite Auto(Carroceria carroceria, Color color) => SpritesClasicos.Auto(carroceria, color);

    /// <summary>Los 4 cuadros de la caminata de una persona vista desde arriba, mirando a la derecha
    /// (el juego la rota para donde camina). El primero es el de quieto.</summary>
    public static Sprite[] Gente(Aspecto a)
    {
        var clave = (a.ropa, a.piel, a.pelo, a.peinado, a.traje);
        if (gente.TryGetValue(clave, out var hechos))
        {
            bool vivos = true;
            foreach (var s in hechos) vivos &= SpritesClasicos.Vivo(s);
            if (vivos) return hechos;
        }
        // Cuánto se adelanta el pie izquierdo en cada cuadro; el derecho va al revés.
        int[] pasos = { 0, 4, 0, -4 };
        hechos = new Sprite[pasos.Length];
        for (int i = 0; i < pasos.Length; i++) hechos[i] = PintarPersona(a, pasos[i]);
        return gente[clave] = hechos;
    }

    static Sprite PintarPersona(Aspecto a, int paso)
    {
        var tex = SpritesClasicos.Lienzo(20, 20);
        const float cx = 9.5f, cy = 9.5f;
        Color Tono(Color c, float f) { var r = c * f; r.a = 1; return r; }
        var zapato = new Color(0.14f, 0.11f, 0.1f);

        // Las piernas asoman adelante y atrás al caminar; el brazo de cada lado va al revés.
        foreach (int lado in new[] { -1, 1 })
        {
            int pie = Mathf.RoundToInt(cx + paso * lado);
            int yPie = lado < 0 ? 7 : 11;
            for (int x = Mathf.Min(9, pie); x <= Mathf.Max(10, pie); x++)
                for (int y = yPie; y <= yPie + 1; y++)
                    tex.SetPixel(x, y, x == pie || x == pie + (paso * lado >= 0 ? 1 : -1) ? zapato : Tono(a.ropa, 0.55f));
            int mano = Mathf.RoundToInt(cx - paso * lado * 0.8f);
            int yBrazo = lado < 0 ? 2 : 16;
            for (int x = Mathf.Min(9, mano); x <= Mathf.Max(10, mano); x++)
                for (int y = yBrazo; y <= yBrazo + 1; y++)
                    tex.SetPixel(x, y, x == mano ? a.piel : Tono(a.ropa, 0.8f));
        }
        // Los hombros, una elipse de costado a costado.
        for (int y = 3; y <= 16; y++)
            for (int x = 6; x <= 13; x++)
            {
                float dx = (x - cx) / 2.6f, dy = (y - cy) / 5.8f;
                if (dx * dx + dy * dy > 1) continue;
                tex.SetPixel(x, y, x < 8 ? Tono(a.ropa, 0.82f) : a.ropa);
            }
        // El traje: desde arriba se ve el cuello de la camisa a los dos lados de la cabeza.
        if (a.traje)
            foreach (int y in new[] { 6, 7, 12, 13 }) tex.SetPixel(12, y, new Color(0.93f, 0.93f, 0.9f));
        // La cabeza y el pelo según el peinado.
        var pelo = a.pelo; pelo.a = 1;
        for (int y = 4; y <= 15; y++)
            for (int x = 4; x <= 15; x++)
            {
                float dx = x - cx, dy = y - cy, d = Mathf.Sqrt(dx * dx + dy * dy);
                Color? c = null;
                if (d <= 3.2f) c = a.piel;
                switch (a.peinado)
                {
                    case Peinado.Corto:
                        if (d <= 3.3f && dx <= 0.6f) c = pelo;
                        break;
                    case Peinado.Largo:
                        if ((d <= 3.6f && dx <= 1f) || (x >= 5 && x <= 8 && Mathf.Abs(dy) <= 2.6f)) c = pelo;
                        break;
                    case Peinado.Pelado:
                        if (d <= 3.2f && dx < 0 && dy > 0 && d > 1.6f && d < 2.4f) c = Color.Lerp(a.piel, Color.white, 0.35f);
                        break;
                    case Peinado.Rulos:
                        if (d <= 3.6f + ((x + y) & 1) * 0.7f && dx <= 1.4f)
                            c = (x + 2 * y) % 3 == 0 ? Color.Lerp(pelo, Color.white, 0.25f) : pelo;
                        break;
                }
                if (c.HasValue) tex.SetPixel(x, y, c.Value);
            }
        // La nariz, para que se vea para dónde mira.
        tex.SetPixel(13, 9, Tono(a.piel, 0.85f));
        tex.SetPixel(13, 10, Tono(a.piel, 0.85f));
        SpritesClasicos.Contornear(tex, SpritesClasicos.Tinta);
        return SpritesClasicos.Hecho(tex);
    }
}
