using System.Collections.Generic;
using UnityEngine;

/// <summary>Las piezas de la interfaz en pixel art: etiquetas, marcos y botones para estirar en 9
/// partes, la barra de progreso y los iconos de la barra de arriba. Todo se guarda por argumentos.</summary>
public static class ArtePixelUI
{
    public enum EstadoBoton { Normal, Encima, Apretado }

    // La clave: qué pieza, sus dos colores y un número (dorado, estado del botón).
    static readonly Dictionary<(string, Color, Color, int), Texture2D> cache = new Dictionary<(string, Color, Color, int), Texture2D>();

    static Texture2D Guardada((string, Color, Color, int) clave) => cache.TryGetValue(clave, out var t) && t != null ? t : null;

    static Texture2D Guardar((string, Color, Color, int) clave, Texture2D tex)
    {
        tex.Apply();
        return cache[clave] = tex;
    }

    // Cuántos píxeles hay desde (x, y) hasta el borde más cercano.
    static int Hondo(int x, int y, int lado) => Mathf.Min(Mathf.Min(x, y), Mathf.Min(lado - 1 - x, lado - 1 - y));

    static bool Esquina(int x, int y, int lado, int corte)
        => Mathf.Min(x, lado - 1 - x) + Mathf.Min(y, lado - 1 - y) < corte;

    /// <summary>Etiqueta chica (12x12): borde de un píxel con las esquinas cortadas.</summary>
    public static Texture2D Etiqueta(Color relleno, Color borde)
    {
        var clave = ("etiqueta", relleno, borde, 0);
        var tex = Guardada(clave);
        if (tex != null) return tex;
        tex = SpritesClasicos.Lienzo(12, 12);
        for (int y = 0; y < 12; y++)
            for (int x = 0; x < 12; x++)
            {
                if (Esquina(x, y, 12, 1)) continue;
                bool esBorde = Hondo(x, y, 12) == 0 || Esquina(x, y, 12, 3);
                tex.SetPixel(x, y, esBorde ? borde : relleno);
            }
        return Guardar(clave, tex);
    }

    /// <summary>Marco de panel (28x28) cuyo borde decorado entra en los 10 píxeles del 9-slice.</summary>
    public static Texture2D Marco(Color color, bool dorado)
    {
        var clave = ("marco", color, Color.clear, dorado ? 1 : 0);
        var tex = Guardada(clave);
        if (tex != null) return tex;
        tex = SpritesClasicos.Lienzo(28, 28);
        var moldura = dorado ? new Color(0.95f, 0.74f, 0.28f) : new Color(0.36f, 0.38f, 0.5f);
        var luz = Color.Lerp(moldura, Color.white, 0.4f);
        var sombra = Color.Lerp(moldura, Color.black, 0.4f);
        for (int y = 0; y < 28; y++)
            for (int x = 0; x < 28; x++)
            {
                if (Esquina(x, y, 28, 2)) continue;
                int hondo = Hondo(x, y, 28);
                Color c;
                if (hondo == 0 || Esquina(x, y, 28, 3)) c = SpritesClasicos.Tinta;
                // La moldura: clara arriba y a la izquierda (y crece hacia arriba), oscura enfrente.
                else if (hondo <= 3) c = hondo == 1 ? (y == 26 || x == 1 ? luz : y == 1 || x == 26 ? sombra : moldura) : moldura;
                else if (hondo == 4) c = SpritesClasicos.Tinta;
                else c = hondo == 5 && y > 20 ? Color.Lerp(color, Color.black, 0.3f) : color;
                tex.SetPixel(x, y, c);
            }
        // Un remache claro en cada esquina de la moldura.
        foreach (int rx in new[] { 2, 24 })
            foreach (int ry in new[] { 2, 24 })
                for (int d = 0; d < 4; d++) tex.SetPixel(rx + d % 2, ry + d / 2, d == 2 ? Color.white : luz);
        return Guardar(clave, tex);
    }

    /// <summary>Botón (24x24) con biselado en los 8 píxeles del borde: luz arriba, sombra abajo.
    /// Encima es más claro; apretado, más oscuro y hundido.</summary>
    public static Texture2D Boton(Color color, EstadoBoton estado)
    {
        var clave = ("boton", color, Color.clear, (int)estado);
        var tex = Guardada(clave);
        if (tex != null) return tex;
        tex = SpritesClasicos.Lienzo(24, 24);
        bool apretado = estado == EstadoBoton.Apretado;
        var cara = estado == EstadoBoton.Encima ? Color.Lerp(color, Color.white, 0.18f)
                 : apretado ? Color.Lerp(color, Color.black, 0.25f) : color;
        cara.a = 1;
        var luz = Color.Lerp(cara, Color.white, 0.4f);
        var sombra = Color.Lerp(cara, Color.black, 0.45f);
        for (int y = 0; y < 24; y++)
            for (int x = 0; x < 24; x++)
            {
                if (Esquina(x, y, 24, 1)) continue;
                Color c = cara;
                if (Hondo(x, y, 24) == 0 || Esquina(x, y, 24, 2)) c = SpritesClasicos.Tinta;
                // Hundido: la sombra pasa arriba y el canto de abajo casi desaparece.
                else if (apretado) c = y >= 21 ? sombra : c;
                else if (y <= 3) c = y == 1 ? Color.Lerp(sombra, Color.black, 0.3f) : sombra;
                else if (y >= 21 || x == 1) c = luz;
                tex.SetPixel(x, y, c);
            }
        return Guardar(clave, tex);
    }

