/*
 * Plays the game through Motor as a player would, to check the main menu, saving and continuing,
 * the options, walking and collisions in the showroom, polishing, the phone, the auction, clients
 * and haggling, the weekly charge, bankruptcy, pause and the roulette. Each test gets its own
 * preferences file from ConJuego, so it starts with no saved game, and calling Arrancar again
 * later reloads what the game saved there.
 */
using UnityEngine;
using Xunit;

public class MenuTests : ConJuego
{
    [Fact]
    public void ElMenuOfreceContinuarSoloConPartidaGuardada()
    {
        Arrancar();
        // The preferences file is new for this test, so there is no saved game and CONTINUAR must
        // be missing.
        Assert.True(J.enMenu);
        Assert.True(Motor.Hay("NUEVA PARTIDA"));
        Assert.False(Motor.Hay("CONTINUAR"));

        PartidaNueva();
        J.plata = 7300;
        Motor.Tecla(KeyCode.Escape);
        Assert.True(Motor.Boton("MENÚ PRINCIPAL"));
        Motor.Cuadros(2);
        Assert.True(Motor.Hay("CONTINUAR"));
        // The menu's line for the game formats plata with Catalogo.Plata.
        Assert.True(Motor.Hay("Garaje de barrio  ·  $7.300  ·  semana 1  ·  0 vendidos"));
    }

    [Fact]
    public void LaPartidaNuevaArrancaConCincoMilYUnSedanYPreguntaSiPisaOtra()
    {
        PartidaNueva();
        Assert.False(J.enMenu);
        Assert.Equal(5000, J.plata);
        Assert.Equal(1, J.semana);
        Assert.Equal(1, J.AutosEnSalon);
        Assert.Equal(Carroceria.Sedan, J.autosEnLugar[0].datos.Modelo.carroceria);
        Assert.True(Motor.Hay("$5.000"));

        J.plata = 9000;
        J.VolverAlMenu();
        Motor.Cuadros(2);
        // With a game already going, NUEVA PARTIDA first asks for confirmation and keeps the menu
        // open.
        Motor.Boton("NUEVA PARTIDA");
        Motor.Cuadros(2);
        Assert.True(J.enMenu);
        Assert.True(Motor.Hay("¿Empezar una agencia nueva?"));
        Motor.Boton("SÍ, EMPEZAR DE CERO");
        Motor.Cuadros(2);
        Assert.Equal(5000, J.plata);
    }

    [Fact]
    public void ContinuarDevuelveLaAgenciaComoEstaba()
    {
        PartidaNueva();
        J.plata = 20000;
        Assert.Null(J.ComprarMejora(Mejoras.Buscar("pulidora")));
        Assert.Null(J.Comprar(J.subasta[0]));
        var comprado = J.autosEnLugar[1].datos.Descripcion;
        Motor.Tecla(KeyCode.Escape);
        Motor.Boton("SALIR DEL JUEGO");
        // Arrancar below starts again on the same preferences file, so CONTINUAR must bring back
        // the upgrade and both cars.
        Assert.True(Motor.Cerrado);

        Arrancar();
        Motor.Boton("CONTINUAR");
        Motor.Cuadros(2);
        Assert.False(J.enMenu);
        // Minus the 400 paid for the pulidora and the bought car's purchase price.
        Assert.Equal(20000 - 400 - J.autosEnLugar[1].datos.precioCompra, J.plata);
        Assert.Equal(1, J.Nivel("pulidora"));
        Assert.Equal(2, J.AutosEnSalon);
        Assert.Equal(comprado, J.autosEnLugar[1].datos.Descripcion);
    }

