using System.Collections.Generic;
using UnityEngine;

/// <summary>Los sprites dibujados por código: el auto de costado, la persona y el teléfono. Se
/// guardan por sus argumentos; si alguno se destruyó, se vuelve a pintar.</summary>
public static class SpritesClasicos
{
    static readonly Dictionary<(Carroceria, Color), Sprite> autos = new Dictionary<(Carroceria, Color), Sprite>();
    static Sprite telefono;

    internal static readonly Color Tinta = new Color(0.1f, 0.08f, 0.1f);

    // Las medidas de cada carrocería, de costado y mirando a la derecha: largo, alto de la
    // carrocería, base y techo de la cabina, altura del techo y centros de las ruedas.
    struct Medidas
    {
        public int x0, x1, yAbajo, yArriba, cabAtras, cabAdelante, techoAtras, techoAdelante, yTecho, ruedaAtras, ruedaAdelante;
    }

    static Medidas MedidasDe(Carroceria c)
    {
        switch (c)
        {
            case Carroceria.Hatchback:
                return new Medidas { x0 = 5, x1 = 42, yAbajo = 4, yArriba = 11, cabAtras = 6, cabAdelante = 34, techoAtras = 7, techoAdelante = 28, yTecho = 19, ruedaAtras = 12, ruedaAdelante = 35 };
            case Carroceria.Pickup:
                return new Medidas { x0 = 1, x1 = 46, yAbajo = 4, yArriba = 12, cabAtras = 22, cabAdelante = 37, techoAtras = 23, techoAdelante = 33, yTecho = 20, ruedaAtras = 10, ruedaAdelante = 37 };
            case Carroceria.Deportivo:
                return new Medidas { x0 = 1, x1 = 46, yAbajo = 3, yArriba = 9, cabAtras = 12, cabAdelante = 37, techoAtras = 18, techoAdelante = 29, yTecho = 14, ruedaAtras = 10, ruedaAdelante = 37 };
            default:
                return new Medidas { x0 = 2, x1 = 45, yAbajo = 4, yArriba = 11, cabAtras = 12, cabAdelante = 36, techoAtras = 16, techoAdelante = 30, yTecho = 18, ruedaAtras = 11, ruedaAdelante = 36 };
        }
    }

    /// <summary>El auto de costado (48x24), mirando a la derecha.</summary>
    public static Sprite Auto(Carroceria carroceria, Color color)
    {
        if (autos.TryGetValue((carroceria, color), out var hecho) && Vivo(hecho)) return hecho;
        var m = MedidasDe(carroceria);
        var tex = Lienzo(48, 24);
        color.a = 1;
        var claro = Color.Lerp(color, Color.white, 0.35f);
        var oscuro = Color.Lerp(color, Color.black, 0.35f);
        var vidrio = carroceria == Carroceria.Deportivo ? new Color(0.2f, 0.26f, 0.36f) : new Color(0.55f, 0.72f, 0.86f);

        // La carrocería, con las puntas redondeadas, brillo arriba y sombra abajo.
        for (int x = m.x0; x <= m.x1; x++)
            for (int y = m.yAbajo; y <= m.yArriba; y++)
            {
                bool punta = (x == m.x0 || x == m.x1) && (y == m.yAbajo || y == m.yArriba);
                if (punta) continue;
                tex.SetPixel(x, y, y == m.yAbajo ? oscuro : y >= m.yArriba - 1 ? claro : color);
            }
        // La cabina: un trapecio con las ventanas y el parante del medio.
        int medio = (m.techoAtras + m.techoAdelante) / 2;
        for (int y = m.yArriba + 1; y <= m.yTecho; y++)
        {
            float t = (y - m.yArriba) / (float)(m.yTecho - m.yArriba);
            int izq = Mathf.RoundToInt(Mathf.Lerp(m.cabAtras, m.techoAtras, t));
            int der = Mathf.RoundToInt(Mathf.Lerp(m.cabAdelante, m.techoAdelante, t));
            for (int x = izq; x <= der; x++)
            {
                bool ventana = y < m.yTecho && x > izq && x < der && x != medio;
                tex.SetPixel(x, y, ventana ? (y > m.yTecho - 3 ? Color.Lerp(vidrio, Color.white, 0.3f) : vidrio) : claro);
            }
        }
        // La caja de la camioneta: el borde oscuro de atrás.
        if (carroceria == Carroceria.Pickup)
            for (int x = m.x0 + 1; x < m.cabAtras; x++) tex.SetPixel(x, m.yArriba, oscuro);
        // La línea de la puerta, la manija, el faro y la luz de atrás.
        for (int y = m.yAbajo + 1; y < m.yArriba - 1; y++) tex.SetPixel(medio, y, oscuro);
        tex.SetPixel(medio + 3, m.yArriba - 2, claro);
        tex.SetPixel(m.x1, m.yArriba - 2, new Color(1f, 0.95f, 0.6f));
        tex.SetPixel(m.x1 - 1, m.yArriba - 2, new Color(1f, 0.95f, 0.6f));
        tex.SetPixel(m.x0, m.yArriba - 2, new Color(0.9f, 0.1f, 0.1f));
        // El alerón del deportivo.
        if (carroceria == Carroceria.Deportivo)
        {
            for (int x = m.x0; x < m.x0 + 5; x++) tex.SetPixel(x, m.yArriba + 2, oscuro);
            tex.SetPixel(m.x0 + 2, m.yArriba + 1, oscuro);
        }

        // Las ruedas: primero se vacía el hueco del guardabarros, así el contorno lo marca.
        foreach (int rx in new[] { m.ruedaAtras, m.ruedaAdelante })
            for (int y = 0; y < 12; y++)
                for (int x = rx - 6; x <= rx + 6; x++)
                {
                    float d = Mathf.Sqrt((x - rx) * (x - rx) + (y - 4f) * (y - 4f));
                    if (d > 5.2f) continue;
                    Color c = d > 4.2f ? Color.clear : d > 2.4f ? new Color(0.12f, 0.12f, 0.14f)
                            : d > 1f ? new Color(0.72f, 0.74f, 0.78f) : new Color(0.35f, 0.36f, 0.4f);
                    tex.SetPixel(x, y, c);
                }

        Contornear(tex, Tinta);
        // La sombra en el piso, abajo de todo.
        for (int x = m.x0 + 2; x <= m.x1 - 2; x++)
            if (tex.GetPixel(x, 0).a == 0) tex.SetPixel(x, 0, new Color(0, 0, 0, 0.3f));
        return autos[(carroceria, color)] = Hecho(tex);
    }

