using UnityEngine;

/// <summary>La ruleta del salón: una rueda sobre un pie con una flecha arriba. Gira mientras hay un
/// giro disponible y se hincha un poco al tocarla.</summary>
public class RuletaMarca : MonoBehaviour
{
    public static RuletaMarca Crear(Transform padre, Vector3 posicion)
    {
        var dueno = new GameObject("Ruleta");
        dueno.transform.SetParent(padre, false);
        dueno.transform.position = posicion;
        // The collider is on the root, so the pulse scale enlarges it too.
        dueno.AddComponent<CircleCollider2D>().radius = 0.85f;

        // Al fondo: el pie que la sostiene, con su sombra abajo.
        Hijo(dueno.transform, "Soporte", new Vector3(0, -0.15f, 0), PintarSoporte(), 5);
        // Sorting orders 5, 6 and 7 put the stand behind the wheel and the arrow above both.
        var rueda = Hijo(dueno.transform, "Rueda", new Vector3(0, 0.25f, 0), PintarRueda(), 6);
        // Arriba del todo, fuera de la rueda.
        Hijo(dueno.transform, "Flecha", new Vector3(0, 0.91f, 0), PintarFlecha(), 7);

        var marca = dueno.AddComponent<RuletaMarca>();
        marca.rueda = rueda.transform;
        return marca;
    }

    Transform rueda;
    float pulso;

    public void Tocar() => pulso = 1f;

    void Update()
    {
        if (rueda == null) return;
        // Turns clockwise at 50° per second, and only the wheel child turns. Stand and arrow stay
        // still.
        if (Interfaz.RuletaDisponible) rueda.Rotate(0, 0, -50f * Time.deltaTime);

        // El pulso: al tocarla se hincha un toque y vuelve.
        pulso = Mathf.MoveTowards(pulso, 0, Time.deltaTime * 5f);
        float escala = 1f + pulso * 0.12f;
        transform.localScale = new Vector3(escala, escala, 1);
    }

    static GameObject Hijo(Transform padre, string nombre, Vector3 local, Sprite sprite, int orden)
    {
        var o = new GameObject(nombre);
        o.transform.SetParent(padre, false);
        o.transform.localPosition = local;
        var sr = o.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        sr.sortingOrder = orden;
        return o;
    }

    static Texture2D Lienzo(int ancho, int alto)
    {
        var tex = new Texture2D(ancho, alto, TextureFormat.RGBA32, false)
            { filterMode = FilterMode.Point, wrapMode = TextureWrapMode.Clamp };
        // Every pixel starts transparent, so only what each painter sets is visible.
        var vacio = new Color[ancho * alto];
        tex.SetPixels(vacio);
        return tex;
    }

    static Sprite Hecho(Texture2D textura, Vector2 pivote)
    {
        textura.Apply();
        // 32 pixels per unit: the 40 px wheel is 1.25 units wide, so its top edge is 0.875 above
        // the root, and the 8 px arrow is 0.25 units tall.
        return Sprite.Create(textura, new Rect(0, 0, textura.width, textura.height), pivote, 32);
    }

