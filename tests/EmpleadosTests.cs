/*
 * Plays whole games through Motor to check employees, agency levels, upgrades and sound effects.
 * Each test starts a new game through ConJuego, sets plata and other fields directly, advances
 * simulated time with Motor.Segundos or Motor.Cuadros, and checks the game state and the texts
 * Motor finds drawn.
 */
using UnityEngine;
using Xunit;

public class EmpleadosTests : ConJuego
{
    [Fact]
    public void ElLavadorPuleSoloElAutoMenosPreparado()
    {
        PartidaNueva();
        J.plata = 100000;
        // Comprar and ComprarMejora give null when the purchase goes through.
        Assert.Null(J.Comprar(J.subasta[0]));
        J.autosEnLugar[0].datos.preparacion = 0.5f;
        Assert.Null(J.ComprarMejora(Mejoras.Buscar("lavador")));
        Motor.Segundos(10f);
        // Ten seconds of the lavador's work go to the less prepared car: the first, fixed at 0.5,
        // must not change, and the bought one must end near 0.12.
        Assert.Equal(0.5f, J.autosEnLugar[0].datos.preparacion);
        Assert.Equal(0.12f, J.autosEnLugar[1].datos.preparacion, 2);
    }

    [Fact]
    public void ElVendedorAtiendeYCierraAlPorcentajeDelTecho()
    {
        PartidaNueva();
        // Exactly the vendedor's price, so plata is 0 after buying him and afterwards equals the
        // sale alone.
        J.plata = 4000;
        Assert.Null(J.ComprarMejora(Mejoras.Buscar("vendedor")));
        var c = EsperarCliente();
        Motor.Cuadros(1);
        Assert.True(c.enManosDelVendedor);
        Assert.True(Motor.Hay("con vendedor"));
        int techo = c.Techo;
        Motor.Segundos(Mejoras.VendedorTarda(1) + 0.1f);
        Assert.Equal(1, J.autosVendidos);
        // The vendedor closes at his fraction of the client's Techo, rounded to a whole amount.
        Assert.Equal(Mathf.RoundToInt(techo * Mejoras.VendedorCierraAl(1)), J.plata);
    }

    [Fact]
    public void LosSueldosSeSumanAlGastoYSePaganCadaSemana()
    {
        PartidaNueva();
        J.plata = 1500 + 4000 + 10000;
        J.ComprarMejora(Mejoras.Buscar("lavador"));
        J.ComprarMejora(Mejoras.Buscar("vendedor"));
        // The base weekly cost of 400 plus the two wages, 700 in all.
        Assert.Equal(400 + 80 + 220, J.GastoSemanal);
        J.autosEnLugar[0].datos.preparacion = 0f;
        J.tiempoSemana = 89.9f;
        // 89.9 plus 0.2 seconds crosses the end of the 90-second week once, charging 700 from the
        // 10000 left after both purchases.
        Motor.Segundos(0.2f);
        Assert.Equal(10000 - 700, J.plata);
    }

    [Fact]
    public void ElAutoConFallaVuelveYElMecanicoLaMuestra()
    {
        PartidaNueva();
        J.autosEnLugar[0].datos.tieneFalla = true;
        var c = EsperarCliente();
        ClickEn(c.transform.position);
        Motor.Tecla(KeyCode.Space);
        long cobrado = J.plata - 5000;
        float fama = J.reputacion;
        Motor.Segundos(21f);
        // Half of what was paid goes back, halved as a long: a sale of 3001 leaves 5000 + 3001 -
        // 1500 = 6501.
        Assert.Equal(5000 + cobrado - cobrado / 2, J.plata);
        Assert.True(J.reputacion < fama);
        Assert.True(Motor.Hay("furioso"));

        J.plata = 10000;
        Motor.Tecla(KeyCode.B);
        Assert.True(Motor.Hay("¿falla? no sabés"));
        J.ComprarMejora(Mejoras.Buscar("mecanico"));
        J.subasta[0].auto.tieneFalla = true;
        Motor.Cuadros(1);
        // With the mecanico, one frame after marking the first auction car faulty, the auction
        // shows the warning.
        Assert.True(Motor.Hay("¡OJO! TIENE UNA FALLA"));
    }
}

public class NivelesTests : ConJuego
{
    // Vende el auto del salón a un cliente que paga lo que haga falta para llegar a esa facturación.
    void VenderHasta(long total)
    {
        var c = EsperarCliente();
        ClickEn(c.transform.position);
        // The gap between the target and totalVentas, so this single sale brings totalVentas to
        // exactly total.
        c.oferta = (int)(total - J.totalVentas);
        Motor.Tecla(KeyCode.Space);
        Motor.Cuadros(1);
    }

    [Fact]
    public void LasVentasSubenElNivelYLaLeyendaSeFestejaUnaVez()
    {
        PartidaNueva();
        VenderHasta(Catalogo.UmbralNivel[1]);
        Assert.Equal(1, J.NivelAgencia);
        Assert.True(Motor.Hay("Ahora sos " + Catalogo.NombreNivel[1]));
        if (Juego.EsDemo) return;

        J.plata = 1000000;
        // A second car to sell, since the previous sale emptied the showroom.
        J.Comprar(J.subasta[0]);
        VenderHasta(Catalogo.UmbralNivel[Catalogo.UmbralNivel.Length - 1]);
        Assert.True(J.festejoLeyenda);
        Assert.True(Motor.Hay("¡SOS LA LEYENDA DEL RUBRO!"));
        Motor.Boton("SEGUIR JUGANDO");
        Motor.Cuadros(1);
        Assert.False(J.festejoLeyenda);
    }

