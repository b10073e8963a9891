using UnityEngine;

/// <summary>Muestra a una persona con sus cuadros de caminar: mientras se mueve pasa de un cuadro al
/// otro, y quieta se queda en el primero.</summary>
public class AnimadorPersona : MonoBehaviour
{
    const float CuadrosPorUnidad = 4f;

    Sprite[] cuadros;
    SpriteRenderer render;
    Vector3 anterior;
    float recorrido;

    public void Configurar(Sprite[] cuadros, int orden)
    {
        this.cuadros = cuadros;
        render = gameObject.AddComponent<SpriteRenderer>();
        render.sprite = cuadros[0];
        render.sortingOrder = orden;
        anterior = transform.position;
    }

    void Update()
    {
        if (cuadros == null) return;
        float movido = Vector3.Distance(transform.position, anterior);
        anterior = transform.position;
        // The frame follows the distance walked, so a faster walk steps faster.
        recorrido = movido > 0f ? recorrido + movido * CuadrosPorUnidad : 0f;
        render.sprite = cuadros[Mathf.FloorToInt(recorrido) % cuadros.Length];
    }
}
