using UnityEngine;

/// <summary>Lienzo de pixel art: todo se dibuja a una resolución interna baja, píxel por píxel, y se
/// escala entero al mostrarlo.</summary>
public class PantallaPixel
{
    public readonly int ancho, alto, tam;
    readonly Color32[] px;
    readonly Texture2D textura;

    /// <summary>Desplaza todo lo que se dibuja. Sirve para el temblor de pantalla sin tener que
    /// tocar cada llamado de dibujo.</summary>
    public int corrX, corrY;

    public PantallaPixel(int anchoPantalla, int altoPantalla)
    {
        // La escala sigue a la resolución: unos 360 píxeles internos de alto.
        tam = Mathf.Max(1, Mathf.RoundToInt(altoPantalla / 360f));
        ancho = Mathf.CeilToInt((float)anchoPantalla / tam);
        alto = Mathf.CeilToInt((float)altoPantalla / tam);
        px = new Color32[ancho * alto];
        // Point y Clamp: sin filtrado los bordes de los sprites no se mezclan ni hacen halo.
        textura = new Texture2D(ancho, alto, TextureFormat.RGBA32, false)
                  { filterMode = FilterMode.Point, wrapMode = TextureWrapMode.Clamp };
    }

    /// <summary>
    /// The canvas can be reused while the scale stays the same and it still covers the screen, even
    /// if the screen got smaller.
    /// </summary>
    public bool SirvePara(int anchoPantalla, int altoPantalla)
        => tam == Mathf.Max(1, Mathf.RoundToInt(altoPantalla / 360f))
        && ancho * tam >= anchoPantalla && alto * tam >= altoPantalla;

    public void Limpiar()
    {
        System.Array.Clear(px, 0, px.Length);
        // The shake offset is reset too, so it must be set again after every clear.
        corrX = corrY = 0;
    }

    /// <summary>Un píxel, con alfa: lo semitransparente se mezcla con lo que ya hay abajo.</summary>
    public void Punto(int x, int y, Color c)
    {
        x += corrX;
        y += corrY;
        if (x < 0 || y < 0 || x >= ancho || y >= alto || c.a <= 0) return;
        // y grows downward (row 0 is the top of the screen); texture rows are stored bottom-up.
        int i = (alto - 1 - y) * ancho + x;
        if (c.a >= 1) { px[i] = c; return; }
        var fondo = (Color)px[i];
        float a = c.a + fondo.a * (1 - c.a);
        // c.a is above 0 here, so a is never 0.
        var mezcla = (c * c.a + fondo * fondo.a * (1 - c.a)) / a;
        mezcla.a = a;
        px[i] = mezcla;
    }

    public void Rect(int x, int y, int w, int h, Color c)
    {
        for (int yy = y; yy < y + h; yy++)
            for (int xx = x; xx < x + w; xx++) Punto(xx, yy, c);
    }

    /// <summary>Un destello: un punto blanco en el centro y una cruz que va del blanco al color dado,
    /// con el color puro en la punta.</summary>
    public void Destello(int x, int y, int largo, Color c)
    {
        Punto(x, y, Color.white);
        for (int d = 1; d <= largo; d++)
        {
            // Example: largo 3 gives half-white arms at 1 and 2 and the pure color at 3. With
            // largo 0 only the white centre is drawn.
            var col = d == largo ? c : Color.Lerp(Color.white, c, 0.5f);
            Punto(x + d, y, col); Punto(x - d, y, col);
            Punto(x, y + d, col); Punto(x, y - d, col);
        }
    }

    public void Pegar(Imagen im, int x, int y, int escala = 1,
                      int hastaColumna = int.MaxValue, float alfa = 1f, float brillo = float.NaN)
    {
        // Con alfa no se mezcla: cada píxel se salta siguiendo una trama, y al 0 no entra.
        if (alfa <= 0) return;
        // Hasta cierta columna: permite mostrar solo una parte del sprite.
        int ancho = Mathf.Min(im.ancho, hastaColumna);
        for (int yy = 0; yy < im.alto; yy++)
        {
            // Imagen rows are bottom-up, like the texture they came from; this flips them to
            // screen order.
            int ySprite = im.alto - 1 - yy;
            for (int xx = 0; xx < ancho; xx++)
            {
                var c = im.px[ySprite * im.ancho + xx];
                if (c.a == 0) continue;
                // El brillo es una franjita diagonal que recorre el sprite: aclara solo lo claro
                // y deja lo oscuro como está.
                var col = (Color)c;
                if (!float.IsNaN(brillo) && col.r + col.g > 1.1f)
                {
                    // Position along a diagonal (x + 0.6·y). Within 3 px of brillo it lightens
                    // strongly, within 7 px lightly.
                    float d = Mathf.Abs(xx + yy * 0.6f - brillo);
                    if (d < 7) col = Color.Lerp(col, Color.white, d < 3 ? 0.8f : 0.45f);
                }
                for (int dy = 0; dy < escala; dy++)
                    for (int dx = 0; dx < escala; dx++)
                    {
                        int px_ = x + xx * escala + dx, py_ = y + yy * escala + dy;
                        // The dither uses screen coordinates, so the pattern stays fixed on screen
                        // while the sprite moves.
                        if (alfa < 1 && !Trama(px_, py_, alfa)) continue;
                        Punto(px_, py_, col);
                    }
            }
        }
    }

    public void Dibujar()
    {
        textura.SetPixels32(px);
        textura.Apply(false);
        GUI.DrawTexture(new Rect(0, 0, ancho * tam, alto * tam), textura);
    }

    // Trama ordenada (Bayer) para dibujar con transparencia a escalones.
    static readonly int[] bayer = { 0, 8, 2, 10, 12, 4, 14, 6, 3, 11, 1, 9, 15, 7, 13, 5 };

    /// <summary>Si en ese píxel se tiene que dibujar, con probabilidad f (0..1).</summary>
    public static bool Trama(int x, int y, float f)
        => f * 16 > bayer[(y & 3) * 4 + (x & 3)] + 0.5f;

    /// <summary>El umbral de ese píxel, de 0 a 1: cambia por pixel y siempre es el mismo.</summary>
    public static float Umbral(int x, int y) => (bayer[(y & 3) * 4 + (x & 3)] + 0.5f) / 16f;

    /// <summary>La cantidad t (0..1) redondeada hacia arriba a una cantidad fija de pasos.</summary>
    public static float Escalon(float t, int pasos)
        => Mathf.Clamp01(Mathf.Ceil(Mathf.Clamp01(t) * pasos) / pasos);
}
