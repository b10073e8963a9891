using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Arranca el juego como lo haría Unity, con las preferencias en un archivo temporal.</summary>
public abstract class ConJuego : IDisposable
{
    protected readonly string preferencias = Path.Combine(Path.GetTempPath(), "agencia-" + Guid.NewGuid() + ".json");
    protected static Juego J => Juego.Instancia;

    protected void Arrancar()
    {
        Motor.Arrancar(typeof(Juego).Assembly, preferencias);
        Motor.Cuadros(2);
    }

    protected void PartidaNueva()
    {
        Arrancar();
        Assert.True(Motor.Boton("NUEVA PARTIDA"));
        Motor.Cuadros(2);
    }

    /// <summary>Clickea lo que está en ese punto del mundo y espera a que el vendedor llegue.</summary>
    protected static void ClickEn(Vector3 mundo, float espera = 3f)
    {
        var p = J.camara.WorldToScreenPoint(mundo);
        Motor.Click(p.x, Screen.height - p.y);
        Motor.Segundos(espera);
    }

    /// <summary>Espera hasta que llegue un cliente y se pare al lado de su auto.</summary>
    protected static Cliente EsperarCliente()
    {
        for (int i = 0; i < 120 && (J.clientes.Count == 0 || !J.clientes[0].EstaEsperando); i++) Motor.Segundos(0.5f);
        Assert.True(J.clientes[0].EstaEsperando);
        return J.clientes[0];
    }

    public void Dispose() => File.Delete(preferencias);
}
