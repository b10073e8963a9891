using UnityEngine;

public enum Carroceria { Sedan, Hatchback, Pickup, Deportivo }

/// <summary>Un modelo de auto: cómo se llama, qué carrocería tiene, lo que vale nuevo y desde qué
/// nivel de la agencia aparece en la subasta.</summary>
public class Modelo
{
    public string nombre;
    public Carroceria carroceria;
    public int precioBase;
    public int nivelMinimo;

    public Modelo(string nombre, Carroceria carroceria, int precioBase, int nivelMinimo)
    {
        this.nombre = nombre; this.carroceria = carroceria;
        this.precioBase = precioBase; this.nivelMinimo = nivelMinimo;
    }
}

/// <summary>Los datos fijos del juego: plata, niveles de la agencia, colores y modelos de autos.</summary>
public static class Catalogo
{
    /// <summary>"$5.000", "-$1.200": punto de miles y sin decimales.</summary>
    public static string Plata(long monto)
    {
        string cifras = System.Math.Abs(monto).ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
        return (monto < 0 ? "-$" : "$") + cifras.Replace(',', '.');
    }

    public static readonly string[] NombreNivel =
    {
        "Garaje de barrio", "Playa de autos", "Agencia", "Concesionaria", "Imperio automotor", "Leyenda del rubro",
    };

    // Lo que hay que haber vendido en total para llegar a cada nivel.
    public static readonly long[] UmbralNivel = { 0, 15000, 60000, 200000, 600000, 1500000 };

    public static int NivelPorGanancia(long totalVentas)
    {
        int nivel = 0;
        for (int i = 1; i < UmbralNivel.Length; i++)
            if (totalVentas >= UmbralNivel[i]) nivel = i;
        return nivel;
    }

    // El primero es el del deportivo del logo.
    public static readonly Color[] ColoresAuto =
    {
        new Color(0.85f, 0.16f, 0.14f), new Color(0.18f, 0.36f, 0.78f), new Color(0.93f, 0.93f, 0.9f),
        new Color(0.66f, 0.68f, 0.72f), new Color(0.16f, 0.16f, 0.19f), new Color(0.18f, 0.55f, 0.3f),
        new Color(0.96f, 0.78f, 0.16f), new Color(0.5f, 0.1f, 0.16f),
    };

    public static readonly string[] NombresColor =
    {
        "rojo", "azul", "blanco", "gris plata", "negro", "verde", "amarillo", "bordó",
    };

    // El primero es el sedán gastado con el que se arranca.
    public static readonly Modelo[] Modelos =
    {
        new Modelo("Sedán Familiar", Carroceria.Sedan, 4500, 0),
        new Modelo("Compacto Urbano", Carroceria.Hatchback, 5200, 0),
        new Modelo("Rural Gaucha", Carroceria.Pickup, 7800, 0),
        new Modelo("Hatch Picante", Carroceria.Hatchback, 11000, 1),
        new Modelo("Sedán Ejecutivo", Carroceria.Sedan, 16000, 1),
        new Modelo("Chata Laburante", Carroceria.Pickup, 22000, 2),
        new Modelo("Coupé Rayo", Carroceria.Deportivo, 32000, 2),
        new Modelo("Doble Cabina Full", Carroceria.Pickup, 45000, 3),
        new Modelo("Sedán de Lujo", Carroceria.Sedan, 62000, 4),
        new Modelo("Gran Turismo", Carroceria.Deportivo, 85000, 5),
        new Modelo("Superdeportivo Cóndor", Carroceria.Deportivo, 120000, 5),
    };

    /// <summary>Lo que vale un auto: un 35% del precio base hecho pelota y el 100% impecable de
    /// estado, hasta un 30% más bien preparado y un 40% menos si tiene una falla.</summary>
    public static int Valor(Modelo m, float estado, float preparacion, bool conFalla)
    {
        float valor = m.precioBase * (0.35f + 0.65f * Mathf.Clamp01(estado)) * (1f + 0.3f * Mathf.Clamp01(preparacion));
        return Mathf.RoundToInt(conFalla ? valor * 0.6f : valor);
    }
}
