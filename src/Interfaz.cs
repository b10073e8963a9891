/*
 * Draws every screen of the game with Unity's immediate-mode GUI: the main menu with its guide,
 * options and confirmations, the in-game HUD, world labels, the haggling, auction and upgrades
 * panels, modal overlays, and an hourly prize wheel. OnGUI rebuilds the scale matrix and the list
 * of occupied rectangles on each call, draws the parts in a fixed order so later ones sit on top,
 * and finally tells the game whether the mouse is over the interface. Update reads the keyboard
 * and changes the panel, pause and confirmation state that OnGUI draws. The wheel keeps its last
 * spin time in PlayerPrefs and freezes game time while open. Named button rectangles are stored in
 * a public dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Toda la interfaz del juego, dibujada con el IMGUI de Unity (GUI.* en OnGUI).
/// No usa prefabs de UI: todo se arma por codigo, asi todos los paneles, botones
/// y textos se alinean solos. Dibuja a un alto virtual de 720 con una matriz
/// de escala que se recalcula cada frame segun la pantalla real.
/// </summary>
public class Interfaz : MonoBehaviour
{
    /// <summary>
    /// Every layout coordinate in this class is in a virtual space 720 units tall; its width varies
    /// with the screen's aspect ratio (see AnchoVirtual).
    /// </summary>
    private const float AltoVirtual = 720f;

    /// <summary>
    /// At most one of the two large panels is open at a time; the keys, the top-bar buttons and the
    /// public Abrir/Cerrar methods all switch this single value.
    /// </summary>
    private enum Panel { Ninguno, Subasta, Mejoras }
    /// <summary>
    /// Ninguno also lets avisos and hints show, since both return early while a panel is open.
    /// </summary>
    private Panel panel = Panel.Ninguno;
    /// <summary>
    /// Text of the transient red banner set by Error; it is only drawn while Time.time is before
    /// mensajeErrorHasta.
    /// </summary>
    private string mensajeError;
    private float mensajeErrorHasta;
    /// <summary>
    /// When true, OnGUI draws the reset confirmation and marks the whole screen as interface, so
    /// world clicks are blocked.
    /// </summary>
    private bool confirmandoReintento;

    // --- panel de mejoras ---
    private Vector2 desplazamientoMejoras;
    /// <summary>
    /// Top-left of the upgrades scroll content in panel coordinates, used to translate button
    /// rectangles out of the scroll view for the botones dictionary.
    /// </summary>
    private Vector2 origenScrollMejoras;

    // --- estilos ---
    private GUIStyle fondo, fondoOscuro, fondoGanga;
    private GUIStyle texto, textoChico, textoGrande, textoTitulo, textoCentrado;
    private GUIStyle boton, botonVerde, botonApagado;
    private GUIStyle botonInicio, botonVerdeInicio, botonApagadoInicio;
    /// <summary>
    /// Guard so the styles are built once; they must be built inside OnGUI because GUI.skin is only
    /// usable there.
    /// </summary>
    private bool estilosListos;

    // Capturas limpias (V17).
    public bool ocultarTodo;
    /// <summary>
    /// When set, menu cards read hover from this point instead of the real mouse position.
    /// </summary>
    public Vector2? cursorFalso;

    // Pantallas: menú principal, guía, opciones (V18).
    private enum SubMenu { Ninguno, ComoSeJuega, Opciones, ConfirmarNueva, ConfirmarBorrar }
    /// <summary>
    /// Which overlay the main menu shows on top of its button column; Escape in Update steps back
    /// from ConfirmarBorrar to Opciones and from the rest to Ninguno.
    /// </summary>
    private SubMenu subMenu = SubMenu.Ninguno;

    private const string Version = "v0.1";
    /// <summary>
    /// PlayerPrefs key for the in-game hints setting; a missing key reads as enabled.
    /// </summary>
    private const string ClaveAyudas = "agencia_ayudas";
    private Vector2 desplazamientoAyuda;

    /// <summary>
    /// Joined into one long line and scrolled along the bottom of the main menu.
    /// </summary>
    private static readonly string[] Consejos = new string[]
    {
        "Si el cliente duda, cerrá la venta: el próximo click puede espantarlo.",
        "Un auto impecable atrae hasta cuatro veces más clientes.",
        "Sin mecánico comprás a ciegas: una falla escondida te cuesta plata y fama.",
        "El teléfono es gratis: llamá a tus contactos cuando no tengas nada que pulir.",
        "Los empleados cobran cada semana, haya ventas o no.",
        "Dos semanas seguidas en rojo y el banco te cierra la agencia.",
        "Con buena fama los clientes vienen con más plata y más paciencia.",
        "Manos de oro: a veces un click vale triple.",
        "El vendedor cierra solo, pero vos regateando sacás más."
    };

    // Pausa y ventanas de comunicación (V20).
    private bool pausa;
    /// <summary>
    /// Cached gradient texture, built lazily by Degrade.
    /// </summary>
    private Texture2D degrade;
    /// <summary>
    /// Guide icons, built together by ArmarIconos; only iconoAuto is checked to decide whether they
    /// already exist.
    /// </summary>
    private Texture2D iconoAuto, iconoCliente, iconoTelefono, iconoDueno;

    // Ruleta de la agencia (V26).
    private enum TipoPremio { Plata, Lavado, Fama, Alquiler, Ganga, Jackpot }
    /// <summary>
    /// One wheel slot: what it gives, a factor whose meaning depends on the type, its relative draw
    /// weight, and its slice color.
    /// </summary>
    private struct Premio { public TipoPremio tipo; public int multiplicador; public float peso; public Color color; }

    /// <summary>
    /// PlayerPrefs key holding the last spin time as a string of UTC ticks.
    /// </summary>
    private const string ClaveRuleta = "ruleta_ultimo_giro";
    private static readonly TimeSpan EsperaRuleta = TimeSpan.FromHours(1);
    /// <summary>
    /// Static cache of the last spin: -1 means not yet read from PlayerPrefs, 0 means no spin
    /// recorded, any positive value is UTC ticks.
    /// </summary>
    private static long ticksUltimoGiro = -1;
    /// <summary>
    /// While true, OnGUI draws the wheel, Update only accepts Escape, and Time.timeScale stays at 0
    /// unless closed.
    /// </summary>
    private bool ruletaAbierta;
    private bool girando;
    private float anguloRuleta;
    /// <summary>
    /// Spin animation state: start angle, target angle and the realtimeSinceStartup when the spin
    /// began.
    /// </summary>
    private float giroDesde, giroHasta, giroInicio;
    private const float DuracionGiro = 4.8f;
    /// <summary>
    /// Result text set by Entregar and shown under the wheel until it is closed.
    /// </summary>
    private string tituloPremio, detallePremio;
    /// <summary>
    /// Built once on first draw of the wheel and then reused.
    /// </summary>
    private Texture2D texturaRuleta, texturaFlecha;

    // --- títulos como píxel art (V27) ---
    // Los títulos son bitmaps dibujados con FuentePixel, a la resolución real
    // de la pantalla.
    private readonly Dictionary<string, Texture2D> titulosPixel = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Width in virtual units; e.g. a 1920×1080 screen gives escala 1.5 and a virtual width of
    /// 1280.
    /// </summary>
    private float AnchoVirtual { get { return Screen.width / escala; } }

    /// <summary>
    /// Shortcut to the game singleton; OnGUI and Update return early while it is null.
    /// </summary>
    private Juego J { get { return Juego.Instancia; } }

    /// <summary>
    /// Builds every GUIStyle once; later assignments overwrite earlier ones, so the order of the
    /// steps matters.
    /// </summary>
    void ArmarEstilos()
    {
        if (estilosListos) return;
        estilosListos = true;

        // These flat backgrounds are replaced by pixel-art versions further down; only the button
        // copies made before that keep the flat look.
        fondo = new GUIStyle() { normal = { background = Sprites.Liso(new Color(0.08f, 0.09f, 0.12f, 0.9f)) } };
        fondoOscuro = new GUIStyle() { normal = { background = Sprites.Liso(new Color(0.04f, 0.04f, 0.06f, 0.95f)) } };
        fondoGanga = new GUIStyle() { normal = { background = Sprites.Liso(new Color(0.3f, 0.24f, 0.06f, 0.95f)) } };

        // Styles derived from texto inherit richText, which is what lets Pintar's color tags work
        // inside labels.
        texto = new GUIStyle(GUI.skin.label) { fontSize = 15, wordWrap = true, richText = true };
        texto.normal.textColor = new Color(0.92f, 0.92f, 0.9f);
        textoChico = new GUIStyle(texto) { fontSize = 12 };
        // Large text does not wrap, so money amounts stay on one line.
        textoGrande = new GUIStyle(texto) { fontSize = 22, fontStyle = FontStyle.Bold, wordWrap = false };
        textoTitulo = new GUIStyle(texto) { fontSize = 19, fontStyle = FontStyle.Bold };
        textoCentrado = new GUIStyle(texto) { alignment = TextAnchor.MiddleCenter, wordWrap = false };
        // Sin recorte de texto en toda la interfaz.
        foreach (GUIStyle g in new[] { texto, textoChico, textoGrande, textoTitulo, textoCentrado })
            g.clipping = TextClipping.Overflow;

        // First, flat version of the blue button; it only survives through the botonInicio copy
        // made below.
        boton = new GUIStyle(GUI.skin.button) { fontSize = 15, fontStyle = FontStyle.Bold };
        boton.normal.background = Sprites.Liso(new Color(0.22f, 0.3f, 0.48f));
        boton.hover.background = Sprites.Liso(new Color(0.3f, 0.4f, 0.62f));
        boton.active.background = Sprites.Liso(new Color(0.16f, 0.22f, 0.36f));
        boton.normal.textColor = boton.hover.textColor = boton.active.textColor = Color.white;

        botonVerde = new GUIStyle(boton);
        botonVerde.normal.background = Sprites.Liso(new Color(0.18f, 0.5f, 0.24f));
        botonVerde.hover.background = Sprites.Liso(new Color(0.24f, 0.64f, 0.3f));
        botonVerde.active.background = Sprites.Liso(new Color(0.12f, 0.38f, 0.18f));

        botonApagado = new GUIStyle(boton);
        botonApagado.normal.background = botonApagado.hover.background = botonApagado.active.background = Sprites.Liso(new Color(0.25f, 0.25f, 0.27f));
        botonApagado.normal.textColor = botonApagado.hover.textColor = botonApagado.active.textColor = new Color(0.55f, 0.55f, 0.55f);

        // These copies must be made here, before boton, botonVerde and botonApagado are reassigned
        // to pixel-art styles, so the menu screens keep the flat look.
        botonInicio = new GUIStyle(boton);
        botonVerdeInicio = new GUIStyle(botonVerde);
        botonApagadoInicio = new GUIStyle(botonApagado);

        // Los paneles y botones de la partida se arman en pixel art, todos en la
        // misma familia (V25). Los botones de inicio se quedan con las copias
        // lisas de arriba.
        int r = 4, rb = 10;
        // The border tells IMGUI to nine-slice the texture: the outer 4 pixels stay fixed while
        // the middle stretches to the rectangle size.
        fondo = new GUIStyle() { normal = { background = ArtePixelUI.Etiqueta(
            new Color(0.09f, 0.10f, 0.15f, 0.94f), new Color(0.34f, 0.36f, 0.48f)) },
            border = new RectOffset(r, r, r, r) };
        // Panel frames use a wider 10-pixel border than the small label background.
        fondoOscuro = new GUIStyle() { normal = { background = ArtePixelUI.Marco(
            new Color(0.08f, 0.08f, 0.13f, 0.97f), false) },
            border = new RectOffset(rb, rb, rb, rb) };
        fondoGanga = new GUIStyle() { normal = { background = ArtePixelUI.Marco(
            new Color(0.32f, 0.23f, 0.06f, 0.97f), true) },
            border = new RectOffset(rb, rb, rb, rb) };

        // From here on, every in-game button uses the pixel-art styles; the menu screens use the
        // *Inicio copies.
        boton = BotonPixel(new Color(0.24f, 0.36f, 0.64f), Color.white);
        botonVerde = BotonPixel(new Color(0.20f, 0.55f, 0.27f), Color.white);
        botonApagado = BotonPixel(new Color(0.30f, 0.30f, 0.35f), new Color(0.62f, 0.62f, 0.66f));
    }

    // Un botón de GUIStyle con caja, borde y fondo en píxel art (ver ArtePixelUI).
    GUIStyle BotonPixel(Color color, Color letra)
    {
        // Nine-slice border for the button art, so corners keep their size at any button width.
        int r = 8;
        GUIStyle g = new GUIStyle(GUI.skin.button) { fontSize = 15, fontStyle = FontStyle.Bold };
        g.normal.background = ArtePixelUI.Boton(color, ArtePixelUI.EstadoBoton.Normal);
        g.hover.background = ArtePixelUI.Boton(color, ArtePixelUI.EstadoBoton.Encima);
        g.active.background = ArtePixelUI.Boton(color, ArtePixelUI.EstadoBoton.Apretado);
        // Focused state reuses the normal art so a keyboard-focused button does not look
        // different.
        g.focused.background = g.normal.background;
        g.normal.textColor = g.hover.textColor = g.active.textColor = g.focused.textColor = letra;
        g.border = new RectOffset(r, r, r, r);
        // Extra bottom padding lifts the label above the lower edge drawn into the button art.
        g.padding = new RectOffset(6, 6, 2, 6);
        return g;
    }

    /// <summary>
    /// IMGUI calls this several times per frame (layout, repaint and input events); each call
    /// redraws everything and recomputes the hover state.
    /// </summary>
    void OnGUI()
    {
        // With ocultarTodo set nothing is drawn and ratonSobreInterfaz is not updated either.
        if (J == null || ocultarTodo) return;
        ArmarEstilos();

        // Scale from virtual to real pixels; e.g. a 900-pixel-tall screen gives 1.25, so a
        // 100-unit box covers 125 pixels.
        escala = Screen.height / AltoVirtual;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(escala, escala, 1f));

        // Each pass rebuilds the list of rectangles that count as interface; only rectangles
        // passed through Ocupar in this pass are tested at the end.
        zonasOcupadas.Clear();

        // In the menu the whole screen counts as interface, so the world never receives clicks
        // there.
        if (J.enMenu)
        {
            DibujarFlotantes();     // alguna despedida que quedó
            DibujarMenu();
            J.ratonSobreInterfaz = true;
            return;
        }

        // Drawn first so that the HUD, panels and overlays cover the world labels.
        DibujarEtiquetasDelMundo();
        DibujarFlotantes();
        DibujarBarraSuperior();
        DibujarAvisos();
        DibujarRegateo();
        if (!J.modoGuion)
            DibujarPista();
        if (panel == Panel.Subasta) DibujarSubasta();
        if (panel == Panel.Mejoras) DibujarMejoras();
        if (!J.modoGuion) DibujarBotonReintentar();

        // The demo end screen is drawn independently, while the chain below picks at most one
        // modal overlay, with the legend screen first and the wheel last.
        if (J.demoTerminada) DibujarFinDemo();
        if (J.festejoLeyenda) DibujarFinalLeyenda();
        else if (J.enQuiebra) DibujarQuiebra();
        else if (confirmandoReintento) DibujarConfirmacionReintento();
        else if (pausa) DibujarPausa();
        else if (ruletaAbierta) DibujarRuleta();

        // The banner set by Error lasts 2.5 s and is drawn after the overlays, so it stays visible
        // on top.
        if (Time.time < mensajeErrorHasta && !string.IsNullOrEmpty(mensajeError))
        {
            Rect zona = new Rect(AnchoVirtual / 2f - 220f, 90f, 440f, 34f);
            GUI.Box(zona, GUIContent.none, fondoOscuro);
            GUIStyle estiloError = new GUIStyle(textoCentrado);
            estiloError.normal.textColor = Juego.ColorMalo;
            GUI.Label(zona, mensajeError, estiloError);
        }

        // El mundo sigue clickeable solo si el mouse no esta sobre nada de la interfaz.
        Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) / escala;
        bool sobre = false;
        foreach (Rect zona in zonasOcupadas)
            if (zona.Contains(mouse)) { sobre = true; break; }
        // Full-screen overlays block the world even if the mouse is over none of the recorded
        // rectangles.
        J.ratonSobreInterfaz = sobre || J.enQuiebra || J.demoTerminada || J.festejoLeyenda || confirmandoReintento || pausa || ruletaAbierta;
    }

    // Escala de la resolucion virtual a la pantalla real.
    public float Escala { get { return escala; } }

    // --- acciones de panel ---

    public void AbrirSubasta() { panel = Panel.Subasta; }
    /// <summary>
    /// Public panel switches for other code; opening one replaces whichever panel was open.
    /// </summary>
    public void AbrirMejoras() { panel = Panel.Mejoras; }
    public void CerrarPaneles() { panel = Panel.Ninguno; }

    // La rueda del mouse desplaza la pestaña de mejoras.
    public void DesplazarMejoras(float y) { desplazamientoMejoras = new Vector2(0, y); }

    /// <summary>
    /// Keyboard handling; it runs once per frame while OnGUI can run several times.
    /// </summary>
    void Update()
    {
        // In script mode the keyboard is ignored during play but still works in the menu.
        if (J == null || (J.modoGuion && !J.enMenu)) return;

        // En el menú principal no hay partida corriendo: Esc vuelve desde la guía
        // y las opciones; el resto no usa teclado.
        if (J.enMenu)
        {
            // Esc retrocede de un paso: desde la confirmación vuelve a
            // Opciones, no a la pantalla de inicio (V20).
            if (Input.GetKeyDown(KeyCode.Escape))
                subMenu = subMenu == SubMenu.ConfirmarBorrar ? SubMenu.Opciones : SubMenu.Ninguno;
            // The menu uses no other key, so nothing below runs there.
            return;
        }

        // Checked before any key handling so a wheel request can open the wheel in the same frame.
        RevisarPedidoRuleta();

        // Cerrar paneles, o el aviso de reintentar, con Esc (sin abrir pausa encima).
        if (ruletaAbierta)
        {
            // Escape is ignored during a spin so the prize is always delivered before the wheel
            // closes.
            if (Input.GetKeyDown(KeyCode.Escape) && !girando) CerrarRuleta();
            // While the wheel is open no other key is processed, so B, M, R and pause cannot open
            // underneath it.
            return;
        }

        // Escape closes the topmost thing first: a panel, then the reset confirmation, then the
        // legend screen; only if none applies does it toggle pause.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (panel != Panel.Ninguno) panel = Panel.Ninguno;
            else if (confirmandoReintento) confirmandoReintento = false;
            else if (J.festejoLeyenda) J.SeguirDespuesDeLeyenda();
            else if (!J.enQuiebra && !J.demoTerminada) Pausar(!pausa);
            // Returning here keeps an Escape press from also triggering the shortcuts below in the
            // same frame.
            return;
        }
        // While paused the panel and reset shortcuts do nothing.
        if (pausa) return;

        if (Input.GetKeyDown(KeyCode.B)) panel = (panel == Panel.Subasta) ? Panel.Ninguno : Panel.Subasta;
        if (Input.GetKeyDown(KeyCode.M)) panel = (panel == Panel.Mejoras) ? Panel.Ninguno : Panel.Mejoras;
        // R toggles the confirmation, so pressing it twice cancels; it is ignored while bankrupt.
        if (Input.GetKeyDown(KeyCode.R) && !J.enQuiebra) confirmandoReintento = !confirmandoReintento;
    }

    /// <summary>
    /// Clears the confirmation and the open panel before the game is reset, so neither is drawn
    /// over the fresh start.
    /// </summary>
    void Reintentar()
    {
        confirmandoReintento = false;
        panel = Panel.Ninguno;
        J.EmpezarDeNuevo();
    }

    // Boton fijo, en el borde inferior, que lleva a la confirmacion (tambien por R).
    void DibujarBotonReintentar()
    {
        // During the bankruptcy screen the button is hidden, since that screen has its own reset
        // button.
        if (J.enQuiebra) return;      // mientras se ve la pantalla de quiebra
        // The rectangle is registered through Ocupar so clicking the button does not also click
        // the world behind it.
        if (GUI.Button(Ocupar(new Rect(10f, AltoVirtual - 44f, 160f, 34f)), "REINTENTAR (R)", boton))
            confirmandoReintento = true;
    }

    /// <summary>
    /// Modal card with a dimmed background; the choice is also reachable with Escape through
    /// Update.
    /// </summary>
    void DibujarConfirmacionReintento()
    {
        // Dims the whole virtual screen; the world stays blocked because OnGUI forces
        // ratonSobreInterfaz while confirmandoReintento is set.
        GUI.DrawTexture(new Rect(0, 0, AnchoVirtual, AltoVirtual), Sprites.Liso(new Color(0, 0, 0, 0.6f)));
        Rect zona = new Rect(AnchoVirtual / 2f - 230f, 260f, 460f, 200f);
        GUI.Box(zona, GUIContent.none, fondoOscuro);

        GUIStyle titulo = new GUIStyle(textoGrande) { alignment = TextAnchor.MiddleCenter };
        GUI.Label(new Rect(zona.x, zona.y + 18f, zona.width, 34f), "¿Reintentar?", titulo);

        GUIStyle centrado = new GUIStyle(textoCentrado) { wordWrap = true };
        GUI.Label(new Rect(zona.x + 24f, zona.y + 60f, zona.width - 48f, 50f),
            "Se borra tu agencia y arrancás de cero con " + Catalogo.Plata(5000) + ".", centrado);

        if (GUI.Button(new Rect(zona.x + 24f, zona.yMax - 62f, 200f, 42f), "SÍ, DE NUEVO", botonVerde))
            Reintentar();
        if (GUI.Button(new Rect(zona.xMax - 224f, zona.yMax - 62f, 200f, 42f), "NO (Esc)", boton))
            confirmandoReintento = false;
    }

    // Reserva una zona para que calificara como "sobre la interfaz".
    Rect Ocupar(Rect zona)
    {
        // Recorded only for the current OnGUI pass; the list is cleared at the start of the next
        // one.
        zonasOcupadas.Add(zona);
        return zona;
    }

    /// <summary>
    /// Replaces any message still showing and restarts its 2.5-second timer.
    /// </summary>
    void Error(string mensaje)
    {
        mensajeError = mensaje;
        mensajeErrorHasta = Time.time + 2.5f;
    }

    // --- helpers de dibujo ---

    bool APantalla(Vector3 mundo, out Vector2 pantalla)
    {
        // Converts a world point to virtual GUI coordinates; returns false if there is no camera
        // or the point is behind it.
        pantalla = Vector2.zero;
        if (J.camara == null) return false;
        Vector3 p = J.camara.WorldToScreenPoint(mundo);
        // A negative z means the point is behind the camera, where the projected position would be
        // mirrored and misleading.
        if (p.z < 0f) return false;
        // Same flip and division as the mouse position in OnGUI, so labels land in virtual space.
        pantalla = new Vector2(p.x, Screen.height - p.y) / escala;
        return true;
    }

    void Barra(Rect zona, float fraccion, Color color)
    {
        ArtePixelUI.Barra(zona, fraccion, color);
    }

    // Dibuja un icono pixel art (V27) cuadrado.
    void Icono(string nombre, float x, float y)
    {
        // Icons are always 24×24 virtual units, whatever the texture size.
        GUI.DrawTexture(new Rect(x, y, 24f, 24f), ArtePixelUI.Icono(nombre));
    }

    /// <summary>
    /// Wraps text in a rich-text color tag using the color's RGB hex; alpha is dropped, and it only
    /// renders in styles with richText enabled.
    /// </summary>
    static string Pintar(string texto, Color color)
    {
        return "<color=#" + ColorUtility.ToHtmlStringRGB(color) + ">" + texto + "</color>";
    }

    // --- la franja de arriba ---

    void DibujarBarraSuperior()
    {
        // The whole top strip is registered as interface, which also covers the buttons drawn
        // inside it.
        GUI.Box(Ocupar(new Rect(0, 0, AnchoVirtual, 66)), GUIContent.none, fondoOscuro);

        // Plata
        GUIStyle gPlata = new GUIStyle(textoGrande);
        // The balance turns the bad color when it goes negative.
        gPlata.normal.textColor = J.plata >= 0 ? Juego.ColorPlata : Juego.ColorMalo;
        Icono("plata", 14, 9);
        GUI.Label(new Rect(44, 6, 200, 32), Catalogo.Plata(J.plata), gPlata);
        GUI.Label(new Rect(16, 38, 260, 22),
            "Gasto semanal: " + Pintar(Catalogo.Plata(J.GastoSemanal), Juego.ColorMalo), textoChico);

        // Nivel y barra de progreso
        int nivel = J.NivelAgencia;
        string nombre = Catalogo.NombreNivel[nivel];
        Icono("nivel", 250, 5);
        GUI.Label(new Rect(280, 6, 300, 24), nombre, textoTitulo);
        // The DEMO tag is placed right after the measured width of the level name, so it follows
        // names of any length.
        if (Juego.EsDemo)
        {
            float anchoNombre = textoTitulo.CalcSize(new GUIContent(nombre)).x;
            GUIStyle etiquetaDemo = new GUIStyle(textoChico) { fontStyle = FontStyle.Bold };
            etiquetaDemo.normal.textColor = Juego.ColorOro;
            GUI.Label(new Rect(284f + anchoNombre, 11f, 60f, 18f), "DEMO", etiquetaDemo);
        }
        // At the last level there is no next threshold, so no progress bar is drawn.
        if (nivel < Catalogo.UmbralNivel.Length - 1)
        {
            long desde = Catalogo.UmbralNivel[nivel];
            long hasta = Catalogo.UmbralNivel[nivel + 1];
            // Fraction of the way between thresholds; e.g. thresholds 10,000 and 30,000 with total
            // sales of 20,000 give 0.5.
            float p = (float)(J.totalVentas - desde) / (float)(hasta - desde);
            Barra(new Rect(250, 34, 220, 10), p, Juego.ColorOro);
            GUI.Label(new Rect(250, 44, 300, 20),
                "Ventas: " + Catalogo.Plata(J.totalVentas) + " / " + Catalogo.Plata(hasta), textoChico);
        }

        // Reputacion
        Icono("reputacion", 515, 4);
        GUI.Label(new Rect(545, 6, 160, 22), "Reputación", texto);
        // Reputation under 30 uses the bad color, 30 to under 60 gold, 60 and above the good
        // color.
        Color cRep = J.reputacion >= 60f ? Juego.ColorBueno : (J.reputacion >= 30f ? Juego.ColorOro : Juego.ColorMalo);
        Barra(new Rect(515, 30, 150, 12), J.reputacion / 100f, cRep);
        GUI.Label(new Rect(515, 43, 160, 20), Mathf.RoundToInt(J.reputacion) + " / 100", textoChico);

        // Semana y cobro
        Icono("semana", 695, 4);
        GUI.Label(new Rect(725, 6, 160, 22), "Semana " + J.semana, texto);
        // A week lasts 90 seconds of game time; the bar turns red after 72 s (fraction above 0.8).
        float frac = J.tiempoSemana / 90f;
        Barra(new Rect(695, 30, 140, 12), frac, frac > 0.8f ? Juego.ColorMalo : Juego.ColorNeutro);
        // Rounded up so the counter never reads 0 before payday; e.g. 45.2 s elapsed shows 45 s.
        int faltan = Mathf.CeilToInt(90f - J.tiempoSemana);
        GUI.Label(new Rect(695, 43, 200, 20), "Pagás en " + faltan + " s", textoChico);

        // Lugares y ventas del salon
        Icono("autos", 862, 4);
        GUI.Label(new Rect(892, 6, 200, 22), "Autos: " + J.AutosEnSalon + " / " + J.Lugares, texto);
        Icono("vendidos", 862, 34);
        GUI.Label(new Rect(892, 37, 200, 22), "Vendidos: " + J.autosVendidos, textoChico);

        // Botones a la derecha
        float y = 12f;
        float ancho = 130f;
        float x = AnchoVirtual - 280f;
        // When a bargain exists the auction button is green and its label alternates every half
        // second to draw attention.
        if (J.ganga != null)
        {
            bool pulso = Mathf.PingPong(Time.time * 2f, 1f) > .5f;
            if (GUI.Button(new Rect(x, y, ancho, 42), pulso ? "¡SUBASTA! (B)" : "SUBASTA (B)", botonVerde))
                panel = (panel == Panel.Subasta) ? Panel.Ninguno : Panel.Subasta;
        }
        else if (GUI.Button(new Rect(x, y, ancho, 42), "SUBASTA (B)", boton))
            panel = (panel == Panel.Subasta) ? Panel.Ninguno : Panel.Subasta;

        if (GUI.Button(new Rect(x + ancho + 10, y, ancho, 42), "MEJORAS (M)", boton))
            panel = (panel == Panel.Mejoras) ? Panel.Ninguno : Panel.Mejoras;
    }

    // --- etiquetas flotantes sobre los autos y los clientes del mundo 3D ---

    // El click atraviesa el panel: no hay que taparlo toda la pantalla (V15).
    void DibujarAvisos()
    {
        // Notices hide while a panel is open so they do not overlap it.
        if (panel != Panel.Ninguno) return;
        float y = 76f;
        float ancho = 310f;
        float x = AnchoVirtual - ancho - 10f;
        int mostrados = 0;
        // Walks the list from newest to oldest and shows at most three notices younger than 12
        // seconds.
        for (int i = J.avisos.Count - 1; i >= 0 && mostrados < 3; i--)
        {
            Aviso aviso = J.avisos[i];
            float edad = Time.time - aviso.nacido;
            if (edad > 12f) continue;
            mostrados++;
            // Fades over the last 2 seconds of a notice's life; e.g. 11 s old gives alpha 0.5, 10
            // s or younger gives 1.
            float alfa = Mathf.Clamp01((12f - edad) / 2f);
            // El alto se calcula segun el texto real: si ocupa mas de una linea
            // la caja crece (V13).
            float alto = textoChico.CalcHeight(new GUIContent(aviso.texto), ancho - 16f) + 10f;
            Rect zona = new Rect(x, y, ancho, alto);
            // GUI.color tints everything drawn until it is reset after the label.
            GUI.color = new Color(1, 1, 1, alfa);
            GUI.Box(zona, GUIContent.none, fondo);
            GUIStyle estilo = new GUIStyle(textoChico) { };
            estilo.normal.textColor = aviso.color;
            GUI.Label(new Rect(x + 8f, y + 5f, ancho - 16f, alto), aviso.texto, estilo);
            GUI.color = Color.white;
            y += alto + 4f;
        }
    }

    /// <summary>
    /// Labels for world objects; none are registered with Ocupar, so clicks on them reach the
    /// world.
    /// </summary>
    void DibujarEtiquetasDelMundo()
    {
        Vector2 p;
        // Slot array indexed up to the current number of places; null slots are empty and skipped.
        for (int i = 0; i < J.Lugares; i++)
        {
            Auto a = J.autosEnLugar[i];
            if (a == null) continue;
            if (!APantalla(a.transform.position + new Vector3(0, 0.95f, 0), out p)) continue;
            Rect precio = new Rect(p.x - 70, p.y - 30, 140, 20);
            GUI.Box(precio, GUIContent.none, fondo);
            GUIStyle estilo = new GUIStyle(textoCentrado);
            GUI.Label(precio, Catalogo.Plata(a.datos.ValorAparente), estilo);
            Barra(new Rect(p.x - 70, p.y - 9, 140, 7), a.datos.preparacion,
                a.EstaImpecable ? Juego.ColorOro : new Color(0.4f, 0.7f, 0.95f));
        }

        foreach (Cliente c in J.clientes)
        {
            // Clients on their way out get no label.
            if (c == null || c.SeEstaYendo) continue;
            if (!APantalla(c.transform.position + new Vector3(0, 0.56f, 0), out p)) continue;
            // Sombra de ellipse, para leer el personaje sobre el césped (V24).
            Texture2D sombraEtiqueta = Sprites.Liso(new Color(0.08f, 0.09f, 0.12f, 0.9f));
            GUI.DrawTexture(new Rect(p.x - 4, p.y - 6, 8, 3), sombraEtiqueta);
            GUI.DrawTexture(new Rect(p.x - 2, p.y - 3, 4, 2), sombraEtiqueta);
            // A client being haggled with shows a mood bubble instead of name and wait bar.
            if (c.EstaRegateando)
            {
                string frase; Color color;
                switch (c.HumorActual)
                {
                    case Humor.Dudando: frase = "dudando..."; color = Juego.ColorOro; break;
                    case Humor.AlLimite: frase = "¡no da más!"; color = Juego.ColorMalo; break;
                    default: frase = "tranquilo"; color = Juego.ColorBueno; break;
                }
                Rect burbuja = new Rect(p.x - 55, p.y - 28, 110, 22);
                GUI.Box(burbuja, GUIContent.none, fondo);
                GUIStyle estiloFrase = new GUIStyle(textoCentrado) { fontSize = 13 };
                estiloFrase.normal.textColor = color;
                GUI.Label(burbuja, frase, estiloFrase);
            }
            else
            {
                Rect nombre = new Rect(p.x - 46, p.y - 30, 92, 24);
                GUI.Box(nombre, GUIContent.none, fondo);
                GUIStyle estilo = new GUIStyle(textoCentrado) { fontSize = 12 };
                estilo.normal.textColor = c.enManosDelVendedor ? Juego.ColorBueno : Color.white;
                GUI.Label(new Rect(nombre.x, nombre.y, nombre.width, 16), c.enManosDelVendedor ? "con vendedor" : c.nombre, estilo);
                // Remaining wait fraction; a zero initial wait gives an empty bar instead of
                // dividing by zero.
                float f = c.esperaInicial > 0f ? c.esperaRestante / c.esperaInicial : 0f;
                Barra(new Rect(nombre.x + 4, nombre.y + 16, nombre.width - 8, 5), f,
                    f > 0.35f ? Juego.ColorBueno : Juego.ColorMalo);
            }
        }

        // The wheel's countdown label sits between client labels and the phone label.
        DibujarEtiquetaRuleta();

        // The phone label only shows when the showroom exists and its point is in front of the
        // camera.
        if (J.salon != null && APantalla(J.salon.Telefono + new Vector3(0, 0.75f, 0), out p))
        {
            Rect zona = new Rect(p.x - 50, p.y - 26, 100, 22);
            GUI.Box(zona, GUIContent.none, fondo);
            GUIStyle estilo = new GUIStyle(textoCentrado) { fontSize = 12 };
            GUI.Label(new Rect(zona.x, zona.y, zona.width, 14), "Llamados", estilo);
            Barra(new Rect(zona.x + 4, zona.y + 14, zona.width - 8, 6), J.progresoLlamado, Juego.ColorOro);
        }
    }

    // "+$3.000", "+1 de fama", etc. que suben y se desvanecen.
    void DibujarFlotantes()
    {
        // Each floating text rises 1.1 world units per second from where it was created.
        foreach (TextoFlotante f in J.flotantes)
        {
            float edad = Time.time - f.nacido;
            Vector3 posicion = f.posicion + new Vector3(0, edad * 1.1f, 0);
            Vector2 p;
            if (!APantalla(posicion, out p)) continue;
            GUIStyle estilo = new GUIStyle(f.grande ? textoGrande : textoTitulo) { alignment = TextAnchor.MiddleCenter };
            Color color = f.color;
            // Fully opaque for the first 0.2 s, then fades out, gone at 1.2 s.
            color.a = Mathf.Clamp01(1.2f - edad);
            // A dark copy drawn one unit down and right acts as a drop shadow under the colored
            // text.
            estilo.normal.textColor = new Color(0, 0, 0, color.a * 0.8f);
            GUI.Label(new Rect(p.x - 99, p.y - 14, 200, 30), f.texto, estilo);
            estilo.normal.textColor = color;
            GUI.Label(new Rect(p.x - 100, p.y - 15, 200, 30), f.texto, estilo);
        }
    }

    // --- panel de regateo ---

    void DibujarRegateo()
    {
        // Only drawn while there is an active client with a car chosen.
        Cliente c = J.clienteActivo;
        if (c == null || c.autoDeseado == null) return;

        const float ancho = 460f;
        // The panel is registered so clicks on it do not reach the world.
        Rect panel = Ocupar(new Rect(AnchoVirtual / 2f - ancho / 2f, AltoVirtual - 190f, ancho, 175f));
        GUI.Box(panel, GUIContent.none, fondoOscuro);

        float x = panel.x + 16;
        float y = panel.y + 10;
        GUI.Label(new Rect(x, y, ancho - 32, 26),
            c.nombre + " quiere el " + c.autoDeseado.datos.Descripcion, textoTitulo);
        y += 30;

        GUI.Label(new Rect(x, y, 200, 24), "Te ofrece:", texto);
        GUIStyle gPlata = new GUIStyle(textoGrande);
        gPlata.normal.textColor = Juego.ColorPlata;
        GUI.Label(new Rect(x + 90, y - 4, 200, 30), Catalogo.Plata(c.oferta), gPlata);

        // Profit against what the dealer paid; e.g. offer 6,000 for a car bought at 4,500 shows
        // "ganás" 1,500, and a negative result shows the loss as a positive amount.
        int ganancia = c.oferta - c.autoDeseado.datos.precioCompra;
        string linea = ganancia >= 0 ? Pintar("ganás " + Catalogo.Plata(ganancia), Juego.ColorBueno)
                                     : Pintar("perdés " + Catalogo.Plata(-ganancia), Juego.ColorMalo);
        GUI.Label(new Rect(x + 250, y, 200, 24), linea, texto);
        y += 32;

        GUI.Label(new Rect(x, y, 90, 20), "Paciencia", textoChico);
        // Remaining patience fraction; a zero starting patience gives 0 instead of dividing by
        // zero.
        float f = c.pacienciaInicial > 0 ? (float)c.paciencia / c.pacienciaInicial : 0f;
        Barra(new Rect(x + 75, y + 4, ancho - 108, 12), f, f > 0.4f ? Juego.ColorBueno : Juego.ColorMalo);
        y += 24;

        GUI.Label(new Rect(x, y, ancho - 32, 20), "Clickealo para insistir. Si duda, estás cerca de su techo.", textoChico);
        y += 24;

        // Stores the sell button rectangle under a name so other code can find it in the botones
        // dictionary.
        botones["vender"] = new Rect(x, y, 200f, 36f);
        if (GUI.Button(new Rect(x, y, 200f, 36f), "VENDER (Espacio)", botonVerde))
            J.Vender(c, false);
        if (GUI.Button(new Rect(x + 214, y, 200, 36), "DEJARLO IR (Q)", boton))
            J.DejarIr(c);
    }

    /// <summary>
    /// Shows a single hint line, only when hints are enabled, no client is being haggled with and
    /// no panel is open.
    /// </summary>
    void DibujarPista()
    {
        if (!MostrarAyudas || J.clienteActivo != null || panel != Panel.Ninguno) return;
        string pista = null;
        bool hayEsperando = false;
        foreach (Cliente c in J.clientes)
            if (c != null && c.EstaEsperando && !c.enManosDelVendedor) { hayEsperando = true; break; }
        // The checks are in priority order and only the first match is shown.
        if (hayEsperando)
            pista = "Hay un cliente esperando: clickealo para regatear antes de que se aburra.";
        else if (J.AutosEnSalon == 0)
            pista = "No tenés autos. Abrí la SUBASTA (B) para comprar, o clickeá el teléfono para conseguir una ganga.";
        else if (J.autosVendidos == 0)
            pista = "Clickeá un auto para pulirlo: cada click sube lo que vale. Movete con WASD o clickeando el piso.";
        else if (J.AutosEnSalon < J.Lugares && J.plata > 2000)
            pista = "Tenés lugar libre en el salón. Comprá stock en la SUBASTA (B).";
        if (pista == null) return;
        Rect zona = new Rect(AnchoVirtual / 2f - 330f, AltoVirtual - 44f, 660f, 32f);
        GUI.Box(zona, GUIContent.none, fondo);
        GUI.Label(zona, pista, textoCentrado);
    }

    // --- panel de subasta ---

    void DibujarSubasta()
    {
        // The panel is registered as interface and covers the middle of the screen under the top
        // bar.
        const float ancho = 720f;
        const float alto = 520f;
        Rect caja = Ocupar(new Rect(AnchoVirtual / 2f - ancho / 2f, 80f, ancho, alto));
        GUI.Box(caja, GUIContent.none, fondoOscuro);
        float x = caja.x + 18;
        float y = caja.y + 12;

        DibujarNitido(TituloPixel("SUBASTA DE AUTOS USADOS", 2.4f, true), x, y + 2);
        if (GUI.Button(new Rect(caja.xMax - 46, y, 32, 28), "X", boton))
            panel = Panel.Ninguno;
        y += 38f;

        // Whether the mechanic upgrade has any level decides if hidden faults are shown on each
        // offer.
        bool conMecanico = J.Nivel("mecanico") > 0;
        GUI.Label(new Rect(x, y, ancho - 36, 22), conMecanico
            ? "Tu mecánico revisa cada auto y te dice si esconde una falla."
            : "Sin mecánico no sabés si un auto esconde una falla. Comprás a ciegas.", textoChico);
        y += 26f;

        // The bargain, if any, is listed first and with its own background.
        if (J.ganga != null)
            y = DibujarOferta(J.ganga, x, y, ancho - 36, conMecanico);
        // Copia de la lista: comprar saca la oferta mientras se dibuja.
        foreach (OfertaSubasta oferta in new List<OfertaSubasta>(J.subasta))
            y = DibujarOferta(oferta, x, y, ancho - 36, conMecanico);
        if (J.subasta.Count == 0 && J.ganga == null)
        {
            GUI.Label(new Rect(x, y, ancho - 36, 24), "No queda nada. Esperá a la próxima tanda.", texto);
            y += 30f;
        }

        // The footer is anchored to the bottom of the box, independent of how many offers were
        // listed.
        y = caja.yMax - 50f;
        GUI.Label(new Rect(x, y + 6, 300, 24),
            "Nuevos autos en " + Mathf.CeilToInt(J.SegundosParaNuevaSubasta) + " s", texto);
        bool puede = J.plata >= 50;
        // The button only looks disabled when money is short; it still reacts, and a failed
        // payment shows the error.
        if (GUI.Button(new Rect(caja.xMax - 260, y, 242, 36), "RENOVAR YA (" + Catalogo.Plata(50) + ")", puede ? boton : botonApagado)
            && !J.RenovarSubastaPagando())
            Error("No te alcanza para renovar.");
    }

    /// <summary>
    /// Draws one 100-unit offer row and returns the y for the next row, 6 units lower.
    /// </summary>
    float DibujarOferta(OfertaSubasta oferta, float x, float y, float ancho, bool conMecanico)
    {
        DatosAuto datos = oferta.auto;
        Rect zona = new Rect(x, y, ancho, 100);
        GUI.Box(zona, GUIContent.none, oferta.esGanga ? fondoGanga : fondo);

        Sprite s = Sprites.Auto(datos.Modelo.carroceria, datos.Color);
        GUI.DrawTexture(new Rect(x + 10, y + 22, 108, 60), s.texture, ScaleMode.ScaleToFit);

        float tx = x + 130;
        string titulo = (oferta.esGanga ? "¡GANGA!  " : "") + datos.Modelo.nombre + " " + datos.NombreColor;
        GUI.Label(new Rect(tx, y + 6, 360, 24), titulo, textoTitulo);

        Color cEstado = datos.estado >= .75f ? Juego.ColorBueno : (datos.estado >= .5f ? Juego.ColorOro : Juego.ColorMalo);
        GUI.Label(new Rect(tx, y + 32, 360, 22),
            "Estado " + Pintar(Mathf.RoundToInt(datos.estado * 100) + "%", cEstado) + "    " + datos.kilometros.ToString("N0").Replace(",", ".") + " km", texto);

        string falla;
        if (!conMecanico)
            falla = Pintar("¿falla? no sabés", Juego.ColorNeutro);
        else if (datos.tieneFalla)
            falla = Pintar("¡OJO! TIENE UNA FALLA", Juego.ColorMalo);
        else
            falla = Pintar("sin fallas", Juego.ColorBueno);
        GUI.Label(new Rect(tx, y + 54, 360, 22), falla, texto);

        // Estimated sale value of this car once fully polished, shown to help judge the price.
        int valorPulido = Catalogo.Valor(datos.Modelo, datos.estado, 1f, false);
        GUI.Label(new Rect(tx, y + 76, 360, 20),
            "Pulido podés venderlo hasta ~" + Catalogo.Plata(valorPulido), textoChico);

        GUIStyle gPlata = new GUIStyle(textoGrande) { alignment = TextAnchor.MiddleRight };
        // The price turns red when the player cannot afford it.
        gPlata.normal.textColor = J.plata >= oferta.precio ? Juego.ColorPlata : Juego.ColorMalo;
        GUI.Label(new Rect(zona.xMax - 200, y + 10, 186, 30), Catalogo.Plata(oferta.precio), gPlata);

        // Buying needs both enough money and a free slot; the green style only reflects these two
        // checks.
        bool puede = J.plata >= oferta.precio && J.LugarLibre() >= 0;
        // Button name for the botones dictionary: the bargain gets a fixed name, other offers
        // their index in the auction list.
        string nombreControl = oferta.esGanga ? "comprar_ganga" : "comprar_" + J.subasta.IndexOf(oferta);
        botones[nombreControl] = new Rect(zona.xMax - 150, y + 52, 136, 36);
        if (GUI.Button(new Rect(zona.xMax - 150, y + 52, 136, 36), "COMPRAR", puede ? botonVerde : botonApagado))
        {
            // Comprar returns null on success or a reason text, which is shown as the error
            // banner.
            string motivo = J.Comprar(oferta);
            if (motivo != null) Error(motivo);
        }
        // Advances past the 100-unit row plus a 6-unit gap.
        return y + 106;
    }

    // --- pausa, ayudas y sonido (V20) ---

    void DibujarPausa()
    {
        // Dims the screen; time is already stopped by Pausar.
        GUI.DrawTexture(new Rect(0, 0, AnchoVirtual, AltoVirtual), Sprites.Liso(new Color(0, 0, 0, 0.65f)));
        Texture2D titulo = TituloPixel("PAUSA", 6f, true);
        // Centers the title by converting its pixel width back to virtual units.
        DibujarNitido(titulo, AnchoVirtual / 2f - titulo.width / escala / 2f, 150f);
        float ancho = 360f, xCaja = AnchoVirtual / 2f - ancho / 2f;
        float y = 270f;
        if (BotonMenu("pausa_seguir", new Rect(xCaja, y, ancho, 56f), "SEGUIR JUGANDO", null, true))
            Pausar(false);
        y += 66f;
        // Unpauses before leaving so the game does not return to the menu with time still frozen.
        if (BotonMenu("pausa_menu", new Rect(xCaja, y, ancho, 56f), "MENÚ PRINCIPAL", "Tu agencia se guarda", false))
        { Pausar(false); J.VolverAlMenu(); }
        y += 66f;
        // Saves explicitly before quitting.
        if (BotonMenu("pausa_salir", new Rect(xCaja, y, ancho, 56f), "SALIR DEL JUEGO", "Tu agencia se guarda", false))
        { J.Guardar(); Application.Quit(); }
    }

    // --- ruleta de la agencia (V26) ---

    // Los premios en orden, con los pesos de la suerte de cada vuelta. La
    // probabilidad de cada casillero sale del peso y el total, con eso es fácil
    // de cambiar.
    private static readonly Premio[] Premios = new Premio[]
    {
        new Premio { tipo = TipoPremio.Plata, multiplicador = 1, peso = 22f, color = new Color(0.78f, 0.20f, 0.20f) },   // $BASE
        new Premio { tipo = TipoPremio.Lavado, multiplicador = 1, peso = 12f, color = new Color(0.20f, 0.45f, 0.80f) },  // LAVADO
        new Premio { tipo = TipoPremio.Plata, multiplicador = 2, peso = 16f, color = new Color(0.20f, 0.58f, 0.30f) },   // $2×
        new Premio { tipo = TipoPremio.Fama, multiplicador = 10, peso = 12f, color = new Color(0.55f, 0.30f, 0.70f) },   // FAMA +10
        new Premio { tipo = TipoPremio.Alquiler, multiplicador = 1, peso = 14f, color = new Color(0.90f, 0.50f, 0.15f) }, // ALQUILER
        new Premio { tipo = TipoPremio.Ganga, multiplicador = 1, peso = 12f, color = new Color(0.14f, 0.52f, 0.58f) },    // GANGA
        new Premio { tipo = TipoPremio.Plata, multiplicador = 4, peso = 8f, color = new Color(0.62f, 0.14f, 0.26f) },     // $4×
        new Premio { tipo = TipoPremio.Jackpot, multiplicador = 10, peso = 4f, color = new Color(0.96f, 0.76f, 0.20f) }    // ¡JACKPOT!
    };
    /// <summary>
    /// Number of wheel slices, one per prize.
    /// </summary>
    public static int CantidadPorciones { get { return Premios.Length; } }
    /// <summary>
    /// Color of slice i; the index must be within the prize array.
    /// </summary>
    public static Color ColorPorcion(int i) { return Premios[i].color; }
    /// <summary>
    /// Angle of one slice; with the eight prizes above that is 45 degrees.
    /// </summary>
    private static float GradosPorcion { get { return 360f / Premios.Length; } }

    /// <summary>
    /// Reads PlayerPrefs only the first time; unparsable or non-positive stored values count as
    /// never spun.
    /// </summary>
    private static DateTime? UltimoGiro
    {
        get
        {
            if (ticksUltimoGiro < 0)
            {
                long t;
                ticksUltimoGiro = long.TryParse(PlayerPrefs.GetString(ClaveRuleta, ""), out t) && t > 0 ? t : 0;
            }
            return ticksUltimoGiro > 0 ? new DateTime(ticksUltimoGiro, DateTimeKind.Utc) : (DateTime?)null;
        }
    }

    /// <summary>
    /// Time left until the next free spin; zero when the wheel has never been spun.
    /// </summary>
    private static TimeSpan FaltaParaRuleta
    {
        get
        {
            DateTime? ultimo = UltimoGiro;
            if (ultimo == null) return TimeSpan.Zero;
            TimeSpan falta = ultimo.Value + EsperaRuleta - DateTime.UtcNow;
            // If the stored time lies in the future, the wait is capped at one hour instead of
            // growing.
            return falta > EsperaRuleta ? EsperaRuleta : falta;
        }
    }
    public static bool RuletaDisponible { get { return FaltaParaRuleta <= TimeSpan.Zero; } }

    /// <summary>
    /// Formats a duration as minutes and seconds, rounded up; e.g. 125.3 s shows "02:06", and
    /// negative values show "00:00".
    /// </summary>
    private static string Reloj(TimeSpan falta)
    {
        int total = Mathf.Max(0, Mathf.CeilToInt((float)falta.TotalSeconds));
        return (total / 60).ToString("00") + ":" + (total % 60).ToString("00");
    }

    // La ruleta sale solo cuando no hay otra pantalla encima de la partida.
    private bool PuedeHaberRuleta
    {
        get { return !J.modoGuion && !J.enQuiebra && !J.demoTerminada && !J.festejoLeyenda; }
    }

    /// <summary>
    /// The request flag is consumed even when the wheel cannot open, so it is not opened later from
    /// a stale request.
    /// </summary>
    void RevisarPedidoRuleta()
    {
        if (!J.pedirRuleta) return;
        J.pedirRuleta = false;
        if (PuedeHaberRuleta && !pausa) AbrirRuleta();
    }

    /// <summary>
    /// Opens the wheel in a clean state and stops game time; any open panel or reset confirmation
    /// is closed.
    /// </summary>
    void AbrirRuleta()
    {
        ruletaAbierta = true;
        girando = false;
        premioElegido = -1;
        panel = Panel.Ninguno;
        confirmandoReintento = false;
        // Freezing time is why the spin animation uses real time instead of Time.time.
        Time.timeScale = 0f;
    }

    void CerrarRuleta()
    {
        ruletaAbierta = false;
        girando = false;
        // Restores the time scale that pause expects, so closing the wheel while paused keeps the
        // game frozen.
        Time.timeScale = pausa ? 0f : 1f;
    }

    /// <summary>
    /// Records the spin before the result is known, so quitting during the animation still uses up
    /// the hour.
    /// </summary>
    void Girar()
    {
        // El sorteo ya cuenta para la próxima hora, tenga o no visto el premio.
        ticksUltimoGiro = DateTime.UtcNow.Ticks;
        PlayerPrefs.SetString(ClaveRuleta, ticksUltimoGiro.ToString());
        PlayerPrefs.Save();

        // With eight 45-degree slices, prize 3 aims at 157.5 degrees plus up to 15.75 either way.
        premioElegido = ElegirPremio();
        // La punta para dentro del casillero elegido, con un poco de variación
        // para no caer siempre en su centro justo.
        float angulo = premioElegido * GradosPorcion + GradosPorcion / 2f + Random.Range(-GradosPorcion * .35f, GradosPorcion * .35f);
        // Starts from the current angle folded into 0–360 so the animation does not unwind earlier
        // turns.
        giroDesde = Mathf.Repeat(anguloRuleta, 360f);
        // Para que la punta (arriba) quede sobre `angulo`, la rueda termina en
        // 360° − angulo, después de seis vueltas.
        giroHasta = 360f * 6f + (360f - angulo);
        giroInicio = Time.realtimeSinceStartup;
        girando = true;
        // Reset so the first slice seen during the spin does not play a tick.
        ultimaPorcionTick = -1;
    }

    /// <summary>
    /// Weighted pick: subtracts each weight from a random draw in 0–total and returns the first
    /// slot that reaches zero.
    /// </summary>
    private static int ElegirPremio()
    {
        float total = 0f;
        foreach (Premio p in Premios) total += p.peso;
        // The weights above add up to 100, so each weight is its percentage; e.g. a draw of 30
        // passes slot 0 (30-22=8) and stops at slot 1 (8-12=-4).
        float tiro = Random.value * total;
        for (int i = 0; i < Premios.Length; i++)
        {
            tiro -= Premios[i].peso;
            if (tiro <= 0f) return i;
        }
        // Only reached if rounding leaves the draw slightly positive after the last slot.
        return 0;
    }

    /// <summary>
    /// Index of the prize of the current or last spin; -1 means no spin since the wheel was opened.
    /// </summary>
    private int premioElegido = -1;
    private int ultimaPorcionTick = -1;

    /// <summary>
    /// Moves the wheel along an ease-out curve over DuracionGiro real seconds and delivers the
    /// prize when it finishes.
    /// </summary>
    void AvanzarGiro()
    {
        if (!girando) return;

        float t = Mathf.Clamp01((Time.realtimeSinceStartup - giroInicio) / DuracionGiro);
        // Cubic ease-out: half way through the time (t = 0.5) the wheel has already covered 87.5%
        // of its rotation.
        float f = 1f - Mathf.Pow(1f - t, 3f);
        anguloRuleta = Mathf.Lerp(giroDesde, giroHasta, f);

        // Slice under the top pointer, measured the same way Girar computed the target angle.
        int porcion = Mathf.FloorToInt(Mathf.Repeat(-anguloRuleta, 360f) / GradosPorcion);
        if (porcion != ultimaPorcionTick)
        {
            // Plays a click each time the pointer crosses into a new slice, which slows naturally
            // with the easing.
            if (ultimaPorcionTick >= 0) Sonidos.Tocar("click", 0.45f);
            ultimaPorcionTick = porcion;
        }

        // Clearing girando first means the prize is delivered exactly once.
        if (t >= 1f)
        {
            girando = false;
            Entregar(Premios[premioElegido]);
        }
    }

    /// <summary>
    /// Text printed on a slice; cash slots scale with the game's current base amount, so their
    /// labels change as the base does.
    /// </summary>
    private string Etiqueta(Premio premio)
    {
        switch (premio.tipo)
        {
            case TipoPremio.Plata:
                return Catalogo.Plata(J.BaseRuleta * premio.multiplicador);
            case TipoPremio.Lavado:
                return "LAVADO";
            case TipoPremio.Fama:
                return "+" + premio.multiplicador + " FAMA";
            case TipoPremio.Alquiler:
                return "ALQUILER";
            case TipoPremio.Ganga:
                return "GANGA";
            default:
                return "¡JACKPOT!";
        }
    }

    /// <summary>
    /// Applies the prize through the game object and fills the result title and detail shown under
    /// the wheel.
    /// </summary>
    void Entregar(Premio premio)
    {
        switch (premio.tipo)
        {
            case TipoPremio.Lavado:
            {
                int cantidad = J.PremioLavado();
                // PremioLavado returns how many cars were cleaned; with none, the prize is paid as
                // the base amount in cash instead.
                if (cantidad > 0)
                {
                    tituloPremio = "¡LAVADO GRATIS!";
                    detallePremio = cantidad == 1 ? "Te dejamos impecable el auto del salón."
                                                  : "Te dejamos impecables los " + cantidad + " autos del salón.";
                }
                else
                {
                    long premioEnPlata = J.BaseRuleta;
                    J.PremioPlata(premioEnPlata);
                    tituloPremio = "¡LAVADO GRATIS!";
                    detallePremio = "Tus autos ya brillaban, así que te lo pagamos en efectivo: " + Catalogo.Plata(premioEnPlata) + ".";
                }
                break;
            }
            case TipoPremio.Fama:
                J.PremioFama(premio.multiplicador);
                tituloPremio = "¡+" + premio.multiplicador + " DE FAMA!";
                detallePremio = "En todo el barrio hablan bien de tu agencia.";
                break;
            case TipoPremio.Alquiler:
            {
                // Pays at least the base amount, or a full week of expenses if that is larger.
                long cobertura = Math.Max((long)J.GastoSemanal, J.BaseRuleta);
                J.PremioPlata(cobertura);
                tituloPremio = "¡ALQUILER PAGO!";
                detallePremio = "Te regalamos una semana de gastos: " + Catalogo.Plata(cobertura) + ".";
                break;
            }
            case TipoPremio.Ganga:
            {
                // PremioGanga devuelve la descripción del auto que puso en la subasta.
                string modelo = J.PremioGanga();
                tituloPremio = "¡GANGA!";
                detallePremio = "Te espera en la subasta (B): " + modelo + ".";
                break;
            }
            case TipoPremio.Jackpot:
            {
                long premioEnPlata = J.BaseRuleta * premio.multiplicador;
                J.PremioPlata(premioEnPlata);
                Sonidos.Tocar("logo", 1f);
                tituloPremio = "¡JACKPOT! " + Catalogo.Plata(premioEnPlata);
                detallePremio = "La rueda se puso de tu lado. ¡A invertirlo!";
                break;
            }
            // Plain cash slots land here: base amount times the slot's factor.
            default:
            {
                long premioEnPlata = J.BaseRuleta * premio.multiplicador;
                J.PremioPlata(premioEnPlata);
                tituloPremio = "¡GANASTE " + Catalogo.Plata(premioEnPlata) + "!";
                detallePremio = "Plata en mano para la agencia.";
                break;
            }
        }
        // Also posts the result as a notice so it stays visible after the wheel closes.
        J.Avisar("Ruleta: " + tituloPremio + " " + detallePremio, Juego.ColorOro);
    }

    // Etiqueta flotante de la ruleta: la cuenta regresiva, o "¡RULETA LISTA!"
    // titilando cuando ya se puede girar.
    void DibujarEtiquetaRuleta()
    {
        // Placed above the wheel object in the showroom; hidden in script mode or without a
        // showroom.
        if (J.salon == null || J.modoGuion) return;
        Vector2 p;
        if (!APantalla(J.salon.Ruleta + new Vector3(0, 1.25f, 0), out p)) return;

        Rect zona = new Rect(p.x - 50, p.y - 26, 100, 24);
        GUI.Box(zona, GUIContent.none, fondo);
        GUIStyle estilo = new GUIStyle(textoCentrado) { fontSize = 12, fontStyle = FontStyle.Bold };

        TimeSpan falta = FaltaParaRuleta;
        if (falta <= TimeSpan.Zero)
        {
            // Uses unscaled time so the blink continues while the game is paused or the wheel has
            // frozen time.
            bool titila = Mathf.PingPong(Time.unscaledTime * 2f, 1f) > 0.5f;
            estilo.normal.textColor = titila ? Juego.ColorOro : Juego.ColorBueno;
            GUI.Label(zona, "¡RULETA LISTA!", estilo);
        }
        else
        {
            estilo.normal.textColor = new Color(0.8f, 0.8f, 0.84f);
            GUI.Label(zona, "Ruleta  " + Reloj(falta), estilo);
        }
    }

    /// <summary>
    /// Full-screen wheel view, drawn with nested GUI matrices for the rotation.
    /// </summary>
    void DibujarRuleta()
    {
        // The animation steps only on repaint events, so it advances once per rendered frame no
        // matter how many input events arrive.
        if (Event.current.type == EventType.Repaint) AvanzarGiro();
        ArmarTexturasRuleta();

        // Kept so each rotated draw can be built from the scaled base and restored afterward.
        Matrix4x4 matrizOriginal = GUI.matrix;
        float ancho = AnchoVirtual;
        GUI.DrawTexture(new Rect(0, 0, ancho, AltoVirtual), Sprites.Liso(new Color(0, 0, 0, 0.78f)));

        Texture2D tituloRueda = TituloPixel("RULETA DE LA AGENCIA", 4f, true);
        // Centered the same way as the pause title, converting pixel width to virtual units.
        DibujarNitido(tituloRueda, ancho / 2f - tituloRueda.width / escala / 2f, 30f);

        GUIStyle instruccion = new GUIStyle(textoCentrado) { fontSize = 16 };
        instruccion.normal.textColor = new Color(0.8f, 0.8f, 0.84f);
        GUI.Label(new Rect(0f, 84f, ancho, 22f), "Una vuelta gratis cada hora", instruccion);

        Vector2 centro = new Vector2(ancho / 2f, 300f);
        // Moves the origin to the wheel center and rotates it, so the wheel texture is drawn
        // centered on (0,0).
        GUI.matrix = matrizOriginal * Matrix4x4.TRS(centro, Quaternion.Euler(0, 0, anguloRuleta), Vector3.one);
        GUI.DrawTexture(new Rect(-175, -175, 350, 350), texturaRuleta);

        GUIStyle etiqueta = new GUIStyle(textoCentrado) { fontSize = 16, fontStyle = FontStyle.Bold };
        for (int i = 0; i < Premios.Length; i++)
        {
            // Cada etiqueta va en el medio de su casillero, a 98 px del centro
            // de la rueda, girada junto con ella.
            float gradosRueda = anguloRuleta + i * GradosPorcion + GradosPorcion / 2f;
            // After rotating to the slice, moves 98 units out from the center and turns -90
            // degrees so the text runs along the radius.
            GUI.matrix = matrizOriginal * Matrix4x4.TRS(centro, Quaternion.Euler(0, 0, gradosRueda), Vector3.one)
                * Matrix4x4.TRS(new Vector3(0, -98f, 0), Quaternion.Euler(0, 0, -90), Vector3.one);
            bool jackpot = Premios[i].tipo == TipoPremio.Jackpot;
            etiqueta.normal.textColor = new Color(0, 0, 0, 0.55f);
            // Shadow copy one unit down and right, then the label on top.
            GUI.Label(new Rect(-59, -10, 120, 22), Etiqueta(Premios[i]), etiqueta);
            etiqueta.normal.textColor = jackpot ? new Color(0.3f, 0.16f, 0.02f) : Color.white;
            GUI.Label(new Rect(-60, -11, 120, 22), Etiqueta(Premios[i]), etiqueta);
        }
        // Restored so the pointer and text below are drawn without rotation.
        GUI.matrix = matrizOriginal;

        // El puntero arriba de la rueda, una sola cuña apuntando hacia abajo
        // al centro.
        GUI.DrawTexture(new Rect(centro.x - 18, centro.y - 175 - 22, 36, 44), texturaFlecha);

        // Everything under the wheel starts 22 units below its lower edge.
        float yInfo = centro.y + 175 + 22;
        // Four states: spinning, showing a result, ready to spin, or waiting for the next hour.
        if (girando)
        {
            GUI.Label(new Rect(0, yInfo + 14, ancho, 30), "Girando...", instruccion);
        }
        else if (premioElegido >= 0)
        {
            GUIStyle tituloEstilo = new GUIStyle(textoGrande) { alignment = TextAnchor.MiddleCenter, fontSize = 30 };
            tituloEstilo.normal.textColor = Juego.ColorOro;
            GUI.Label(new Rect(0, yInfo, ancho, 40), tituloPremio, tituloEstilo);

            GUIStyle detalle = new GUIStyle(textoCentrado) { fontSize = 17, wordWrap = true };
            GUI.Label(new Rect(ancho / 2f - 320f, yInfo + 42f, 640f, 44f), detallePremio, detalle);

            if (GUI.Button(new Rect(ancho / 2f - 120f, yInfo + 92f, 240f, 48f), "¡A TRABAJAR!", botonVerde))
                CerrarRuleta();
        }
        else if (RuletaDisponible)
        {
            if (GUI.Button(new Rect(ancho / 2f - 250f, yInfo + 20f, 240f, 54f), "¡GIRAR!", botonVerde))
                Girar();
            if (GUI.Button(new Rect(ancho / 2f + 10f, yInfo + 20f, 240f, 54f), "MÁS TARDE (Esc)", boton))
                CerrarRuleta();
        }
        else
        {
            GUIStyle falta = new GUIStyle(textoGrande) { alignment = TextAnchor.MiddleCenter, fontSize = 28 };
            falta.normal.textColor = new Color(0.86f, 0.86f, 0.9f);
            // The countdown is recomputed on every draw, so it ticks down while the view is open.
            GUI.Label(new Rect(0, yInfo, ancho, 40), "Próxima vuelta en " + Reloj(FaltaParaRuleta), falta);
            if (GUI.Button(new Rect(ancho / 2f - 120f, yInfo + 56f, 240f, 50f), "VOLVER (Esc)", boton))
                CerrarRuleta();
        }
    }

    // Rueda y flecha se dibujan una sola vez por corrida y reusan la misma
    // textura.
    void ArmarTexturasRuleta()
    {
        // The wheel is painted at 256 pixels and drawn at 350 virtual units, relying on bilinear
        // filtering.
        if (texturaRuleta == null) texturaRuleta = PintarRueda(256);
        if (texturaFlecha == null) texturaFlecha = PintarFlecha();
    }

    // Rueda real: un casillero de cada premio con su color, todo con borde
    // ancho, línea finita entre casilleros y eje redondo.
    private static Texture2D PintarRueda(int lado)
    {
        Texture2D textura = new Texture2D(lado, lado, TextureFormat.RGBA32, false);
        textura.filterMode = FilterMode.Bilinear;
        textura.wrapMode = TextureWrapMode.Clamp;
        Color[] colores = new Color[lado * lado];
        // Pixel centers run from 0 to lado-1, so the center sits between the two middle pixels.
        float centro = (lado - 1) / 2f;
        float radio = lado / 2f;
        Color dorado = new Color(0.55f, 0.36f, 0.08f);
        Color doradoClaro = new Color(0.86f, 0.64f, 0.18f);
        Color contorno = new Color(0.10f, 0.08f, 0.10f);
        // Holds the full slice angle (45 degrees for eight prizes), despite its name.
        float mediaPorcion = 360f / Premios.Length;

        for (int y = 0; y < lado; y++)
            for (int x = 0; x < lado; x++)
            {
                float dx = x - centro;
                float dy = y - centro;
                float d = Mathf.Sqrt(dx * dx + dy * dy);
                float frac = d / radio;

                Color c;
                // Bands by fraction of radius: above 1 empty, 0.88–1 rim (darker past 0.97),
                // 0.86–0.88 outline, under 0.13 hub, the rest slices.
                if (frac > 1f) c = Color.clear;
                else if (frac > 0.88f)
                {
                    c = frac > 0.97f ? dorado : doradoClaro;
                    // Lucecitas sobre el aro, dos por casillero, alternando colores.
                    float gAro = Mathf.Repeat(Mathf.Atan2(dx, dy) * Mathf.Rad2Deg, 360f);
                    // Lights every half slice give two per slice, 16 in all for eight prizes.
                    float paso = mediaPorcion / 2f;
                    // Snaps the pixel's angle to the nearest light, so only that light's distance
                    // needs testing.
                    int idPaso = Mathf.RoundToInt(gAro / paso);
                    float angAro = idPaso * paso * Mathf.Deg2Rad;
                    float rAro = radio * 0.935f;
                    float tx = Mathf.Sin(angAro) * rAro;
                    float ty = Mathf.Cos(angAro) * rAro;
                    // Lights sit at 0.935 of the radius and are 0.035 radius in size; with lado
                    // 256 that is about 120 and 4.5 pixels.
                    if (Mathf.Sqrt((dx - tx) * (dx - tx) + (dy - ty) * (dy - ty)) < radio * 0.035f)
                        c = idPaso % 2 == 0 ? new Color(1f, 0.97f, 0.80f) : new Color(1f, 0.55f, 0.25f);
                }
                else if (frac > 0.86f) c = contorno;
                else if (frac < 0.13f) c = frac > 0.10f ? dorado : doradoClaro;
                else
                {
                    float angulo = Mathf.Repeat(Mathf.Atan2(dx, dy) * Mathf.Rad2Deg, 360f);
                    // Clamped so a rounding edge at 360 degrees cannot index past the last prize.
                    int id = Mathf.Min(Premios.Length - 1, Mathf.FloorToInt(angulo / mediaPorcion));
                    c = Premios[id].color;
                    // un gradiente suave: más oscuro adentro, más intenso afuera
                    c = Color.Lerp(c * 0.72f, c, Mathf.InverseLerp(0.13f, 0.70f, frac));
                    // Multiplying by 0.72 also scaled alpha, so it is set back to opaque.
                    c.a = 1f;
                    float gradosAlLinea = Mathf.Repeat(angulo, mediaPorcion);
                    // Angular distance to the nearest slice edge, on either side.
                    gradosAlLinea = Mathf.Min(gradosAlLinea, mediaPorcion - gradosAlLinea);
                    // Converted to arc length at this radius, so the divider stays about 3 pixels
                    // wide from hub to rim.
                    if (gradosAlLinea * Mathf.Deg2Rad * d < 1.6f) c = contorno;
                }

                // Suavizado barato del borde: disimula el dentado del contorno.
                if (frac <= 1f && frac > 1f - 1.5f / radio) c.a *= Mathf.Clamp01((1f - frac) * radio / 1.5f);
                colores[y * lado + x] = c;
            }

        textura.SetPixels(colores);
        textura.Apply();
        return textura;
    }

    // Flecha indicadora, apuntando hacia abajo, arriba del centro de la rueda:
    // una cuña de 18×22 px con contorno oscuro, relleno rojo y un brillo claro
    // del lado izquierdo.
    private static Texture2D PintarFlecha()
    {
        // The wedge is 18 pixels wide at its widest row and 22 tall.
        const int w = 18, h = 22;
        Texture2D textura = new Texture2D(w, h, TextureFormat.RGBA32, false);
        // Point filtering keeps the small pixel-art arrow sharp when drawn at 36×44.
        textura.filterMode = FilterMode.Point;
        textura.wrapMode = TextureWrapMode.Clamp;

        Color contorno = new Color(0.12f, 0.06f, 0.06f);
        Color rojo = new Color(0.90f, 0.18f, 0.16f);
        Color punta = new Color(1f, 0.55f, 0.5f);

        for (int ay = 0; ay < h; ay++)
        {
            // Half width grows linearly from 0 at row 0 to 9 at the top row; Unity textures put
            // row 0 at the bottom, so the tip points down.
            float mitad = 9f * (ay / (float)(h - 1));
            for (int ax = 0; ax < w; ax++)
            {
                float distCentro = Mathf.Abs(ax + 0.5f - w / 2f);
                Color col = Color.clear;
                if (distCentro <= mitad)
                {
                    // Outline on the last 1.5 units of each side and on the top and bottom rows,
                    // red inside.
                    col = distCentro > mitad - 1.5f || ay == h - 1 || ay == 0 ? contorno : rojo;
                    // A lighter band on the left inner edge gives the highlight.
                    if (col == rojo && ax < w / 2 && distCentro > mitad - 4f)
                        col = punta;
                }
                textura.SetPixel(ax, ay, col);
            }
        }
        textura.Apply();
        return textura;
    }

    // Rectángulos de los botones por nombre, escala virtual y zonas ocupadas del frame.
    public readonly Dictionary<string, Rect> botones = new Dictionary<string, Rect>();
    /// <summary>
    /// Starts at 1 so AnchoVirtual has a value before the first OnGUI sets it.
    /// </summary>
    float escala = 1f;
    /// <summary>
    /// Rectangles registered through Ocupar in the current OnGUI pass.
    /// </summary>
    readonly List<Rect> zonasOcupadas = new List<Rect>();

    // --- fondo de inicio y demo (V23) ---

    // Un degrade horizontal pintado a mano que oscurece la izquierda de la
    // pantalla y se vuelve transparente hacia la derecha.
    Texture2D Degrade()
    {
        // Built once and reused; it is stretched to whatever rectangle it is drawn in.
        if (degrade != null) return degrade;
        degrade = new Texture2D(256, 1, TextureFormat.RGBA32, false);
        degrade.filterMode = FilterMode.Bilinear;
        degrade.wrapMode = TextureWrapMode.Clamp;
        for (int i = 0; i < 256; i++)
        {
            float t = i / 255f;
            // Alpha stays at 0.95 up to 45% of the width, then eases to 0 at the right edge; e.g.
            // t = 0.725 gives 0.475.
            float vinetaArriba = 0.95f * (1f - Mathf.SmoothStep(0f, 1f, Mathf.InverseLerp(0.45f, 1f, t)));
            degrade.SetPixel(i, 0, new Color(0.03f, 0.03f, 0.05f, vinetaArriba));
        }
        degrade.Apply();
        return degrade;
    }

    bool MostrarAyudas
    {
        // Read from PlayerPrefs on each access; enabled unless set to 0.
        get { return PlayerPrefs.GetInt(ClaveAyudas, 1) == 1; }
        // Saves immediately so the choice survives a crash or forced quit.
        set { PlayerPrefs.SetInt(ClaveAyudas, value ? 1 : 0); PlayerPrefs.Save(); }
    }

    // --- títulos como píxel art (V27) ---

    // Bitmap del título a la resolución real de la pantalla; la caché es por
    // texto+tamaño para no reprocesar.
    Texture2D TituloPixel(string texto, float tamanoVirtual, bool dorado)
    {
        // Pixel size of one font square at the real resolution; e.g. 2.4 at scale 1.5 rounds to 4,
        // with a minimum of 1.
        int cuadrado = Mathf.Max(1, Mathf.RoundToInt(tamanoVirtual * escala));
        // Size is part of the key, so a resolution change renders new bitmaps; earlier ones stay
        // in the dictionary.
        string clave = texto + "|" + cuadrado + "|" + dorado;
        Texture2D titulo;
        // A destroyed texture compares equal to null in Unity, so it gets rendered again.
        if (titulosPixel.TryGetValue(clave, out titulo) && titulo != null) return titulo;
        FuentePixel.Estilo estilo = dorado ? FuentePixel.Estilo.Dorado(cuadrado) : FuentePixel.Estilo.Blanco(cuadrado);
        titulo = FuentePixel.Renderizar(texto, cuadrado, estilo);
        titulosPixel[clave] = titulo;
        return titulo;
    }

    // Dibuja un bitmap de píxel art a su tamaño real en pantalla (sin el
    // filtrado bilineal que emborrona el texto al escalar).
    Rect DibujarNitido(Texture2D textura, float x, float y, float alfa = 1f)
    {
        // Dividing by escala makes one texel cover exactly one screen pixel once the scale matrix
        // is applied.
        Rect zona = new Rect(x, y, textura.width / escala, textura.height / escala);
        Color viejo = GUI.color;
        GUI.color = new Color(1f, 1f, 1f, alfa);
        GUI.DrawTexture(zona, textura);
        // Restores the previous tint so callers keep their own GUI.color.
        GUI.color = viejo;
        return zona;
    }

    // Iconos de las filas de Cómo se juega, armados una sola vez.
    void ArmarIconos()
    {
        // All four icons are created together, so checking the first one is enough.
        if (iconoAuto != null) return;
        iconoAuto = SpritesClasicos.Auto(Carroceria.Sedan, Catalogo.ColoresAuto[0]).texture;
        iconoCliente = SpritesClasicos.Persona(new Color(0.30f, 0.45f, 0.70f), new Color(0.96f, 0.82f, 0.68f), new Color(0.40f, 0.25f, 0.12f), false).texture;
        iconoDueno = SpritesClasicos.Persona(new Color(0.14f, 0.16f, 0.22f), new Color(0.92f, 0.76f, 0.60f), new Color(0.20f, 0.13f, 0.08f), true).texture;
        iconoTelefono = SpritesClasicos.Telefono().texture;
    }

    // Una tarjeta del menú con hover suave. Devuelve true si el clic cae en ella.
    bool BotonMenu(string clave, Rect zona, string titulo, string subtitulo, bool destacado)
    {
        botones[clave] = zona;
        // The fake cursor, when set, replaces the real one for hover only; the click is still read
        // from the real event.
        bool encima = zona.Contains(cursorFalso ?? Event.current.mousePosition);
        Color fondo = destacado ? new Color(0.16f, 0.42f, 0.22f, encima ? 0.98f : 0.9f)
                                : new Color(0.10f, 0.11f, 0.15f, encima ? 0.96f : 0.82f);
        // Non-highlighted cards get a lighter fill on hover; highlighted ones just become more
        // opaque.
        if (encima && !destacado) fondo = new Color(0.20f, 0.22f, 0.30f, 0.96f);
        GUI.DrawTexture(zona, Sprites.Liso(fondo));
        GUI.DrawTexture(new Rect(zona.x, zona.y, encima ? 6f : 3f, zona.height),
            Sprites.Liso(encima ? Juego.ColorOro : new Color(0.35f, 0.37f, 0.42f)));

        GUIStyle estilo = new GUIStyle(texto) { fontSize = 21, fontStyle = FontStyle.Bold, wordWrap = false };
        estilo.normal.textColor = encima ? Juego.ColorOro : Color.white;
        // Without a subtitle the title is centered vertically; with one it moves to the top of the
        // card.
        float y = string.IsNullOrEmpty(subtitulo) ? zona.y + zona.height / 2f - 13f : zona.y + 6f;
        GUI.Label(new Rect(zona.x + 22f + (encima ? 4f : 0f), y, zona.width - 30f, 28f), titulo, estilo);
        if (!string.IsNullOrEmpty(subtitulo))
        {
            GUIStyle sub = new GUIStyle(textoChico) { wordWrap = false };
            sub.normal.textColor = new Color(0.72f, 0.74f, 0.78f);
            GUI.Label(new Rect(zona.x + 22f + (encima ? 4f : 0f), zona.y + 32f, zona.width - 30f, 20f), subtitulo, sub);
        }
        // GUIStyle.none makes the button invisible but still clickable over the card just drawn.
        return GUI.Button(zona, GUIContent.none, GUIStyle.none);
    }

    /// <summary>
    /// Returns null when there is no save, which hides the continue button and the new-game
    /// confirmation.
    /// </summary>
    string ResumenGuardado()
    {
        Guardado g = J.LeerResumenGuardado();
        if (g == null) return null;
        int nivel = Catalogo.NivelPorGanancia(g.totalVentas);
        return Catalogo.NombreNivel[nivel] + "  ·  " + Catalogo.Plata(g.plata) + "  ·  semana "
            + Mathf.Max(1, g.semana) + "  ·  " + g.autosVendidos + " vendidos";
    }

    void DibujarMenu()
    {
        ArmarIconos();
        float ahora = Time.time;
        // The gradient is stretched over the left 800 units only, darkening behind the logo and
        // buttons.
        GUI.DrawTexture(new Rect(0, 0, 800f, AltoVirtual), Degrade());

        // Logo grande, con un flote suave.
        float escalaLogo = Mathf.Min(5.2f, 5.090909f);
        // Logo pixel size follows the screen scale, with a minimum of 2.
        Texture2D titulo = Logo.Generar(Mathf.Max(2, Mathf.RoundToInt(escalaLogo * escala)));
        // Bobs ±3 units with a period of about 4.8 seconds.
        float hojear = Mathf.Sin(ahora * 1.3f) * 3f;
        Rect zonaLogo = DibujarNitido(titulo, 52f, 30f + hojear);
        GUIStyle subtitulo = new GUIStyle(texto) { fontSize = 17, fontStyle = FontStyle.Italic, wordWrap = false };
        subtitulo.normal.textColor = new Color(0.86f, 0.86f, 0.82f);
        // Subtracting the bob cancels it, so the tagline stays still under the moving logo.
        float yTagline = zonaLogo.yMax + 4f - hojear;
        GUI.Label(new Rect(60f, yTagline, 620f, 26f),
            "Pulí. Regateá. Comprá barato. Hacé crecer tu imperio.", subtitulo);

        float x = 60f;
        // Buttons start at least 290 units down, or lower if the logo is tall.
        float yBotones = Mathf.Max(yTagline + 40f, 290f);
        float ancho = 380f, alto = 56f;
        float paso = alto + 10f;
        string resumen = ResumenGuardado();
        if (resumen != null)
        {
            if (BotonMenu("menu_continuar", new Rect(x, yBotones, ancho, alto), "CONTINUAR", resumen, true))
            {
                subMenu = SubMenu.Ninguno;
                J.ArrancarPartida(false);
                // Returns at once so nothing else of the menu is drawn in this pass after the game
                // starts.
                return;
            }
            yBotones += paso;
        }
        if (BotonMenu("menu_nueva", new Rect(x, yBotones, ancho, alto), "NUEVA PARTIDA",
            "Un garaje de barrio, $5.000 y un sedán gastado", resumen == null))
        {
            // Si ya hay partida guardada, se confirma antes de borrarla (V20).
            if (resumen != null) subMenu = SubMenu.ConfirmarNueva;
            else { subMenu = SubMenu.Ninguno; J.ArrancarPartida(true); return; }
        }
        yBotones += paso;
        if (BotonMenu("menu_ayuda", new Rect(x, yBotones, ancho, alto), "CÓMO SE JUEGA",
            "Todo lo que tenés que saber en un minuto", false))
            subMenu = subMenu == SubMenu.ComoSeJuega ? SubMenu.Ninguno : SubMenu.ComoSeJuega;
        yBotones += paso;
        if (BotonMenu("menu_opciones", new Rect(x, yBotones, ancho, alto), "OPCIONES",
            "Música, sonido, pantalla y partida guardada", false))
            subMenu = subMenu == SubMenu.Opciones ? SubMenu.Ninguno : SubMenu.Opciones;
        yBotones += paso;
        if (BotonMenu("menu_salir", new Rect(x, yBotones, ancho, alto), "SALIR", null, false))
            Application.Quit();

        DibujarCartelAbierto(ahora);
        DibujarPieDeMenu();
        DibujarCintaConsejos(ahora);

        // Overlays are drawn last so they cover the menu; the confirmations reuse resumen in their
        // text.
        switch (subMenu)
        {
            case SubMenu.ComoSeJuega: DibujarComoSeJuega(); break;
            case SubMenu.Opciones: DibujarOpciones(); break;
            case SubMenu.ConfirmarNueva:
                DibujarConfirmar("¿Empezar una agencia nueva?",
                    "Se borra la que tenés guardada: " + resumen + ".",
                    "SÍ, EMPEZAR DE CERO",
                    delegate { subMenu = SubMenu.Ninguno; J.ArrancarPartida(true); });
                break;
            case SubMenu.ConfirmarBorrar:
                DibujarConfirmar("¿Borrar la partida guardada?",
                    "No se puede deshacer. La próxima vez arrancás de cero.",
                    "SÍ, BORRAR",
                    delegate { subMenu = SubMenu.Opciones; J.BorrarPartidaGuardada(); });
                break;
        }
    }

    // Cartelito de neón que respira y parpadea parejo todo el loop.
    void DibujarCartelAbierto(float t)
    {
        Texture2D neon = TituloPixelNeon("ABIERTO", 4.2f);
        // A 6.5-second loop for the sign's flicker.
        float ciclo = t % 6.5f;
        // Parpadeo tipo neón: dos microcortes por vuelta, respiración el resto del loop.
        float intensidad = (ciclo > 5.60f && ciclo < 5.70f) || (ciclo > 5.85f && ciclo < 5.95f)
            ? 0.25f : 0.9f + Mathf.Sin(t * 9f) * 0.05f;
        float ancho = neon.width / escala;
        float alto = neon.height / escala;
        float xCartel = AnchoVirtual - ancho - 46f;
        float yCartel = 34f;
        Rect caja = new Rect(xCartel - 16, yCartel - 12, ancho + 32, alto + 44);
        GUI.DrawTexture(caja, Sprites.Liso(new Color(0.05f, 0.06f, 0.08f, 0.85f)));
        GUI.DrawTexture(new Rect(caja.x, caja.y, caja.width, 2f), Sprites.Liso(new Color(0.3f, 0.32f, 0.36f)));
        GUI.DrawTexture(new Rect(caja.x, caja.yMax - 2f, caja.width, 2f), Sprites.Liso(new Color(0.3f, 0.32f, 0.36f)));
        Color viejo = GUI.color;
        // A faint green copy drawn 6 units larger acts as the glow behind the crisp sign.
        GUI.color = new Color(0.4f, 1f, 0.5f, 0.18f * intensidad);
        GUI.DrawTexture(new Rect(xCartel - 6, yCartel - 6, ancho + 12, alto + 12), neon);
        GUI.color = viejo;
        DibujarNitido(neon, xCartel, yCartel, intensidad);
        GUIStyle lema = new GUIStyle(textoChico) { alignment = TextAnchor.MiddleCenter };
        lema.normal.textColor = new Color(0.62f, 0.66f, 0.7f);
        GUI.Label(new Rect(caja.x, caja.yMax - 24f, caja.width, 18f), "de lunes a lunes", lema);
    }

    // Un ABIERTO de neón propio, en verde.
    Texture2D TituloPixelNeon(string texto, float tamanoVirtual)
    {
        int cuadrado = Mathf.Max(1, Mathf.RoundToInt(tamanoVirtual * escala));
        // Separate key prefix so the green version never collides with a white or gold title of
        // the same text.
        string clave = "neon|" + texto + "|" + cuadrado;
        Texture2D titulo;
        if (titulosPixel.TryGetValue(clave, out titulo) && titulo != null) return titulo;
        FuentePixel.Estilo estilo = new FuentePixel.Estilo
        {
            arriba = new Color(0.75f, 1f, 0.7f),
            abajo = new Color(0.25f, 0.92f, 0.4f),
            contorno = new Color(0.04f, 0.2f, 0.08f),
            grosorContorno = Mathf.Max(1, cuadrado / 3),
            sombra = new Color(0, 0, 0, 0f), sombraX = 0, sombraY = 0
        };
        titulo = FuentePixel.Renderizar(texto, cuadrado, estilo);
        titulosPixel[clave] = titulo;
        return titulo;
    }

    void DibujarPieDeMenu()
    {
        GUIStyle pie = new GUIStyle(textoChico) { wordWrap = false };
        pie.normal.textColor = new Color(0.55f, 0.57f, 0.62f);
        GUI.DrawTexture(new Rect(50, AltoVirtual - 76f, 470f, 44f), Sprites.Liso(new Color(0.03f, 0.03f, 0.05f, 0.72f)));
        pie.normal.textColor = new Color(0.72f, 0.74f, 0.78f);
        // Rich text lets the DEMO tag take its own color inside the version line.
        string modo = Version + (Juego.EsDemo ? "  ·  " + Pintar("DEMO", Juego.ColorOro) : "");
        GUI.Label(new Rect(60, AltoVirtual - 70f, 400f, 18f), modo, pie);
        GUI.Label(new Rect(60, AltoVirtual - 54f, 600f, 18f),
            "Mouse: clickeá para trabajar  ·  WASD: caminá  ·  Esc: pausa", pie);
    }

    // Consejos de juego pasando en goteo abajo de todo.
    void DibujarCintaConsejos(float t)
    {
        Rect cinta = new Rect(0, AltoVirtual - 30f, AnchoVirtual, 30);
        GUI.DrawTexture(cinta, Sprites.Liso(new Color(0.02f, 0.02f, 0.03f, 0.92f)));
        GUI.DrawTexture(new Rect(0, cinta.y, AnchoVirtual, 2), Sprites.Liso(Juego.ColorOro));
        string mensaje = "";
        // The whole tip string is rebuilt on every call.
        foreach (string c in Consejos) mensaje += "CONSEJO:  " + c + "          •          ";
        GUIStyle estilo = new GUIStyle(textoChico) { fontSize = 13, wordWrap = false };
        estilo.normal.textColor = new Color(0.85f, 0.86f, 0.82f);
        float ancho = estilo.CalcSize(new GUIContent(mensaje)).x;
        // Scrolls at 55 virtual units per second and wraps at the message width.
        float desplazamiento = (t * 55f) % ancho;
        // The group clips to the strip, and its coordinates start at the strip's corner.
        GUI.BeginGroup(cinta);
        GUI.Label(new Rect(-desplazamiento, 6, ancho, 22), mensaje, estilo);
        // A second copy right after the first fills the gap as the first scrolls out, so the loop
        // has no seam.
        GUI.Label(new Rect(ancho - desplazamiento, 6, ancho, 22), mensaje, estilo);
        GUI.EndGroup();
    }

    // Guía con íconos de pixel art y secciones en píxel art a tamaño real (V27).
    void DibujarComoSeJuega()
    {
        float ancho = 660f;
        // Registered through Ocupar; in the menu the whole screen already counts as interface.
        Rect caja = Ocupar(new Rect(AnchoVirtual - ancho - 30f, 24f, ancho, AltoVirtual - 70f));
        GUI.DrawTexture(caja, Sprites.Liso(new Color(0.05f, 0.05f, 0.08f, 0.96f)));
        GUI.DrawTexture(new Rect(caja.x, caja.y, caja.width, 3), Sprites.Liso(Juego.ColorOro));
        Texture2D titulo = TituloPixel("CÓMO SE JUEGA", 3.2f, true);
        DibujarNitido(titulo, caja.x + 22, caja.y + 16);
        if (GUI.Button(new Rect(caja.xMax - 46, caja.y + 14, 32, 28), "X", botonInicio))
            subMenu = SubMenu.Ninguno;

        Rect zonaDesplazable = new Rect(caja.x + 16, caja.y + 70, caja.width - 24, caja.height - 82);
        float anchoInterno = zonaDesplazable.width - 22f;
        // The scroll content has a fixed height of 1500 units, regardless of what the text
        // actually needs.
        desplazamientoAyuda = GUI.BeginScrollView(zonaDesplazable, desplazamientoAyuda,
            new Rect(0, 0, anchoInterno, 1500f));
        float y = 0f;
        GUIStyle parrafo = new GUIStyle(texto) { fontSize = 15 };

        // Each helper draws one block and returns the y where the next one starts.
        y = Seccion("EL OBJETIVO", y, anchoInterno);
        y = Parrafo("Arrancás con un garaje de barrio, " + Catalogo.Plata(5000) + " y un sedán gastado. Comprá autos, dejalos impecables y vendelos más caros de lo que te salieron. Con cada venta tu agencia crece, y con ella los autos que te ofrecen.", y, anchoInterno, parrafo);

        y = Seccion("CLICKEÁ PARA GANAR", y, anchoInterno);
        y = ConIcono(iconoAuto, "Un auto: lo pulís. Cada click sube lo que vale. Impecable se vende hasta un 30% más caro y atrae más clientes.", y, anchoInterno, parrafo);
        y = ConIcono(iconoCliente, "Un cliente: regateás. Cada click sube su oferta, pero le gasta paciencia.", y, anchoInterno, parrafo);
        y = ConIcono(iconoTelefono, "El teléfono del escritorio: llamás a tus contactos. Al llenar la barra te cae una ganga en la subasta, a mitad de precio.", y, anchoInterno, parrafo);
        y = ConIcono(iconoDueno, "Vos caminás por el salón. Si clickeás algo lejos, vas solo hasta ahí y al llegar el click cuenta.", y, anchoInterno, parrafo);

        y = Seccion("EL REGATEO", y, anchoInterno);
        y = Parrafo("Nadie te dice cuánta plata tiene. Mirá su cara: " + Pintar("TRANQUILO", Juego.ColorBueno) + " todavía da más, " + Pintar("DUDANDO", Juego.ColorOro) + " está cerca de su techo, " + Pintar("¡NO DA MÁS!", Juego.ColorMalo) + " ya llegó. Si seguís insistiendo se va enojado y perdés fama. Espacio vende, Q lo deja ir.", y, anchoInterno, parrafo);

        y = Seccion("LA SUBASTA", y, anchoInterno);
        y = Parrafo("Ves el estado y los kilómetros de cada auto, pero no sus fallas escondidas. Si vendés uno con falla, el cliente vuelve furioso: le devolvés parte de la plata y tu fama cae. El mecánico de confianza te las muestra antes de comprar.", y, anchoInterno, parrafo);

        y = Seccion("MEJORAS Y EMPLEADOS", y, anchoInterno);
        y = Parrafo("Mejorá tu click (pulidora, curso de ventas, agenda, manos de oro, carisma), contratá un lavador que pule solo y un vendedor que atiende solo, y hacé crecer el negocio con publicidad, más lugares en el salón y contactos en la subasta. Los empleados cobran sueldo cada semana.", y, anchoInterno, parrafo);

        y = Seccion("LA SEMANA", y, anchoInterno);
        y = Parrafo("Cada " + Mathf.RoundToInt(90f) + " segundos pagás alquiler y sueldos. Una semana en rojo se perdona. Dos seguidas, quebrás y el banco te cierra la agencia.", y, anchoInterno, parrafo);

        y = Seccion("CRECÉ", y, anchoInterno);
        // One line per level, with the sales threshold needed to reach it; the first level is the
        // start.
        for (int i = 0; i < Catalogo.NombreNivel.Length; i++)
        {
            string hito = i == 0 ? "donde empezás" : "facturando " + Catalogo.Plata(Catalogo.UmbralNivel[i]);
            GUI.Label(new Rect(14, y, anchoInterno - 14, 22), Pintar((i + 1) + ".  " + Catalogo.NombreNivel[i], Juego.ColorOro) + "   " + hito, parrafo);
            y += 24f;
        }
        y += 10f;

        y = Seccion("CONTROLES", y, anchoInterno);
        string[,] controles = {
            { "Click izquierdo", "trabajar sobre algo, o caminar hasta donde clickeás" },
            { "WASD / flechas", "caminar" },
            { "Espacio", "venderle al cliente con el que regateás" },
            { "Q", "dejar ir al cliente" },
            { "B", "abrir la subasta" },
            { "M", "abrir las mejoras" },
            { "R", "reintentar desde cero" },
            { "Esc", "cerrar paneles y pausa" }
        };
        // Each control row is a key box on the left and its description to the right.
        for (int i = 0; i < controles.GetLength(0); i++)
        {
            Rect tecla = new Rect(14, y, 150, 24);
            GUI.DrawTexture(tecla, Sprites.Liso(new Color(0.16f, 0.17f, 0.22f)));
            GUIStyle estiloTecla = new GUIStyle(textoCentrado) { fontSize = 14, fontStyle = FontStyle.Bold };
            GUI.Label(tecla, controles[i, 0], estiloTecla);
            GUI.Label(new Rect(176, y + 2, anchoInterno - 180, 24), controles[i, 1], parrafo);
            y += 30f;
        }
        GUI.EndScrollView();
    }

    /// <summary>
    /// Adds 8 units before the title and 6 after; its height comes from the rendered bitmap.
    /// </summary>
    float Seccion(string titulo, float y, float ancho)
    {
        y += 8f;
        Texture2D textura = TituloPixel(titulo, 2.4f, true);
        GUI.DrawTexture(new Rect(4, y, textura.width / escala, textura.height / escala), textura);
        y += textura.height / escala + 6f;
        return y;
    }

    /// <summary>
    /// Height comes from the wrapped text at the available width, plus 12 units of spacing.
    /// </summary>
    float Parrafo(string contenido, float y, float ancho, GUIStyle estilo)
    {
        float alto = estilo.CalcHeight(new GUIContent(contenido), ancho - 14f);
        GUI.Label(new Rect(14, y, ancho - 14f, alto), contenido, estilo);
        return y + alto + 12f;
    }

    // Texto con un icono a la izquierda: el alto del texto manda sobre el del icono.
    float ConIcono(Texture2D icono, string contenido, float y, float ancho, GUIStyle estilo)
    {
        float alto = estilo.CalcHeight(new GUIContent(contenido), ancho - 110f);
        // Rows are at least 46 units tall; e.g. 20-unit text is centered at y+13 and the 44-unit
        // icon at y+1.
        float yTexto = y + (Mathf.Max(46f, alto) - alto) / 2f;
        GUI.DrawTexture(new Rect(14, y + Mathf.Max(46f, alto) / 2f - 22f, 80, 44), icono, ScaleMode.ScaleToFit);
        GUI.Label(new Rect(104, yTexto, ancho - 110f, alto), contenido, estilo);
        return y + Mathf.Max(46f, alto) + 10f;
    }

    // Opciones reales: pantalla completa, música y sonido se recuerdan (V20).
    void DibujarOpciones()
    {
        // El panel va en una esquina limpia para no tapar los botones del menú (V31).
        Rect caja = Ocupar(new Rect(AnchoVirtual - 530f, 140f, 480f, 442f));
        GUI.DrawTexture(caja, Sprites.Liso(new Color(0.05f, 0.05f, 0.08f, 0.96f)));
        GUI.DrawTexture(new Rect(caja.x, caja.y, caja.width, 3), Sprites.Liso(Juego.ColorOro));
        Texture2D titulo = TituloPixel("OPCIONES", 3.2f, true);
        DibujarNitido(titulo, caja.x + 22, caja.y + 16);
        if (GUI.Button(new Rect(caja.xMax - 46, caja.y + 14, 32, 28), "X", botonInicio))
            subMenu = SubMenu.Ninguno;

        float y = caja.y + 84f;
        GUIStyle etiqueta = new GUIStyle(texto) { fontSize = 17 };
        GUI.Label(new Rect(caja.x + 24, y + 6, 260, 26), "Pantalla completa", etiqueta);
        // Each row is a two-state button showing the current value; clicking flips it.
        if (GUI.Button(new Rect(caja.xMax - 164, y, 140, 36), Screen.fullScreen ? "SÍ" : "NO", Screen.fullScreen ? botonVerdeInicio : botonInicio))
            Screen.fullScreen = !Screen.fullScreen;

        y += 56f;
        GUI.Label(new Rect(caja.x + 24, y + 6, 260, 26), "Música", etiqueta);
        if (GUI.Button(new Rect(caja.xMax - 164, y, 140, 36), Musica.Encendida ? "SÍ" : "NO", Musica.Encendida ? botonVerdeInicio : botonInicio))
            Musica.Encendida = !Musica.Encendida;

        y += 56f;
        GUI.Label(new Rect(caja.x + 24, y + 6, 260, 26), "Efectos de sonido", etiqueta);
        if (GUI.Button(new Rect(caja.xMax - 164, y, 140, 36), Sonidos.Encendidos ? "SÍ" : "NO", Sonidos.Encendidos ? botonVerdeInicio : botonInicio))
            Sonidos.Encendidos = !Sonidos.Encendidos;

        y += 56f;
        GUI.Label(new Rect(caja.x + 24, y + 6, 260, 26), "Mostrar ayudas en el juego", etiqueta);
        if (GUI.Button(new Rect(caja.xMax - 164, y, 140, 36), MostrarAyudas ? "SÍ" : "NO", MostrarAyudas ? botonVerdeInicio : botonInicio))
            MostrarAyudas = !MostrarAyudas;

        y += 56f;
        GUI.Label(new Rect(caja.x + 24, y + 6, 260, 26), "Partida guardada", etiqueta);
        bool hayPartida = J.HayPartidaGuardada;
        // When there is no save the click does nothing; otherwise it asks for confirmation first.
        if (GUI.Button(new Rect(caja.xMax - 164, y, 140, 36), hayPartida ? "BORRAR" : "NO HAY", hayPartida ? botonInicio : botonApagadoInicio) && hayPartida)
            subMenu = SubMenu.ConfirmarBorrar;
    }

    /// <summary>
    /// Generic modal for the menu; the accept action is passed in as a delegate.
    /// </summary>
    void DibujarConfirmar(string titulo, string cuerpoTexto, string aceptar, System.Action alAceptar)
    {
        GUI.DrawTexture(new Rect(0, 0, AnchoVirtual, AltoVirtual), Sprites.Liso(new Color(0, 0, 0, 0.6f)));
        Rect caja = Ocupar(new Rect(AnchoVirtual / 2f - 250f, 250f, 500f, 220f));
        GUI.DrawTexture(caja, Sprites.Liso(new Color(0.05f, 0.05f, 0.08f, 0.98f)));
        GUI.DrawTexture(new Rect(caja.x, caja.y, caja.width, 3), Sprites.Liso(Juego.ColorMalo));
        GUIStyle estiloTitulo = new GUIStyle(textoGrande) { alignment = TextAnchor.MiddleCenter };
        GUI.Label(new Rect(caja.x, caja.y + 20, caja.width, 34), titulo, estiloTitulo);
        GUIStyle estiloCuerpo = new GUIStyle(textoCentrado) { wordWrap = true };
        GUI.Label(new Rect(caja.x + 24, caja.y + 62, caja.width - 48, 60), cuerpoTexto, estiloCuerpo);
        if (GUI.Button(new Rect(caja.x + 24, caja.yMax - 62, 220, 42), aceptar, botonVerdeInicio))
            alAceptar();
        if (GUI.Button(new Rect(caja.xMax - 244, caja.yMax - 62, 220, 42), "NO (Esc)", botonInicio))
            subMenu = subMenu == SubMenu.ConfirmarBorrar ? SubMenu.Opciones : SubMenu.Ninguno;
    }

    /// <summary>
    /// Also toggles the game time scale; CerrarRuleta reads pausa to restore it.
    /// </summary>
    void Pausar(bool valor)
    {
        pausa = valor;
        Time.timeScale = valor ? 0f : 1f;
    }

    void DibujarMejoras()
    {
        const float ancho = 720f;
        const float alto = 580f;
        Rect caja = Ocupar(new Rect(AnchoVirtual / 2f - ancho / 2f, 76f, ancho, alto));
        GUI.Box(caja, GUIContent.none, fondoOscuro);
        float x = caja.x + 18;
        float y = caja.y + 12;

        Texture2D tituloMejoras = TituloPixel("MEJORAS", 2.4f, true);
        DibujarNitido(tituloMejoras, x, y + 2);
        if (GUI.Button(new Rect(caja.xMax - 46, y, 32, 28), "X", boton))
            panel = Panel.Ninguno;
        y += 36f;

        // Content height: 70 units per upgrade row plus 90 for the three 28-unit headers and a
        // bottom margin.
        float altoListado = 0f;
        foreach (Mejora m in Mejoras.Todas) altoListado += 70f;
        altoListado += 90f;
        Rect zonaDesplazable = new Rect(x, y, ancho - 26f, caja.yMax - y - 10f);
        // Taken before BeginScrollView updates the offset, so it matches the position the content
        // is drawn at in this pass.
        origenScrollMejoras = new Vector2(zonaDesplazable.x, zonaDesplazable.y) - desplazamientoMejoras;
        desplazamientoMejoras = GUI.BeginScrollView(zonaDesplazable, desplazamientoMejoras,
            new Rect(0, 0, ancho - 46f, altoListado));

        float yLista = 0f;
        foreach (TipoMejora tipo in new[] { TipoMejora.Click, TipoMejora.Empleado, TipoMejora.Negocio })
        {
            // Three fixed groups in this order; an upgrade whose type is none of these is not
            // listed.
            string nombre = tipo == TipoMejora.Click ? "EL CLICK" :
                            (tipo == TipoMejora.Empleado ? "EMPLEADOS (cobran sueldo)" : "EL NEGOCIO");
            GUIStyle estiloTipo = new GUIStyle(texto) { fontStyle = FontStyle.Bold };
            estiloTipo.normal.textColor = Juego.ColorOro;
            GUI.Label(new Rect(0, yLista, 400, 24), nombre, estiloTipo);
            yLista += 28f;
            foreach (Mejora mejora in Mejoras.Todas)
            {
                if (mejora.tipo != tipo) continue;
                yLista = DibujarMejora(mejora, yLista, ancho - 46f);
            }
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// Draws one 64-unit row and returns the y for the next, 6 units lower.
    /// </summary>
    float DibujarMejora(Mejora mejora, float y, float ancho)
    {
        int nivel = J.Nivel(mejora.id);
        bool alMax = J.MejoraAlMaximo(mejora);
        int costo = J.CostoMejora(mejora);

        Rect zona = new Rect(0, y, ancho, 64);
        GUI.Box(zona, GUIContent.none, fondo);

        GUI.Label(new Rect(12, y + 4, 300, 24),
            mejora.nombre + "  " + Pintar("nv " + nivel + "/" + mejora.nivelMaximo, Juego.ColorNeutro), textoTitulo);
        GUI.Label(new Rect(12, y + 28, 380, 20), mejora.descripcion, textoChico);
        GUI.Label(new Rect(12, y + 44, 400, 20), Pintar(Efecto(mejora.id, nivel), Juego.ColorPlata), textoChico);

        string rotulo = alMax ? "AL MÁXIMO" : Catalogo.Plata(costo);
        bool puede = !alMax && J.plata >= costo;
        // The stored rectangle is shifted out of scroll-view coordinates into panel space using
        // origenScrollMejoras.
        botones["mejora_" + mejora.id] = new Rect(zona.xMax - 160f + origenScrollMejoras.x, y + 14 + origenScrollMejoras.y, 148f, 36f);
        // A grey button still reacts; ComprarMejora decides and returns a reason text when it
        // refuses.
        if (GUI.Button(new Rect(zona.xMax - 160, y + 14, 148, 36), rotulo, puede ? botonVerde : botonApagado))
        {
            string motivo = J.ComprarMejora(mejora);
            if (motivo != null) Error(motivo);
        }
        return y + 70f;
    }

    /// <summary>
    /// Describes the effect at the current level and the next one; unknown ids give an empty
    /// string.
    /// </summary>
    string Efecto(string id, int nivel)
    {
        switch (id)
        {
            case "contacto": return "Ahora " + Porc(Mejoras.DescuentoSubasta(nivel)) + " de descuento → " + Porc(Mejoras.DescuentoSubasta(nivel + 1));
            case "labia": return "Ahora " + Dec(Mejoras.LabiaPorClick(nivel)) + " de suba por click → " + Dec(Mejoras.LabiaPorClick(nivel + 1));
            case "pulidora": return "Ahora " + Porc(Mejoras.PreparacionPorClick(nivel)) + " por click → " + Porc(Mejoras.PreparacionPorClick(nivel + 1));
            case "manos": return "Ahora " + Porc(Mejoras.ProbabilidadTriple(nivel)) + " de click triple → " + Porc(Mejoras.ProbabilidadTriple(nivel + 1));
            // The next-level value is capped at 8 places.
            case "salon": return "Ahora " + J.Lugares + " lugares → " + Mathf.Min(8, J.Lugares + 1);
            case "carisma": return "Ahora +" + Mejoras.PacienciaExtra(nivel) + " de paciencia → +" + Mejoras.PacienciaExtra(nivel + 1);
            case "mecanico": return nivel == 0 ? "Revela las fallas escondidas" : "Ya ves las fallas";
            case "lavador": return "Ahora " + Dec(Mejoras.LavadorPorSegundo(nivel)) + " por segundo → " + Dec(Mejoras.LavadorPorSegundo(nivel + 1));
            // At level 0 it previews level 1; afterwards it shows the current closing level and
            // delay.
            case "vendedor": return nivel == 0 ? "Cierra al " + Porc(Mejoras.VendedorCierraAl(1)) + " del techo del cliente" : "Cierra al " + Porc(Mejoras.VendedorCierraAl(nivel)) + " en " + Mejoras.VendedorTarda(nivel).ToString("0") + " s";
            case "agenda": return "Ahora " + Dec(Mejoras.LlamadoPorClick(nivel)) + " por llamado → " + Dec(Mejoras.LlamadoPorClick(nivel + 1));
            case "publicidad": return "Clientes cada " + Porc(Mejoras.FactorPublicidad(nivel)) + " del tiempo → " + Porc(Mejoras.FactorPublicidad(nivel + 1));
            case "cursoventas": return "Ahora " + Porc(Mejoras.PreparacionPorClick(nivel)) + " por click → " + Porc(Mejoras.PreparacionPorClick(nivel + 1));
        }
        return "";
    }

    /// <summary>
    /// Whole percent; e.g. 0.15 gives "15%".
    /// </summary>
    static string Porc(float f) { return Mathf.RoundToInt(f * 100f) + "%"; }
    /// <summary>
    /// Percent with at most one decimal; e.g. 0.025 gives "2.5%" and 0.02 gives "2%".
    /// </summary>
    static string Dec(float f) { return (f * 100f).ToString("0.#") + "%"; }

    /// <summary>
    /// Not registered through Ocupar; OnGUI blocks the world while demoTerminada is set.
    /// </summary>
    void DibujarFinDemo()
    {
        GUI.DrawTexture(new Rect(0, 0, AnchoVirtual, AltoVirtual), Sprites.Liso(new Color(0, 0, 0, 0.78f)));
        float ancho = 600f, alto = 300f;
        Rect caja = new Rect(AnchoVirtual / 2f - ancho / 2f, 210f, ancho, alto);
        GUI.Box(caja, GUIContent.none, fondoOscuro);

        GUIStyle tituloEstilo = new GUIStyle(textoGrande) { alignment = TextAnchor.MiddleCenter, fontSize = 32 };
        tituloEstilo.normal.textColor = Juego.ColorOro;
        GUI.Label(new Rect(caja.x, caja.y + 26, caja.width, 44), "¡TE CONVERTISTE EN UNA AGENCIA!", tituloEstilo);

        GUIStyle cuerpo = new GUIStyle(textoCentrado) { wordWrap = true, fontSize = 18 };
        GUI.Label(new Rect(caja.x + 36, caja.y + 92, caja.width - 72, 60),
            "Tu garaje de barrio ahora es una agencia de verdad. Vendiste " + J.autosVendidos + " autos y facturaste " + Catalogo.Plata(J.totalVentas) + ".", cuerpo);

        GUIStyle fin = new GUIStyle(textoCentrado) { wordWrap = true, fontSize = 17, fontStyle = FontStyle.Bold };
        fin.normal.textColor = Juego.ColorPlata;
        GUI.Label(new Rect(caja.x + 36, caja.y + 160, caja.width - 72, 40), "¡Felicitaciones! Terminaste la demo.", fin);

        if (GUI.Button(new Rect(caja.x + 200, caja.yMax - 64, 200, 44), "SALIR", botonVerde))
            Application.Quit();
    }

    // Festejo al llegar a leyenda del rubro (V35).
    void DibujarFinalLeyenda()
    {
        GUI.DrawTexture(new Rect(0, 0, AnchoVirtual, AltoVirtual), Sprites.Liso(new Color(0, 0, 0, 0.82f)));
        float ancho = 660f, alto = 360f;
        Rect caja = new Rect(AnchoVirtual / 2f - ancho / 2f, 180f, ancho, alto);
        GUI.Box(caja, GUIContent.none, fondoOscuro);

        GUIStyle tituloEstilo = new GUIStyle(textoGrande) { alignment = TextAnchor.MiddleCenter, fontSize = 34 };
        tituloEstilo.normal.textColor = Juego.ColorOro;
        GUI.Label(new Rect(caja.x, caja.y + 24, caja.width, 46), "¡SOS LA LEYENDA DEL RUBRO!", tituloEstilo);

        GUIStyle cuerpo = new GUIStyle(textoCentrado) { wordWrap = true, fontSize = 18 };
        GUI.Label(new Rect(caja.x + 40, caja.y + 88, caja.width - 80, 70),
            "Empezaste con un garaje de barrio y un sedán gastado. Hoy todo el mundo sabe dónde comprar un auto: en tu agencia.", cuerpo);

        GUIStyle fin = new GUIStyle(textoCentrado) { wordWrap = true, fontSize = 17, fontStyle = FontStyle.Bold };
        fin.normal.textColor = Juego.ColorPlata;
        GUI.Label(new Rect(caja.x + 40, caja.y + 168, caja.width - 80, 60),
            "Vendiste " + J.autosVendidos + " autos en " + J.semana + " semanas y facturaste " + Catalogo.Plata(J.totalVentas) + ".", fin);

        GUIStyle gracias = new GUIStyle(textoCentrado) { wordWrap = true, fontSize = 16 };
        GUI.Label(new Rect(caja.x + 40, caja.y + 228, caja.width - 80, 30), "¡Gracias por jugar!", gracias);

        if (GUI.Button(new Rect(caja.x + 200, caja.yMax - 70, 260, 46), "SEGUIR JUGANDO", botonVerde))
            J.SeguirDespuesDeLeyenda();
    }

    /// <summary>
    /// Shown while bankrupt; Update ignores R here and the top-level reset button is hidden,
    /// leaving this button as the way out.
    /// </summary>
    void DibujarQuiebra()
    {
        GUI.DrawTexture(new Rect(0, 0, AnchoVirtual, AltoVirtual), Sprites.Liso(new Color(0, 0, 0, 0.75f)));
        Rect caja = new Rect(AnchoVirtual / 2f - 260f, 210f, 520f, 300f);
        GUI.Box(caja, GUIContent.none, fondoOscuro);
        GUIStyle estilo = new GUIStyle(textoGrande) { alignment = TextAnchor.MiddleCenter, fontSize = 34 };
        estilo.normal.textColor = Juego.ColorMalo;
        GUI.Label(new Rect(caja.x, caja.y + 20, caja.width, 44), "QUEBRASTE", estilo);
        GUIStyle parrafo = new GUIStyle(textoCentrado) { wordWrap = true };
        // Uses the current level's name in lower case inside the sentence.
        GUI.Label(new Rect(caja.x + 30, caja.y + 80, caja.width - 60, 120),
            "Dos semanas seguidas en rojo y el banco te cerró la agencia.\n\nLlegaste a " + Catalogo.NombreNivel[J.NivelAgencia].ToLower() + ", vendiste " + J.autosVendidos + " autos y facturaste " + Catalogo.Plata(J.totalVentas) + ".", parrafo);
        if (GUI.Button(new Rect(caja.x + 130, caja.yMax - 66, 260, 44), "REINTENTAR", botonVerde))
            J.EmpezarDeNuevo();
    }
}
