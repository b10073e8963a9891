using System.Collections.Generic;
using UnityEngine;

/// <summary>El cartel del título: las dos líneas de texto en pixel art (FuentePixel) y abajo el auto
/// deportivo entre dos franjas doradas. Se arma por código y se guarda por escala.</summary>
public static class Logo
{
    public const string Linea1 = "CREA TU PROPIA";
    public const string Linea2 = "AGENCIA DE VEHÍCULOS";

    static readonly Dictionary<int, Texture2D> cache = new Dictionary<int, Texture2D>();

    public static Texture2D Generar(int escala)
    {
        // Scales below 2 are raised to 2, and the cache key is the raised value, so 0, 1 and 2
        // share one texture.
        escala = Mathf.Max(2, escala);
        // A cached texture that was destroyed compares equal to null in Unity, so it is rebuilt
        // instead of returned.
        if (cache.TryGetValue(escala, out var hecha) && hecha != null) return hecha;

        // La primera línea va más chica y se monta un poco sobre la segunda.
        int solapar = Mathf.Max(1, Mathf.RoundToInt(escala * 0.62f));
        var t1 = FuentePixel.Renderizar(Linea1, solapar, FuentePixel.Estilo.Blanco(solapar));
        var t2 = FuentePixel.Renderizar(Linea2, escala, FuentePixel.Estilo.Dorado(escala));
        // El deportivo del catálogo, en el primer color.
        var coche = SpritesClasicos.Auto(Carroceria.Deportivo, Catalogo.ColoresAuto[0]).texture;

        int multCoche = Mathf.Max(1, escala / 2);
        int cw = coche.width * multCoche, ch = coche.height * multCoche;
        int ancho = Mathf.Max(t1.width, t2.width);
        // La separacion escala con el tamaño.
        int hueco = escala;
        // Room for both lines, the car and one escala of gap; the layout below uses less, because
        // the lines overlap and the gap before the car is escala / 2.
        int alto = t1.height + t2.height + ch + hueco;
        var px = new Color[ancho * alto];
        // Se pega contando filas desde arriba; el Texture2D las guarda desde abajo.
        void Pegar(Texture2D pieza, int x0, int yArriba, int multiplicar)
        {
            var pixP = pieza.GetPixels();
            int aP = pieza.width;
            for (int yP = 0; yP < pieza.height * multiplicar; yP++)
                for (int xP = 0; xP < aP * multiplicar; xP++)
                {
                    var c = pixP[(yP / multiplicar) * aP + xP / multiplicar];
                    if (c.a <= 0) continue;
                    // Rows of the piece are bottom-up. This turns row yP into a top-down offset
                    // and then flips it to texture rows; the piece's top row lands on row yArriba
                    // from the top.
                    int x = x0 + xP, y = alto - 1 - (yArriba + (pieza.height * multiplicar - 1 - yP));
                    if (x < 0 || y < 0 || x >= ancho || y >= alto) continue;
                    // Mezcla con lo que ya hay abajo, respetando la transparencia.
                    var fondo = px[y * ancho + x];
                    float a = c.a + fondo.a * (1 - c.a);
                    // "Over" blending of straight-alpha colors; dividing by the combined alpha
                    // gives back a straight color. Fully transparent stays clear.
                    var mezcla = a > 0 ? (c * c.a + fondo * fondo.a * (1 - c.a)) / a : Color.clear;
                    mezcla.a = a;
                    px[y * ancho + x] = mezcla;
                }
        }

        int y0 = 0;
        Pegar(t1, (ancho - t1.width) / 2, y0, 1);
        y0 += t1.height - solapar;
        Pegar(t2, (ancho - t2.width) / 2, y0, 1);
        y0 += t2.height + escala / 2;

        // Las franjas van a la altura del medio del auto, una a cada lado.
        int suelo = Mathf.Max(2, escala / 2);
        int trazo = y0 + ch / 2 - suelo / 2;
        int largo = Mathf.RoundToInt(ancho * 0.26f);
        int xCoche = (ancho - cw) / 2;

        // Una franja dorada con marco oscuro de un píxel.
        void Caja(int x0)
        {
            var relleno = new Color(0.98f, 0.74f, 0.26f);
            var marco = new Color(0.16f, 0.08f, 0.04f);
            for (int x = x0 - 1; x < x0 + largo + 1; x++)
                for (int y = trazo - 1; y < trazo + suelo + 1; y++)
                {
                    // The frame sits one pixel outside the fill on every side.
                    bool es = x == x0 - 1 || x == x0 + largo || y == trazo - 1 || y == trazo + suelo;
                    int yF = alto - 1 - y;
                    if (x < 0 || x >= ancho || yF < 0 || yF >= alto) continue;
                    px[yF * ancho + x] = es ? marco : relleno;
                }
        }
        // Each strip stays escala pixels clear of the car on its own side.
        Caja(xCoche - largo - escala);
        Caja(xCoche + cw + escala);
        Pegar(coche, xCoche, y0, multCoche);

        // Point y Clamp: sin filtrado, los bordes de las letras no se mezclan con la otra punta.
        var tex = new Texture2D(ancho, alto, TextureFormat.RGBA32, false)
            { filterMode = FilterMode.Point, wrapMode = TextureWrapMode.Clamp };
        tex.SetPixels(px);
        tex.Apply();
        // Only the two text textures are destroyed, after their pixels were copied into px.
        Object.Destroy(t1);
        Object.Destroy(t2);
        cache[escala] = tex;
        return tex;
    }
}