    [Fact]
    public void LaGuiaYLasOpcionesSeAbrenYRecuerdan()
    {
        PartidaNueva();
        J.VolverAlMenu();
        Motor.Cuadros(2);
        Motor.Boton("CÓMO SE JUEGA");
        Motor.Cuadros(1);
        Assert.True(Motor.Hay("Arrancás con un garaje de barrio"));
        Motor.Tecla(KeyCode.Escape);

        Motor.Boton("OPCIONES");
        Motor.Cuadros(1);
        Assert.True(Motor.Hay("Pantalla completa"));
        var opciones = Motor.Dibujados;
        // Los cinco botones de la columna, en orden: pantalla, música, efectos, ayudas, partida.
        var botones = new System.Collections.Generic.List<Rect>();
        // Motor.Dibujados gives the drawn elements with type, text and rect; only the option
        // buttons carry these captions.
        foreach (var d in opciones) if (d.tipo == "Button" && (d.texto == "SÍ" || d.texto == "NO" || d.texto == "BORRAR")) botones.Add(d.rect);
        Assert.Equal(5, botones.Count);
        // Clicking the first four turns fullscreen on and music, effects and hints off; the hints
        // setting is kept as agencia_ayudas in PlayerPrefs.
        foreach (var r in botones.GetRange(0, 4)) { Motor.Click(r.center.x, r.center.y); }
        Assert.True(Screen.fullScreen);
        Assert.False(Musica.Encendida);
        Assert.False(Sonidos.Encendidos);
        Assert.Equal(0, PlayerPrefs.GetInt("agencia_ayudas", 1));

        Motor.Click(botones[4].center.x, botones[4].center.y);
        // Deleting the saved game asks for confirmation first.
        Motor.Boton("SÍ, BORRAR");
        Motor.Cuadros(1);
        Assert.False(J.HayPartidaGuardada);
        Assert.True(Motor.Hay("NO HAY"));
    }
}

public class SalonTests : ConJuego
{
    [Fact]
    public void ElVendedorCaminaConTeclasYClicksSinSalirseNiAtravesarAutos()
    {
        PartidaNueva();
        var v = J.jugador.transform;
        var inicio = v.position;
        Motor.Mantener(KeyCode.D, 0.5f);
        // Half a second holding D must carry him more than 1.5 units right, and the same time on
        // the left arrow must bring him back within 0.1.
        Assert.True(v.position.x > inicio.x + 1.5f);
        Motor.Mantener(KeyCode.LeftArrow, 0.5f);
        Assert.True(Mathf.Abs(v.position.x - inicio.x) < 0.1f);

        // Al piso: camina hasta ahí.
        ClickEn(new Vector3(-6f, -3f, 0f), 0.5f);
        Assert.True(v.position.x < inicio.x - 1f);

        // Las paredes y los autos lo frenan.
        Motor.Mantener(KeyCode.S, 3f);
        Assert.True(v.position.y >= J.salon.Piso.yMin);
        // From 1.5 below parking place 0, two seconds walking up must leave him still 0.3 short of
        // the car; the same holds for the phone.
        v.position = J.salon.Lugar(0) + new Vector3(0f, -1.5f, 0f);
        Motor.Mantener(KeyCode.W, 2f);
        Assert.True(v.position.y < J.salon.Lugar(0).y - 0.3f);
        v.position = J.salon.Telefono + new Vector3(0f, -1.5f, 0f);
        Motor.Mantener(KeyCode.UpArrow, 2f);
        Assert.True(v.position.y < J.salon.Telefono.y - 0.3f);
    }

    [Fact]
    public void PulirSubeLaPreparacionYElValorYAVecesTriple()
    {
        PartidaNueva();
        var auto = J.autosEnLugar[0];
        int valor = auto.datos.ValorAparente;
        ClickEn(auto.transform.position);
        // One polish click adds 0.02 of preparation.
        Assert.Equal(0.02f, auto.datos.preparacion, 3);
        Assert.True(auto.datos.ValorAparente > valor);
        Assert.True(Motor.Hay(Catalogo.Plata(auto.datos.ValorAparente)));

        J.plata = 100000;
        // Up to eight levels of manos, as many as can be bought; failures are not checked.
        for (int i = 0; i < 8; i++) J.ComprarMejora(Mejoras.Buscar("manos"));
        float antes = auto.datos.preparacion;
        for (int i = 0; i < 10; i++) ClickEn(auto.transform.position, 0.1f);
        // Diez clicks de 2% con casi la mitad triples: bastante más que 20%.
        Assert.True(auto.datos.preparacion - antes > 0.25f);
    }