    /// <summary>Una persona chica (20x20): la vista de arriba, quieta, de Sprites.Gente.</summary>
    public static Sprite Persona(Color ropa, Color piel, Color pelo, bool traje)
        => Sprites.Gente(new Sprites.Aspecto { ropa = ropa, piel = piel, pelo = pelo, peinado = Sprites.Peinado.Corto, traje = traje })[0];

    /// <summary>El teléfono del escritorio (16x14): base, tubo arriba y teclado.</summary>
    public static Sprite Telefono()
    {
        if (Vivo(telefono)) return telefono;
        var tex = Lienzo(16, 14);
        var cuerpo = new Color(0.72f, 0.14f, 0.14f);
        var claro = Color.Lerp(cuerpo, Color.white, 0.3f);
        // La base, más angosta arriba.
        for (int y = 1; y <= 7; y++)
            for (int x = 2 + y / 3; x <= 13 - y / 3; x++)
                tex.SetPixel(x, y, y >= 6 ? claro : cuerpo);
        // El tubo: la barra y las dos puntas.
        for (int x = 1; x <= 14; x++) tex.SetPixel(x, 11, cuerpo);
        for (int y = 9; y <= 12; y++)
            for (int x = 0; x < 3; x++)
            {
                tex.SetPixel(1 + x, y, y == 12 ? claro : cuerpo);
                tex.SetPixel(12 + x, y, y == 12 ? claro : cuerpo);
            }
        // El teclado: tres por tres.
        for (int y = 2; y <= 4; y++)
            for (int x = 5; x <= 10; x += 2) tex.SetPixel(x + (y & 1), y, new Color(0.95f, 0.92f, 0.85f));
        Contornear(tex, Tinta);
        return telefono = Hecho(tex);
    }

    // Un sprite sirve mientras ni él ni su textura se hayan destruido.
    internal static bool Vivo(Sprite s) => s != null && s.texture != null;

    internal static Texture2D Lienzo(int ancho, int alto)
    {
        var tex = new Texture2D(ancho, alto, TextureFormat.RGBA32, false)
            { filterMode = FilterMode.Point, wrapMode = TextureWrapMode.Clamp };
        tex.SetPixels(new Color[ancho * alto]);
        return tex;
    }

    internal static Sprite Hecho(Texture2D tex)
    {
        tex.Apply();
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 32);
    }

    /// <summary>Pinta de tinta cada píxel vacío que toca de costado a uno pintado.</summary>
    internal static void Contornear(Texture2D tex, Color tinta)
    {
        int w = tex.width, h = tex.height;
        var px = tex.GetPixels();
        bool Pintado(int x, int y) => x >= 0 && y >= 0 && x < w && y < h && px[y * w + x].a > 0;
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                if (!Pintado(x, y) && (Pintado(x - 1, y) || Pintado(x + 1, y) || Pintado(x, y - 1) || Pintado(x, y + 1)))
                    tex.SetPixel(x, y, tinta);
    }
}