    /// <summary>La rueda (40x40): aro dorado con luces, y adentro una porción por premio con el color
    /// de Interfaz.ColorPorcion.</summary>
    static Sprite PintarRueda()
    {
        var tex = Lienzo(40, 40);
        // 19.5 is the midpoint of pixels 0..39, so the disc is symmetric.
        const float cx = 19.5f, cy = 19.5f;
        int n = Interfaz.CantidadPorciones;
        float arco = 360f / n;
        var oro = new Color(0.86f, 0.64f, 0.18f);
        var oroOscuro = new Color(0.50f, 0.32f, 0.08f);
        var negro = new Color(0.12f, 0.09f, 0.10f);

        for (int y = 0; y < 40; y++)
        for (int x = 0; x < 40; x++)
        {
            float dx = x - cx, dy = y - cy;
            float d = Mathf.Sqrt(dx * dx + dy * dy);
            if (d > 19.6f) continue;                  // afuera: transparente

            // 0° arriba, en el sentido de las agujas.
            float ang = Mathf.Repeat(Mathf.Atan2(dx, dy) * Mathf.Rad2Deg, 360f);

            Color mancha;
            if (d > 18.6f) mancha = negro;                    // el borde de afuera
            else if (d > 16.0f)
            {
                mancha = d > 17.6f ? oroOscuro : oro;
                // Las luces del aro, dos por porción.
                if (Mathf.Repeat(ang, arco / 2f) < 7f && d > 16.6f && d < 18f)
                    mancha = new Color(1f, 0.96f, 0.75f);
            }
            else if (d > 15.2f) mancha = negro;               // filo negro de la porción
            else if (d < 3.2f) mancha = d > 2.2f ? oroOscuro : oro;   // dorado que tapa el eje
            else
            {
                // Min keeps the index below n if rounding makes ang / arco reach n.
                mancha = Interfaz.ColorPorcion(Mathf.Min(n - 1, Mathf.FloorToInt(ang / arco)));
                // Entre porción y porción, el filo negro.
                if (Mathf.Min(Mathf.Repeat(ang, arco), arco - Mathf.Repeat(ang, arco))
                    * Mathf.Deg2Rad * d < 0.8f) mancha = negro;
                else if (d < 7f) mancha *= 0.82f;             // se oscurece hacia el medio
                // Multiplying a Color also scales alpha, so alpha is put back to opaque.
                mancha.a = 1f;
            }
            tex.SetPixel(x, y, mancha);
        }
        return Hecho(tex, new Vector2(0.5f, 0.5f));
    }

    /// <summary>El soporte: un pie chato de madera con su sombra abajo (30x30).</summary>
    static Sprite PintarSoporte()
    {
        var tex = Lienzo(30, 30);
        var madera = new Color(0.52f, 0.32f, 0.16f);
        var madera2 = new Color(0.68f, 0.45f, 0.24f);
        var borde = new Color(0.20f, 0.11f, 0.06f);
        var sombra = new Color(0, 0, 0, 0.28f);

        // Sombra abajo del todo.
        for (int x = 2; x < 28; x++)
            for (int y = 0; y < 3; y++)
                if (Mathf.Abs(x - 15 + 0.5f) < 13 - y)
                    tex.SetPixel(x, y, sombra);

        // El pie: trapecio ancho abajo, angosto arriba.
        for (int y = 2; y < 8; y++)
        {
            // Example: y 2 gives half-width 12 (x 3..26); y 7 gives 7 (x 8..21).
            int mitad = 12 - (y - 2);                 // media base por fila
            for (int x = 15 - mitad; x < 15 + mitad; x++)
            {
                bool es = x == 15 - mitad || x == 15 + mitad - 1 || y == 2 || y == 7;
                tex.SetPixel(x, y, es ? borde : y > 5 ? madera2 : madera);
            }
        }
        // El cuerpo: bastidor vertical detrás de la rueda.
        for (int y = 8; y < 30; y++)
            for (int x = 13; x < 17; x++)
            {
                bool es = x == 13 || x == 16;
                tex.SetPixel(x, y, es ? borde : x == 14 ? madera2 : madera);
            }

        return Hecho(tex, new Vector2(0.5f, 0.5f));
    }

    /// <summary>La flecha: triángulo rojo con borde negro, apuntando hacia abajo a la rueda (9x8).</summary>
    static Sprite PintarFlecha()
    {
        var tex = Lienzo(9, 8);
        var rojo = new Color(0.92f, 0.2f, 0.16f);
        var negro = new Color(0.18f, 0.06f, 0.06f);

        // y=0 es la punta (abajo) y crece hacia arriba.
        for (int y = 0; y < 8; y++)
        {
            // Half-width grows from 0.5 at the tip to 4.5 at y 7, the full 9 px.
            float tramo = 0.5f + 4f * (y / 7f);       // de punta fina a base ancha
            for (int x = 0; x < 9; x++)
            {
                float dx = Mathf.Abs(x + 0.5f - 4.5f);
                if (dx > tramo) continue;
                // The border is 1.2 px thick on each slanted side, and the whole top row is
                // border.
                bool borde = dx > tramo - 1.2f || y == 7;
                tex.SetPixel(x, y, borde ? negro : rojo);
            }
        }
        // Pivot at the tip, so the tip sits at 0.91, just above the wheel's top edge.
        return Hecho(tex, new Vector2(0.5f, 0f));
    }
}