    /// <summary>Una barra: fondo oscuro y el relleno hasta la fracción (entre 0 y 1).</summary>
    public static void Barra(Rect zona, float fraccion, Color color)
    {
        GUI.DrawTexture(zona, Sprites.Liso(new Color(0.05f, 0.05f, 0.07f, 0.9f)));
        float f = Mathf.Clamp01(fraccion);
        if (f <= 0) return;
        var lleno = new Rect(zona.x + 1, zona.y + 1, (zona.width - 2) * f, zona.height - 2);
        GUI.DrawTexture(lleno, Sprites.Liso(color));
        // Un brillo arriba del relleno.
        GUI.DrawTexture(new Rect(lleno.x, lleno.y, lleno.width, Mathf.Max(1, lleno.height / 3)),
            Sprites.Liso(Color.Lerp(color, Color.white, 0.3f)));
    }

    // Los iconos, a 12x12 y dibujados al doble. k: tinta, w: blanco, a: color, b: su luz, c: su sombra.
    static readonly Dictionary<string, string> iconos = new Dictionary<string, string>
    {
        ["plata"] = "....kkkk.... ..kkbbbbkk.. .kbbaccaaak. .kbccaacaak. kbaccaaaaack kbaaccaaaack "
                  + "kbaaaaccaack kbaaaaacaack .kacaaccaak. .kaaccaaaak. ..kkaaaakk.. ....kkkk....",
        ["nivel"] = ".....kk..... ....kbbk.... ....kbak.... kkkkkbaakkkk kbbbbaaaaaak .kaaaaaaaak. "
                  + "..kaaaaaak.. ..kaaaaaak.. .kaaakkaaak. .kaak..kcak. kcak....kcck kkk......kkk",
        ["reputacion"] = "............ .kkk....kkk. kbbak..kaaak kbaaakkaaaak kbaaaaaaaaak kaaaaaaaaack "
                  + ".kaaaaaaack. ..kaaaaack.. ...kaaack... ....kack.... .....kk..... ............",
        ["semana"] = "..k......k.. .kkkkkkkkkk. .kbbbbbbbbk. .kbbbbbbbbk. .kkkkkkkkkk. .kwwwwwwwwk. "
                  + ".kwcwcwcwwk. .kwwwwwwwwk. .kwcwcwaawk. .kwwwwwaawk. .kkkkkkkkkk. ............",
        ["autos"] = "............ ............ ...kkkkkk... ..kbbkbbbk.. .kbbbkbbbbkk kaaaaaaaaaak "
                  + "kbaaaaaaaaak kaakkaaakkak kkkwwkkkwwkk ..kwwk.kwwk. ...kk...kk.. ............",
        ["vendidos"] = "............ ....kkkkkkkk ...kaaaaaaak ..kaaaaaaaak .kakkaaaaaak kaakkaacccak "
                  + "kaaaaaaaaaak .kaaaacccaak ..kaaaaaaaak ...kaaaaaaak ....kkkkkkkk ............",
        [""] = "............ ............ ...kkkkkk... ..kaaaaaak.. ..kabbbbak.. ..kabaaaak.. "
                  + "..kabaaaak.. ..kaaaaaak.. ..kaaaaaak.. ...kkkkkk... ............ ............",
    };

    static readonly Dictionary<string, Color> colorIcono = new Dictionary<string, Color>
    {
        ["plata"] = new Color(0.95f, 0.74f, 0.2f), ["nivel"] = new Color(0.98f, 0.8f, 0.22f),
        ["reputacion"] = new Color(0.9f, 0.2f, 0.26f), ["semana"] = new Color(0.86f, 0.24f, 0.2f),
        ["autos"] = new Color(0.25f, 0.5f, 0.9f), ["vendidos"] = new Color(0.35f, 0.75f, 0.4f),
        [""] = new Color(0.5f, 0.52f, 0.58f),
    };

    /// <summary>Icono de 24x24 por nombre; uno que no existe sale como una ficha gris lisa.</summary>
    public static Texture2D Icono(string nombre)
    {
        if (nombre == null || !iconos.ContainsKey(nombre)) nombre = "";
        var clave = ("icono " + nombre, Color.clear, Color.clear, 0);
        var tex = Guardada(clave);
        if (tex != null) return tex;
        tex = SpritesClasicos.Lienzo(24, 24);
        var a = colorIcono[nombre];
        var filas = iconos[nombre].Split(' ');
        for (int f = 0; f < 12; f++)
            for (int x = 0; x < 12; x++)
            {
                Color c;
                switch (filas[f][x])
                {
                    case 'k': c = SpritesClasicos.Tinta; break;
                    case 'w': c = new Color(0.95f, 0.95f, 0.92f); break;
                    case 'a': c = a; break;
                    case 'b': c = Color.Lerp(a, Color.white, 0.45f); break;
                    case 'c': c = Color.Lerp(a, Color.black, 0.4f); break;
                    default: continue;
                }
                // Las filas van de arriba a abajo y la textura al revés; cada píxel se pinta al doble.
                for (int d = 0; d < 4; d++) tex.SetPixel(2 * x + d % 2, 23 - 2 * f - d / 2, c);
            }
        return Guardar(clave, tex);
    }
}