    [Fact]
    public void ElTelefonoLlenaLaBarraYLlenaTraeUnaGanga()
    {
        PartidaNueva();
        ClickEn(J.salon.Telefono);
        // Each call adds 0.04, so at most 24 more clicks, 25 in all, reach 1.0 and fill the bar.
        Assert.Equal(0.04f, J.progresoLlamado, 3);
        for (int i = 0; i < 24 && J.ganga == null; i++) ClickEn(J.salon.Telefono, 0.1f);
        Assert.NotNull(J.ganga);
        Assert.True(J.ganga.esGanga);
        // A ganga costs half the car's value with no preparation, rounded.
        Assert.Equal(Mathf.RoundToInt(Catalogo.Valor(J.ganga.auto.Modelo, J.ganga.auto.estado, 0f, false) * 0.5f), J.ganga.precio);
        Motor.Tecla(KeyCode.B);
        Assert.True(Motor.Hay("¡GANGA!"));
    }

    [Fact]
    public void LaSubastaVendeCobraRenuevaYDiceQueFalta()
    {
        PartidaNueva();
        Motor.Tecla(KeyCode.B);
        Assert.True(Motor.Hay("SUBASTA DE AUTOS USADOS") || Motor.Hay("Nuevos autos en"));
        var primera = J.subasta[0];
        J.plata = primera.precio + 100;
        Assert.True(Motor.Boton("COMPRAR"));
        // plata was the price plus 100, so exactly 100 is left.
        Assert.Equal(100, J.plata);
        Assert.Equal(2, J.AutosEnSalon);
        // The same car data object moves from the auction to the showroom.
        Assert.Same(primera.auto, J.autosEnLugar[1].datos);

        // Sin plata, y sin lugar: el motivo en pantalla.
        Motor.Boton("COMPRAR");
        Assert.True(Motor.Hay("No te alcanza"));
        J.plata = 1000000;
        Motor.Boton("COMPRAR");
        Motor.Boton("COMPRAR");
        // Of the two clicks with 1000000 only one can buy, since the showroom holds 3; then
        // Comprar gives a reason starting with "No hay lugar".
        Assert.Equal(3, J.AutosEnSalon);
        Assert.StartsWith("No hay lugar", J.Comprar(J.subasta[0]));

        var vieja = J.subasta[0];
        Motor.Boton("RENOVAR YA");
        Assert.NotSame(vieja, J.subasta[0]);
        J.plata = 10;
        // With 10 the paid renewal is refused and its reason is drawn.
        Motor.Boton("RENOVAR YA");
        Assert.True(Motor.Hay("No te alcanza para renovar."));
        vieja = J.subasta[0];
        // Waiting out the timer renews the auction without paying.
        Motor.Segundos(J.SegundosParaNuevaSubasta + 0.1f);
        Assert.NotSame(vieja, J.subasta[0]);
    }
}

public class ClientesTests : ConJuego
{
    [Fact]
    public void ElClienteLlegaEsperaYSeAburre()
    {
        PartidaNueva();
        var c = EsperarCliente();
        // The first client wants the car in place 0, the only one in the showroom.
        Assert.Same(J.autosEnLugar[0], c.autoDeseado);
        Assert.True(Motor.Hay(c.nombre));
        Motor.Segundos(c.esperaRestante + 0.2f);
        // c is also checked against null, in case the client is already gone.
        Assert.True(c == null || c.SeEstaYendo);
        Assert.True(Motor.Hay("se aburrió"));
    }

    [Fact]
    public void RegatearSubeLaOfertaYSeVendeConElBotonOElEspacio()
    {
        PartidaNueva();
        var c = EsperarCliente();
        ClickEn(c.transform.position);
        Assert.Same(c, J.clienteActivo);
        Assert.True(Motor.Hay("quiere el"));
        int oferta = c.oferta;
        ClickEn(c.transform.position, 0.1f);
        Assert.True(c.oferta > oferta);
        // Each haggle click raises the offer and costs one point of paciencia.
        Assert.Equal(c.pacienciaInicial - 1, c.paciencia);

        Motor.Tecla(KeyCode.Space);
        // Space sells at the current offer, emptying the showroom and clearing clienteActivo.
        Assert.Equal(5000 + c.oferta, J.plata);
        Assert.Equal(1, J.autosVendidos);
        Assert.Equal(0, J.AutosEnSalon);
        Assert.Null(J.clienteActivo);
    }

