using UnityEngine;

/// <summary>Un auto exhibido en un lugar del salón. El vendedor no lo puede atravesar, y un click lo
/// pule.</summary>
public class Auto : MonoBehaviour
{
    public DatosAuto datos;
    public int lugar;

    public bool EstaImpecable => datos.preparacion >= 1f;

    public static Auto Crear(Transform padre, DatosAuto datos, int lugar, Vector3 posicion)
    {
        var dueno = new GameObject("Auto " + lugar);
        dueno.transform.SetParent(padre, false);
        dueno.transform.position = posicion;
        var render = dueno.AddComponent<SpriteRenderer>();
        render.sprite = Sprites.Auto(datos.Modelo.carroceria, datos.Color);
        render.sortingOrder = 10;
        // The collider covers the whole sprite: it blocks the salesman and takes the clicks.
        dueno.AddComponent<BoxCollider2D>().size = render.sprite.bounds.size;
        var auto = dueno.AddComponent<Auto>();
        auto.datos = datos;
        auto.lugar = lugar;
        return auto;
    }
}
