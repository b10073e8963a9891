using UnityEngine;

/// <summary>Cómo le cae la oferta al cliente: cuanto más cerca de su techo, más duda.</summary>
public enum Humor { Tranquilo, Dudando, AlLimite }

/// <summary>Alguien que entra por un auto del salón, espera a que lo atiendan, regatea y se va, con
/// el auto o sin él.</summary>
public class Cliente : MonoBehaviour
{
    const float Velocidad = 2.6f;
    // Se para adelante del auto, un poco más abajo.
    static readonly Vector3 AlLadoDelAuto = new Vector3(0f, -0.95f, 0f);

    static readonly string[] Nombres =
    {
        "Don Carlos", "Marta", "El Tano", "Sofía", "Beto", "Doña Rosa", "Julián", "La Colo", "Ramiro", "Pato",
    };

    public string nombre;
    public Auto autoDeseado;
    public int oferta;
    public int paciencia, pacienciaInicial;
    public float esperaRestante, esperaInicial;
    public bool enManosDelVendedor;

    // Lo que está dispuesto a pagar, como parte de lo que el auto parece valer: si lo pulís mientras
    // espera, su techo sube con el auto.
    float bolsillo;
    Vector3 destino;
    bool llego, yendose;

    public int Techo => Mathf.RoundToInt(autoDeseado.datos.ValorAparente * bolsillo);
    public bool SeEstaYendo => yendose;
    public bool EstaRegateando => !yendose && Juego.Instancia.clienteActivo == this;
    public bool EstaEsperando => llego && !yendose && !EstaRegateando;

    public Humor HumorActual
    {
        get
        {
            float cerca = (float)oferta / Techo;
            return cerca >= 1f ? Humor.AlLimite : cerca >= 0.9f ? Humor.Dudando : Humor.Tranquilo;
        }
    }

    /// <summary>Un cliente nuevo en la entrada, que viene por ese auto. La fama (0 a 100) trae
    /// clientes con más plata y más paciencia.</summary>
    public static Cliente Crear(Vector3 entrada, Auto auto, float reputacion, int pacienciaExtra)
    {
        string nombre = Nombres[Random.Range(0, Nombres.Length)];
        var dueno = new GameObject("Cliente " + nombre);
        dueno.transform.position = entrada;
        dueno.AddComponent<CircleCollider2D>().radius = 0.4f;
        var cliente = dueno.AddComponent<Cliente>();
        float fama = reputacion / 100f;
        cliente.nombre = nombre;
        cliente.autoDeseado = auto;
        cliente.bolsillo = Random.Range(0.9f, 1.05f) * (0.9f + 0.2f * fama);
        cliente.oferta = Mathf.RoundToInt(cliente.Techo * Random.Range(0.7f, 0.8f));
        cliente.pacienciaInicial = cliente.paciencia = 8 + Mathf.RoundToInt(6f * fama) + pacienciaExtra;
        cliente.esperaInicial = cliente.esperaRestante = 25f + 15f * fama;
        cliente.destino = auto.transform.position + AlLadoDelAuto;

        var aspecto = new Sprites.Aspecto
        {
            ropa = new Color(Random.value, Random.value, Random.value),
            piel = Color.Lerp(new Color(0.98f, 0.84f, 0.7f), new Color(0.45f, 0.3f, 0.2f), Random.value),
            pelo = Color.Lerp(new Color(0.1f, 0.07f, 0.05f), new Color(0.85f, 0.7f, 0.4f), Random.value),
            peinado = (Sprites.Peinado)Random.Range(0, System.Enum.GetValues(typeof(Sprites.Peinado)).Length),
        };
        dueno.AddComponent<AnimadorPersona>().Configurar(Sprites.Gente(aspecto), 14);
        return cliente;
    }

    /// <summary>Se va caminando hasta la entrada y desaparece.</summary>
    public void Irse()
    {
        yendose = true;
        enManosDelVendedor = false;
        destino = Juego.Instancia.salon.Entrada;
    }

    void Update()
    {
        var antes = transform.position;
        transform.position = Vector3.MoveTowards(antes, destino, Velocidad * Time.deltaTime);
        var paso = transform.position - antes;
        if (paso.sqrMagnitude > 0f) transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(paso.y, paso.x) * Mathf.Rad2Deg);
        bool alli = transform.position == destino;

        if (yendose)
        {
            if (alli) Destroy(gameObject);
            return;
        }
        if (alli) llego = true;
        // Con el vendedor o regateando con vos, no se impacienta.
        if (!EstaEsperando || enManosDelVendedor) return;
        esperaRestante -= Time.deltaTime;
        if (esperaRestante > 0f) return;
        Juego.Instancia.Avisar(nombre + " se aburrió de esperar y se fue.", Juego.ColorNeutro);
        Irse();
    }
}
