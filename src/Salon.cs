using UnityEngine;

/// <summary>El salón de ventas, armado por código: piso, paredes, el escritorio con el teléfono, la
/// ruleta, ocho lugares para autos y la entrada abajo.</summary>
public class Salon : MonoBehaviour
{
    public const int MaximoLugares = 8;

    public Transform escritorio;

    /// <summary>Por donde camina el vendedor, adentro de las paredes.</summary>
    public Rect Piso => new Rect(-9f, -4.6f, 18f, 8.4f);
    public Vector3 Telefono => new Vector3(-7f, 2.8f, 0f);
    public Vector3 Ruleta => new Vector3(7.2f, 2.4f, 0f);
    public Vector3 Entrada => new Vector3(0f, -5.4f, 0f);
    public Vector3 Inicio => new Vector3(0f, -3.6f, 0f);

    /// <summary>Dos filas de cuatro, con pasillo entre auto y auto.</summary>
    public Vector3 Lugar(int i) => new Vector3(-4.5f + (i % 4) * 3f, i < 4 ? 1.2f : -1.6f, 0f);

    public static Salon Crear()
    {
        var salon = new GameObject("Salon").AddComponent<Salon>();
        var t = salon.transform;
        var pared = new Color(0.36f, 0.3f, 0.26f);
        Bloque(t, "Piso", new Vector3(0f, -0.4f, 0f), new Vector2(18.6f, 9.2f), new Color(0.78f, 0.76f, 0.7f), 0);
        Bloque(t, "Pared", new Vector3(0f, 4.1f, 0f), new Vector2(19.2f, 0.6f), pared, 1);
        Bloque(t, "Pared", new Vector3(-9.3f, -0.4f, 0f), new Vector2(0.6f, 9.6f), pared, 1);
        Bloque(t, "Pared", new Vector3(9.3f, -0.4f, 0f), new Vector2(0.6f, 9.6f), pared, 1);
        Bloque(t, "Entrada", salon.Entrada + new Vector3(0f, 0.6f, 0f), new Vector2(2.4f, 0.5f), new Color(0.5f, 0.2f, 0.16f), 1);

        // The desk is furniture: it blocks the walk, and a click on it calls from the phone.
        var escritorio = Bloque(t, "Escritorio", salon.Telefono, new Vector2(2.2f, 0.9f), new Color(0.5f, 0.32f, 0.18f), 3);
        escritorio.AddComponent<BoxCollider2D>().size = Vector2.one;
        escritorio.AddComponent<Mueble>();
        salon.escritorio = escritorio.transform;
        var telefono = new GameObject("Telefono");
        telefono.transform.SetParent(t, false);
        telefono.transform.position = salon.Telefono;
        var render = telefono.AddComponent<SpriteRenderer>();
        render.sprite = SpritesClasicos.Telefono();
        render.sortingOrder = 4;

        RuletaMarca.Crear(t, salon.Ruleta);
        return salon;
    }

    // Un rectángulo liso del tamaño dado, en unidades del mundo.
    static GameObject Bloque(Transform padre, string nombre, Vector3 posicion, Vector2 tamano, Color color, int orden)
    {
        var o = new GameObject(nombre);
        o.transform.SetParent(padre, false);
        o.transform.position = posicion;
        o.transform.localScale = new Vector3(tamano.x, tamano.y, 1f);
        var render = o.AddComponent<SpriteRenderer>();
        render.sprite = Sprite.Create(Sprites.Liso(color), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 1f);
        render.sortingOrder = orden;
        return o;
    }
}
