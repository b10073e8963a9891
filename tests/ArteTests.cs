/*
 * Checks the art generators and the catalog helpers without starting the game: the cached logo,
 * pixel-font text and its styles, the PantallaPixel canvas with blending, offset and dithering,
 * and Catalogo's money format, level thresholds and car value. Canvas pixels are read from the
 * private px array through reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ArteTests
{
    /// <summary>
    /// True when some fully opaque pixel (alpha above 0.99) lies within tolerancia of c on each of
    /// r, g and b; the alpha of c is not compared.
    /// </summary>
    static bool Hay(Texture2D t, Color c, float tolerancia = 0.02f)
    {
        foreach (var p in t.GetPixels())
            if (p.a > 0.99f && Mathf.Abs(p.r - c.r) <= tolerancia && Mathf.Abs(p.g - c.g) <= tolerancia && Mathf.Abs(p.b - c.b) <= tolerancia)
                return true;
        return false;
    }

    [Fact]
    public void LogoJuntaLasDosLineasYElAutoUnoPorEscala()
    {
        var logo = Logo.Generar(2);
        var l1 = FuentePixel.Renderizar(Logo.Linea1, 1, FuentePixel.Estilo.Blanco(1));
        var l2 = FuentePixel.Renderizar(Logo.Linea2, 2, FuentePixel.Estilo.Dorado(2));
        Assert.True(logo.width >= l1.width && logo.width >= l2.width);
        Assert.True(logo.height > l1.height + l2.height);
        Assert.True(Hay(logo, Catalogo.ColoresAuto[0]));
        // Scales 0 and 1 must give the same texture as scale 2 and scale 3 another one, and after
        // Destroy the next call must build a new texture.
        Assert.Same(logo, Logo.Generar(0));
        Assert.Same(logo, Logo.Generar(1));
        Assert.NotSame(logo, Logo.Generar(3));
        Object.Destroy(logo);
        var otro = Logo.Generar(2);
        Assert.True(otro != null);
        Assert.NotSame(logo, otro);
    }

    [Fact]
    public void TextoPixelConSuEstiloYAnchoSegunElTexto()
    {
        var estilo = FuentePixel.Estilo.Dorado(3);
        var pausa = FuentePixel.Renderizar("PAUSA", 3, estilo);
        Assert.True(Hay(pausa, estilo.contorno));
        // A colour 8% of the way from the top colour to the bottom one, checked with the wider
        // tolerance of 0.06.
        Assert.True(Hay(pausa, Color.Lerp(estilo.arriba, estilo.abajo, 0.08f), 0.06f));
        Assert.True(FuentePixel.Renderizar("PAUSA LARGA", 3, estilo).width > pausa.width);
        Assert.Equal(pausa.width, FuentePixel.Renderizar("pausa", 3, estilo).width);
        // Lo desconocido sale como un espacio; sin sombra también anda.
        Assert.True(FuentePixel.Renderizar("A@€", 3, estilo).width > FuentePixel.Renderizar("A", 3, estilo).width);
        var neon = new FuentePixel.Estilo { arriba = Color.green, abajo = Color.green, contorno = Color.black, grosorContorno = 1, sombra = new Color(0, 0, 0, 0) };
        Assert.True(Hay(FuentePixel.Renderizar("¡ABIERTO!", 2, neon), Color.green));
    }

    [Fact]
    public void LienzoPegaDerechoMezclaTiemblaYTrama()
    {
        var p = new PantallaPixel(1280, 720);
        var campo = typeof(PantallaPixel).GetField("px", BindingFlags.NonPublic | BindingFlags.Instance);
        // px keeps rows bottom first, so Px flips y to count from the top: Px(0, 0) reads index
        // (720 - 1 - 0) * 1280 = 920320.
        Color32 Px(int x, int y) => ((Color32[])campo.GetValue(p))[(p.alto - 1 - y) * p.ancho + x];

        // Fila de abajo roja y de arriba azul: arriba queda arriba.
        var t = new Texture2D(1, 2);
        t.SetPixels(new[] { Color.red, Color.blue });
        t.Apply();
        p.Pegar(Imagen.De(t), 0, 0);
        Assert.Equal(255, Px(0, 0).b);
        Assert.Equal(255, Px(0, 1).r);

        p.Punto(5, 5, Color.white);
        p.Punto(5, 5, new Color(0, 0, 0, 0.5f));
        // Half-transparent black over white must blend to about 127 in red.
        Assert.InRange(Px(5, 5).r, 120, 135);

        p.corrX = 10; p.corrY = 3;
        // corrX and corrY shift what is drawn, so the point asked for at (0, 0) lands at (10, 3).
        p.Punto(0, 0, Color.green);
        Assert.Equal(255, Px(10, 3).g);
        p.Limpiar();

        // Solo el recuadro del sprite, blanco, y con alfa 0.5 la mitad de los píxeles según la trama.
        var hoja = new Texture2D(8, 8);
        var pix = new Color[64];
        // Index i is row i / 8 and column i % 8, so only the 4×4 block from (4, 4) is white,
        // exactly the sprite's rect; a red pixel would fail the green check below.
        for (int i = 0; i < 64; i++) pix[i] = i % 8 >= 4 && i / 8 >= 4 ? Color.white : Color.red;
        hoja.SetPixels(pix);
        hoja.Apply();
        var im = Imagen.DeSprite(Sprite.Create(hoja, new Rect(4, 4, 4, 4), new Vector2(0.5f, 0.5f), 32), "prueba|blanco");
        p.Pegar(im, 100, 100, 1, int.MaxValue, 0.5f);
        int puestos = 0;
        for (int y = 100; y < 104; y++)
            for (int x = 100; x < 104; x++)
            {
                var c = Px(x, y);
                Assert.Equal(PantallaPixel.Trama(x, y, 0.5f), c.a > 0);
                if (c.a > 0) { puestos++; Assert.Equal(255, c.g); }
            }
        // Trama at 0.5 keeps 8 of the 16 pixels.
        Assert.Equal(8, puestos);

        var texto = Imagen.Texto("HOLA", 1, true);
        p.Pegar(texto, 200, 0);
        int tinta = 0;
        for (int y = 0; y < texto.alto; y++)
            for (int x = 200; x < 200 + texto.ancho; x++) tinta += Px(x, y).a > 0 ? 1 : 0;
        Assert.True(tinta > 20);
    }

    [Fact]
    public void CatalogoPlataNivelesYValor()
    {
        Assert.Equal("$5.000", Catalogo.Plata(5000));
        // Thousands are grouped with dots, and the minus sign goes before the $.
        Assert.Equal("-$1.200", Catalogo.Plata(-1200));
        Assert.Equal("$0", Catalogo.Plata(0));
        Assert.Equal("$1.234.567", Catalogo.Plata(1234567));
        Assert.Equal(0, Catalogo.NivelPorGanancia(0));
        for (int i = 1; i < Catalogo.UmbralNivel.Length; i++)
        {
            Assert.Equal(i - 1, Catalogo.NivelPorGanancia(Catalogo.UmbralNivel[i] - 1));
            // Each threshold UmbralNivel[i] reaches level i exactly, one less stays at i - 1, and
            // long.MaxValue gives the last level.
            Assert.Equal(i, Catalogo.NivelPorGanancia(Catalogo.UmbralNivel[i]));
        }
        Assert.Equal(Catalogo.UmbralNivel.Length - 1, Catalogo.NivelPorGanancia(long.MaxValue));

        var m = Catalogo.Modelos[0];
        int gastado = Catalogo.Valor(m, 0.8f, 0, false);
        // Third argument 1 must give about 1.3 times the value with 0, within 1 for rounding; the
        // true flag and a lower estado both lower it.
        Assert.InRange(Catalogo.Valor(m, 0.8f, 1, false), gastado * 1.3f - 1, gastado * 1.3f + 1);
        Assert.True(Catalogo.Valor(m, 0.8f, 0, true) < gastado);
        Assert.True(Catalogo.Valor(m, 0.4f, 0, false) < gastado);
    }
}
