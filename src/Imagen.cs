using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Una imagen en memoria: los píxeles y su tamaño, lista para pegar en la PantallaPixel.
/// </summary>
public class Imagen
{
    public Color32[] px;
    public int ancho, alto;

    // Una textura entera.
    public static Imagen De(Texture2D t) => new Imagen
    {
        px = t.GetPixels32(), ancho = t.width, alto = t.height
    };

    static readonly Dictionary<string, Imagen> cache = new Dictionary<string, Imagen>();

    /// <summary>Texto en pixel art (ver FuentePixel), guardado por texto, escala y estilo.</summary>
    public static Imagen Texto(string texto, int escala, bool dorado)
    {
        // One cache is shared with DeSprite; the "texto|" prefix keeps text keys apart from sprite
        // keys.
        string clave = "texto|" + texto + "|" + escala + "|" + dorado;
        if (cache.TryGetValue(clave, out var hecha)) return hecha;
        var tex = FuentePixel.Renderizar(texto, escala, dorado ? FuentePixel.Estilo.Dorado(escala) : FuentePixel.Estilo.Blanco(escala));
        hecha = De(tex);
        // The pixels were already copied by De, so the texture is no longer needed.
        Object.Destroy(tex);
        cache[clave] = hecha;
        return hecha;
    }

    // Un sprite recortado de su textura: se cachea por la clave que se pase, porque varios sprites
    // pueden compartir la misma textura.
    public static Imagen DeSprite(Sprite s, string clave)
    {
        // The caller's key alone decides: a different sprite under an existing key gets the old
        // image.
        if (cache.TryGetValue(clave, out var hecha)) return hecha;
        var r = s.textureRect;
        // Reads only the sprite's rectangle, so sprites packed in one texture come out separately.
        // Rows are bottom-up, matching what Pegar expects.
        var pix = s.texture.GetPixels((int)r.x, (int)r.y, (int)r.width, (int)r.height);
        var px = new Color32[pix.Length];
        for (int i = 0; i < pix.Length; i++) px[i] = pix[i];
        hecha = new Imagen { px = px, ancho = (int)r.width, alto = (int)r.height };
        cache[clave] = hecha;
        return hecha;
    }
}