    [Fact]
    public void ConQSeVaYAlPasarseDelTechoSeVaEnojado()
    {
        PartidaNueva();
        var c = EsperarCliente();
        ClickEn(c.transform.position);
        Motor.Tecla(KeyCode.Q);
        Assert.True(c.SeEstaYendo);
        // Sending the client off with Q earns nothing.
        Assert.Equal(0, J.plata - 5000);

        Motor.Segundos(5f);
        c = EsperarCliente();
        ClickEn(c.transform.position);
        float fama = J.reputacion;
        while (c.HumorActual != Humor.AlLimite && c.paciencia > 0) ClickEn(c.transform.position, 0.05f);
        Assert.NotEqual(Humor.Tranquilo, c.HumorActual);
        ClickEn(c.transform.position, 0.05f);
        Assert.True(c.SeEstaYendo);
        Assert.True(J.reputacion < fama);
        Assert.Equal(1, J.AutosEnSalon);
    }
}

public class SemanaTests : ConJuego
{
    [Fact]
    public void LaSemanaCobraYDosEnRojoEsQuiebra()
    {
        PartidaNueva();
        Motor.Segundos(90.05f);
        Assert.Equal(2, J.semana);
        // 90.05 seconds crosses one 90-second week, which charges the base 400.
        Assert.Equal(5000 - 400, J.plata);

        J.plata = 100;
        Motor.Segundos(90f);
        Assert.False(J.enQuiebra);
        Assert.True(Motor.Hay("en rojo"));
        // 100 cannot cover the 400: the first week in the red only warns, and the second is
        // bankruptcy.
        Motor.Segundos(90f);
        Assert.True(J.enQuiebra);
        Assert.True(Motor.Hay("QUEBRASTE"));
        Motor.Boton("REINTENTAR");
        Motor.Cuadros(1);
        Assert.False(J.enQuiebra);
        // REINTENTAR starts over with 5000.
        Assert.Equal(5000, J.plata);
    }

    [Fact]
    public void ReintentarPideConfirmacionYEscPausaConTresBotones()
    {
        PartidaNueva();
        J.plata = 1234;
        Motor.Tecla(KeyCode.R);
        Assert.True(Motor.Hay("¿Reintentar?"));
        Motor.Boton("NO (Esc)");
        Motor.Cuadros(1);
        Assert.False(Motor.Hay("¿Reintentar?"));
        Motor.Boton("REINTENTAR (R)");
        // The HUD button asks again, and confirming restarts with 5000.
        Motor.Boton("SÍ, DE NUEVO");
        Assert.Equal(5000, J.plata);

        Motor.Tecla(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Motor.Hay("SEGUIR JUGANDO") && Motor.Hay("MENÚ PRINCIPAL") && Motor.Hay("SALIR DEL JUEGO"));
        float semana = J.tiempoSemana;
        Motor.Segundos(1f);
        // Pause sets timeScale to 0, so the week timer stays still through a second of waiting.
        Assert.Equal(semana, J.tiempoSemana);
        Motor.Boton("SEGUIR JUGANDO");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LaRuletaGiraEntregaElPremioYDespuesCuentaUnaHora()
    {
        PartidaNueva();
        // Four seconds for the player to walk to the roulette.
        ClickEn(J.salon.Ruleta, 4f);
        Assert.True(Motor.Hay("Una vuelta gratis cada hora"));
        Motor.Boton("¡GIRAR!");
        Motor.Segundos(5f);
        Assert.True(Motor.Hay("¡A TRABAJAR!"));
        Assert.StartsWith("Ruleta: ", J.avisos[J.avisos.Count - 1].texto);
        Motor.Boton("¡A TRABAJAR!");
        Motor.Cuadros(1);
        // Once used, the HUD shows the roulette's countdown instead of the ready notice.
        Assert.True(Motor.Hay("Ruleta  ") && !Motor.Hay("¡RULETA LISTA!"));
        Assert.False(Interfaz.RuletaDisponible);
    }
}
