using UnityEngine;

/// <summary>El vendedor, visto desde arriba. Camina por el salón y va hasta los autos y los muebles;
/// no puede salirse de los límites.</summary>
public class Jugador : MonoBehaviour
{
    public Rect limites;
    public float alcance = 2.3f;
    public float velocidad = 4.2f;
    const float Radio = 0.32f;

    public void Configurar()
    {
        gameObject.AddComponent<AnimadorPersona>().Configurar(
            Sprites.Gente(new Sprites.Aspecto
            {
                ropa = new Color(0.14f, 0.16f, 0.24f), piel = new Color(0.92f, 0.76f, 0.6f),
                pelo = new Color(0.2f, 0.13f, 0.08f), peinado = Sprites.Peinado.Corto, traje = true,
            }),
            15);
    }

    public bool EstaCercaDe(Vector3 punto) => Vector2.Distance(transform.position, punto) <= alcance;

    // Adónde tiene que ir y qué hacer cuando llega. Así el click en el piso y las teclas usan lo mismo.
    Vector3? destino;
    System.Action alLlegar;
    Vector3 puntoObjetivo;

    public void IrHacia(Vector3 punto, System.Action accion)
    {
        // Already within reach: the action runs now and any pending walk is dropped, so nothing is
        // left queued for Update.
        if (EstaCercaDe(punto)) { destino = null; alLlegar = null; accion?.Invoke(); return; }
        destino = punto;
        puntoObjetivo = punto;
        alLlegar = accion;
    }

    public void Detener() { destino = null; alLlegar = null; }

    void Update()
    {
        var teclas = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        Vector2 paso;
        if (teclas.sqrMagnitude > 0.01f)
        {
            // Any arrow or axis input cancels a click walk together with its pending action.
            Detener();
            paso = teclas.normalized;
        }
        else if (destino.HasValue)
        {
            // The action is copied before Detener clears it, so it can call IrHacia itself and set
            // a new target without that being erased.
            if (EstaCercaDe(puntoObjetivo)) { var a = alLlegar; Detener(); a?.Invoke(); return; }
            paso = ((Vector2)(destino.Value - transform.position)).normalized;
        }
        else return;

        Mover(paso * velocidad * Time.deltaTime);

        // Mira para donde camina.
        float ang = Mathf.Atan2(paso.y, paso.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, ang);
    }

    /// <summary>
    /// The circle of radius Radio must never leave limites; the clamp is applied after the
    /// collision tests.
    /// </summary>
    void Mover(Vector2 paso)
    {
        var posicion = transform.position;
        // Probar cada eje por separado: si no, se clava contra una pared en diagonal.
        var x = posicion + new Vector3(paso.x, 0, 0);
        if (EstaLibre(x)) posicion = x;
        var y = posicion + new Vector3(0, paso.y, 0);
        if (EstaLibre(y)) posicion = y;
        posicion.x = Mathf.Clamp(posicion.x, limites.xMin + Radio, limites.xMax - Radio);
        posicion.y = Mathf.Clamp(posicion.y, limites.yMin + Radio, limites.yMax - Radio);
        transform.position = posicion;
    }

    /// <summary>
    /// Blocked only by colliders that carry Auto or Mueble; any other collider is walked through.
    /// </summary>
    bool EstaLibre(Vector3 punto)
    {
        // Solo bloquean los autos y los muebles.
        foreach (var col in Physics2D.OverlapCircleAll(punto, Radio))
            if (col.GetComponent<Auto>() != null || col.GetComponent<Mueble>() != null) return false;
        return true;
    }
}