    [Fact]
    [Trait("Categoria", "Demo")]
    public void LaDemoTerminaAlLlegarAAgenciaTambienAlVolver()
    {
        PartidaNueva();
        VenderHasta(Catalogo.UmbralNivel[2]);
        // Reaching UmbralNivel[2] ends the game only in the demo; either way the flag must survive
        // saving and starting again on the same preferences file.
        Assert.Equal(Juego.EsDemo, J.demoTerminada);
        Assert.Equal(Juego.EsDemo, Motor.Hay("¡Felicitaciones! Terminaste la demo."));
        J.Guardar();

        Arrancar();
        Motor.Boton("CONTINUAR");
        Motor.Cuadros(1);
        Assert.Equal(Juego.EsDemo, J.demoTerminada);
        if (!Juego.EsDemo) return;
        Motor.Boton("SALIR");
        Assert.True(Motor.Cerrado);
    }
}

public class MejorasTests : ConJuego
{
    [Fact]
    public void ComprarMejoraSubeElPrecioHastaElMaximoYDiceElMotivo()
    {
        PartidaNueva();
        Motor.Tecla(KeyCode.M);
        Assert.True(Motor.Hay("EMPLEADOS (cobran sueldo)"));
        // Rects of the drawn buttons, keyed by "mejora_" plus the upgrade id; clicks go to their
        // centres.
        Rect boton = J.interfaz.botones["mejora_pulidora"];
        Motor.Click(boton.center.x, boton.center.y);
        Assert.Equal(1, J.Nivel("pulidora"));
        Assert.Equal(5000 - 400, J.plata);
        Assert.True(Motor.Hay(Catalogo.Plata(Mejoras.Buscar("pulidora").CostoDelNivel(1))));

        // El mecánico está al final de la lista: hay que bajar con la rueda.
        Motor.Rueda(boton.center.x, boton.center.y, 30f);
        // Read again after scrolling, because the button has moved.
        boton = J.interfaz.botones["mejora_mecanico"];
        J.plata = 2000;
        Motor.Click(boton.center.x, boton.center.y);
        Assert.True(Motor.Hay("No te alcanza"));
        J.plata = 10000;
        Motor.Click(boton.center.x, boton.center.y);
        // The second click finds the mecanico at its maximum level, so only one payment of 3000 is
        // made and 7000 is left.
        Motor.Click(boton.center.x, boton.center.y);
        Assert.Equal(1, J.Nivel("mecanico"));
        Assert.Equal(7000, J.plata);
        Assert.True(Motor.Hay("AL MÁXIMO"));
        Assert.True(Motor.Hay("ya está al máximo"));
    }

    [Fact]
    public void CadaMejoraCambiaLoQueDice()
    {
        PartidaNueva();
        J.plata = 100000;
        var subasta = J.subasta[0];
        int precio = subasta.precio;
        foreach (var id in new[] { "pulidora", "agenda", "labia", "carisma", "salon", "contacto", "publicidad" })
            Assert.Null(J.ComprarMejora(Mejoras.Buscar(id)));
        // Among the seven upgrades, one raises the places to 4 and one adds 300 to the base weekly
        // 400.
        Assert.Equal(4, J.Lugares);
        Assert.Equal(400 + 300, J.GastoSemanal);

        var auto = J.autosEnLugar[0];
        ClickEn(auto.transform.position);
        Assert.Equal(Mejoras.PreparacionPorClick(1), auto.datos.preparacion, 3);
        ClickEn(J.salon.Telefono);
        Assert.Equal(Mejoras.LlamadoPorClick(1), J.progresoLlamado, 3);
        J.RenovarSubastaPagando();
        // After a paid renewal the first car's price must be at most 0.8 × 0.95 of its unprepared
        // value, plus 1 for rounding.
        Assert.True(J.subasta[0].precio <= Catalogo.Valor(J.subasta[0].auto.Modelo, J.subasta[0].auto.estado, 0f, false) * 0.8f * 0.95f + 1);

        var c = EsperarCliente();
        Assert.True(c.pacienciaInicial >= 8 + Mejoras.PacienciaExtra(1));
        ClickEn(c.transform.position);
        int oferta = c.oferta;
        ClickEn(c.transform.position, 0.05f);
        // One haggle raises the offer by LabiaPorClick(1) of the car's apparent value, rounded,
        // but never past Techo.
        Assert.Equal(Mathf.Min(c.Techo, oferta + Mathf.RoundToInt(auto.datos.ValorAparente * Mejoras.LabiaPorClick(1))), c.oferta);
    }
}

public class SonidoTests : ConJuego
{
    [Fact]
    public void LosEfectosSuenanDesdeSuClipSoloSiEstanPrendidos()
    {
        PartidaNueva();
        Assert.True(Object.FindObjectOfType<AudioSource>().isPlaying);
        var auto = J.autosEnLugar[0];
        // Standing 1.2 below the car lets the click act without walking, so the sound can be
        // checked with no wait.
        J.jugador.transform.position = auto.transform.position + new Vector3(0f, -1.2f, 0f);
        ClickEn(auto.transform.position, 0f);
        AudioSource efectos = null;
        // The effects source is the one on the GameObject named Sonidos.
        foreach (var f in Object.FindObjectsOfType<AudioSource>()) if (f.gameObject.name == "Sonidos") efectos = f;
        Assert.True(efectos.isPlaying);

        Sonidos.Encendidos = false;
        // The wait lets the first effect run out, since isPlaying stays true while any one-shot
        // has time left.
        Motor.Segundos(1f);
        ClickEn(auto.transform.position, 0f);
        Assert.False(efectos.isPlaying);
    }
}
