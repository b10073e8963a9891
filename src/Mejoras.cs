using UnityEngine;

public enum TipoMejora { Click, Empleado, Negocio }

/// <summary>Algo en lo que se puede gastar la plata. El nivel sube el precio por su cuenta, así no hay
/// que inventar un número por cada subida.</summary>
public class Mejora
{
    public string id;
    public string nombre;
    public string descripcion;
    public TipoMejora tipo;
    public int costoBase;
    public float crecimiento;
    public int nivelMaximo;
    public int sueldoPorNivel;

    public Mejora(string id, string nombre, string descripcion, TipoMejora tipo,
                  int costoBase, float crecimiento, int nivelMaximo, int sueldoPorNivel = 0)
    {
        this.id = id; this.nombre = nombre; this.descripcion = descripcion; this.tipo = tipo;
        this.costoBase = costoBase; this.crecimiento = crecimiento; this.nivelMaximo = nivelMaximo;
        this.sueldoPorNivel = sueldoPorNivel;
    }

    /// <summary>
    /// Price of going from nivelActual to the next level. Example: lavador at level 2 costs
    /// round(1500 × 1.8²) = 4860. With crecimiento 1 the price never changes.
    /// </summary>
    public int CostoDelNivel(int nivelActual) => Mathf.RoundToInt(costoBase * Mathf.Pow(crecimiento, nivelActual));
}

/// <summary>Todo lo que se puede comprar. Lo que trabaja solo cuesta más que lo que mejora los clicks.</summary>
public static class Mejoras
{
    /// <summary>
    /// Ids are what Buscar matches on. sueldoPorNivel is set only on the two employees.
    /// </summary>
    public static readonly Mejora[] Todas =
    {
        // Lo que ayuda al jugador a venderle de verdad a cada persona
        new Mejora("pulidora",     "Pulidora",               "Cada click prepara más el auto.",                    TipoMejora.Click,    400,  1.55f, 15),
        new Mejora("labia",        "Curso de ventas",        "Cada click de regateo sube más la oferta.",          TipoMejora.Click,    500,  1.6f,  12),
        new Mejora("agenda",       "Agenda de contactos",    "Cada llamado avanza más hacia la próxima ganga.",    TipoMejora.Click,    450,  1.6f,  12),
        new Mejora("manos",        "Manos de oro",           "Probabilidad de que un click valga triple.",         TipoMejora.Click,    800,  1.7f,  8),
        new Mejora("carisma",      "Carisma",                "Los clientes aguantan más clicks de regateo.",       TipoMejora.Click,    350,  1.5f,  10),

        // La parte que camina sola
        new Mejora("lavador",      "Lavador",                "Prepara solo el auto menos preparado del salón.",    TipoMejora.Empleado, 1500, 1.8f,  6,  80),
        new Mejora("vendedor",     "Vendedor",               "Atiende solo a los clientes que esperan y cierra la venta.", TipoMejora.Empleado, 4000, 2.0f, 4, 220),
        new Mejora("publicidad",   "Publicidad",             "Los clientes llegan más seguido.",                   TipoMejora.Negocio,  600,  1.65f, 10),
        new Mejora("salon",        "Ampliar el salón",       "Un lugar más para exhibir autos. Sube el alquiler.", TipoMejora.Negocio,  2500, 1.9f,  5),
        new Mejora("contacto",     "Contacto en la subasta", "Los autos de la subasta salen más baratos.",         TipoMejora.Negocio,  1200, 1.8f,  4),
        new Mejora("mecanico",     "Mecánico de confianza",  "Ves las fallas escondidas antes de comprar.",        TipoMejora.Negocio,  3000, 1f,    1),
    };

    public static Mejora Buscar(string id)
    {
        // First match wins. An unknown id returns null.
        foreach (var m in Todas) if (m.id == id) return m;
        return null;
    }

    // ---- Lo que cada mejora cambia, en un solo lugar --------------------------------------------

    public static float PreparacionPorClick(int nivel) => 0.02f + nivel * 0.02f;
    /// <summary>
    /// At the maximum level 12: 0.025 + 0.072 = 0.097 per click.
    /// </summary>
    public static float LabiaPorClick(int nivel) => 0.025f + nivel * 0.006f;
    public static float LlamadoPorClick(int nivel) => 0.04f + nivel * 0.015f;
    /// <summary>
    /// At the maximum level 8 for manos: 0.48.
    /// </summary>
    public static float ProbabilidadTriple(int nivel) => nivel * 0.06f;
    /// <summary>
    /// Carisma at level 10 gives 20 extra clicks.
    /// </summary>
    public static int PacienciaExtra(int nivel) => nivel * 2;

    /// <summary>
    /// Zero at level 0. At the maximum level 6: 0.072 per second.
    /// </summary>
    public static float LavadorPorSegundo(int nivel) => nivel * 0.012f;
    // Empieza cerrando el acuerdo parejo y, con las mejoras, casi siempre: si no, contratar al
    // vendedor casi no se nota y no vale lo que cuesta.
    public static float VendedorCierraAl(int nivel) => 0.84f + nivel * 0.025f;
    /// <summary>
    /// 9 s at level 0, 1.5 s less per level, reaching the 3 s floor at level 4, which is the
    /// vendedor's maximum.
    /// </summary>
    public static float VendedorTarda(int nivel) => Mathf.Max(3f, 9f - nivel * 1.5f);

    /// <summary>
    /// Each level multiplies by 0.88. At level 10 this is about 0.28.
    /// </summary>
    public static float FactorPublicidad(int nivel) => Mathf.Pow(0.88f, nivel);
    /// <summary>
    /// At the maximum level 4 for contacto: 20 % off.
    /// </summary>
    public static float DescuentoSubasta(int nivel) => nivel * 0.05f;
}
