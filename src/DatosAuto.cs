using UnityEngine;

/// <summary>Un auto en particular. Se guarda con JsonUtility, que solo guarda campos: por eso el
/// modelo y el color van como índices del Catalogo.</summary>
[System.Serializable]
public class DatosAuto
{
    public int modelo;
    public int color;
    public float estado;
    public int kilometros;
    public bool tieneFalla;
    public float preparacion;
    public int precioCompra;

    public Modelo Modelo => Catalogo.Modelos[modelo];
    public Color Color => Catalogo.ColoresAuto[color];
    public string NombreColor => Catalogo.NombresColor[color];
    // Lo que parece valer: la falla no se ve.
    public int ValorAparente => Catalogo.Valor(Modelo, estado, preparacion, false);
    public string Descripcion => Modelo.nombre + " " + NombreColor;
}

/// <summary>Un auto en la subasta, con su precio.</summary>
public class OfertaSubasta
{
    public DatosAuto auto;
    public int precio;
    public bool esGanga;
}
