using System.Collections.Generic;
using UnityEngine;

/// <summary>Texto en pixel art con una fuente propia de 5x7: relleno en degradé, contorno y sombra.
/// Las minúsculas salen como mayúsculas y lo que la fuente no tiene, como un espacio.</summary>
public static class FuentePixel
{
    public class Estilo
    {
        public Color arriba, abajo, contorno, sombra;
        public int grosorContorno, sombraX, sombraY;

        public static Estilo Dorado(int escala) => new Estilo
        {
            arriba = new Color(1f, 0.94f, 0.58f), abajo = new Color(0.86f, 0.52f, 0.08f),
            contorno = new Color(0.24f, 0.12f, 0.03f), sombra = new Color(0, 0, 0, 0.55f),
            grosorContorno = Mathf.Max(1, escala / 3), sombraX = Mathf.Max(1, escala / 2), sombraY = Mathf.Max(1, escala / 2),
        };

        public static Estilo Blanco(int escala) => new Estilo
        {
            arriba = Color.white, abajo = new Color(0.76f, 0.79f, 0.86f),
            contorno = new Color(0.07f, 0.07f, 0.11f), sombra = new Color(0, 0, 0, 0.5f),
            grosorContorno = Mathf.Max(1, escala / 3), sombraX = Mathf.Max(1, escala / 2), sombraY = Mathf.Max(1, escala / 2),
        };
    }

    // Cada letra: sus filas de arriba a abajo, separadas por espacios; el ancho es el de las filas.
    // Arriba de las 7 filas quedan 3 más para las tildes.
    const int Filas = 10;
    static readonly Dictionary<char, string> formas = new Dictionary<char, string>
    {
        ['A'] = ".###. #...# #...# ##### #...# #...# #...#",
        ['B'] = "####. #...# #...# ####. #...# #...# ####.",
        ['C'] = ".###. #...# #.... #.... #.... #...# .###.",
        ['D'] = "####. #...# #...# #...# #...# #...# ####.",
        ['E'] = "##### #.... #.... ####. #.... #.... #####",
        ['F'] = "##### #.... #.... ####. #.... #.... #....",
        ['G'] = ".###. #...# #.... #.### #...# #...# .####",
        ['H'] = "#...# #...# #...# ##### #...# #...# #...#",
        ['I'] = "### .#. .#. .#. .#. .#. ###",
        ['J'] = "..### ...#. ...#. ...#. ...#. #..#. .##..",
        ['K'] = "#...# #..#. #.#.. ##... #.#.. #..#. #...#",
        ['L'] = "#.... #.... #.... #.... #.... #.... #####",
        ['M'] = "#...# ##.## #.#.# #.#.# #...# #...# #...#",
        ['N'] = "#...# #...# ##..# #.#.# #..## #...# #...#",
        ['O'] = ".###. #...# #...# #...# #...# #...# .###.",
        ['P'] = "####. #...# #...# ####. #.... #.... #....",
        ['Q'] = ".###. #...# #...# #...# #.#.# #..#. .##.#",
        ['R'] = "####. #...# #...# ####. #.#.. #..#. #...#",
        ['S'] = ".#### #.... #.... .###. ....# ....# ####.",
        ['T'] = "##### ..#.. ..#.. ..#.. ..#.. ..#.. ..#..",
        ['U'] = "#...# #...# #...# #...# #...# #...# .###.",
        ['V'] = "#...# #...# #...# #...# #...# .#.#. ..#..",
        ['W'] = "#...# #...# #...# #.#.# #.#.# #.#.# .#.#.",
        ['X'] = "#...# #...# .#.#. ..#.. .#.#. #...# #...#",
        ['Y'] = "#...# #...# .#.#. ..#.. ..#.. ..#.. ..#..",
        ['Z'] = "##### ....# ...#. ..#.. .#... #.... #####",
        ['0'] = ".###. #...# #..## #.#.# ##..# #...# .###.",
        ['1'] = "..#.. .##.. ..#.. ..#.. ..#.. ..#.. .###.",
        ['2'] = ".###. #...# ....# ...#. ..#.. .#... #####",
        ['3'] = "####. ....# ....# .###. ....# ....# ####.",
        ['4'] = "...#. ..##. .#.#. #..#. ##### ...#. ...#.",
        ['5'] = "##### #.... ####. ....# ....# #...# .###.",
        ['6'] = ".###. #.... #.... ####. #...# #...# .###.",
        ['7'] = "##### ....# ...#. ..#.. .#... .#... .#...",
        ['8'] = ".###. #...# #...# .###. #...# #...# .###.",
        ['9'] = ".###. #...# #...# .#### ....# ....# .###.",
        ['!'] = "# # # # # . #",
        ['¡'] = "# . # # # # #",
        ['?'] = ".###. #...# ....# ...#. ..#.. ..... ..#..",
        ['¿'] = "..#.. ..... ..#.. .#... #.... #...# .###.",
        ['.'] = ". . . . . . #",
        [','] = ".. .. .. .. .. .# #.",
        [':'] = ". # . . . # .",
        ['$'] = "..#.. .#### #.#.. .###. ..#.# ####. ..#..",
        ['%'] = "##..# ##..# ...#. ..#.. .#... #..## #..##",
        ['+'] = "..... ..#.. ..#.. ##### ..#.. ..#.. .....",
        ['-'] = "... ... ... ### ... ... ...",
        ['/'] = "....# ....# ...#. ..#.. .#... #.... #....",
        // La Í va entera porque la I es más angosta que la marca.
        ['Í'] = "..# .#. ... ### .#. .#. .#. .#. .#. ###",
    };
    // El espacio, y también lo que la fuente no conoce.
    const string Espacio = "... ... ... ... ... ... ...";

    static FuentePixel()
    {
        // Las de tilde son la letra con la marca arriba y una fila libre en el medio.
        const string aguda = "...#. ..#.. ..... ", dieresis = "..... .#.#. ..... ", virgulilla = ".##.# #.##. ..... ";
        formas['Á'] = aguda + formas['A'];
        formas['É'] = aguda + formas['E'];
        formas['Ó'] = aguda + formas['O'];
        formas['Ú'] = aguda + formas['U'];
        formas['Ü'] = dieresis + formas['U'];
        formas['Ñ'] = virgulilla + formas['N'];
    }

    public static Texture2D Renderizar(string texto, int escala, Estilo estilo)
    {
        escala = Mathf.Max(1, escala);
        // Las letras una al lado de la otra, con un píxel de aire; cada fila pegada abajo de la celda.
        var letras = new List<string[]>();
        int columnas = 0;
        foreach (char c in (texto ?? "").ToUpperInvariant())
        {
            if (!formas.TryGetValue(c, out var forma)) forma = Espacio;
            var filas = forma.Split(' ');
            columnas += (letras.Count > 0 ? 1 : 0) + filas[0].Length;
            letras.Add(filas);
        }

        int g = Mathf.Max(0, estilo.grosorContorno);
        int sx = Mathf.Max(0, estilo.sombraX), sy = Mathf.Max(0, estilo.sombraY);
        int ancho = Mathf.Max(1, columnas * escala + 2 * g + sx), alto = Filas * escala + 2 * g + sy;

        // lleno: la letra; forma: la letra con su contorno. Contando filas desde arriba.
        var lleno = new bool[ancho, alto];
        var conBorde = new bool[ancho, alto];
        int x0 = 0;
        foreach (var filas in letras)
        {
            for (int f = 0; f < filas.Length; f++)
                for (int col = 0; col < filas[f].Length; col++)
                {
                    if (filas[f][col] != '#') continue;
                    int yF = Filas - filas.Length + f;
                    for (int dy = 0; dy < escala; dy++)
                        for (int dx = 0; dx < escala; dx++)
                            lleno[g + (x0 + col) * escala + dx, g + yF * escala + dy] = true;
                }
            x0 += filas[0].Length + 1;
        }
        for (int y = 0; y < alto; y++)
            for (int x = 0; x < ancho; x++)
            {
                if (!lleno[x, y]) continue;
                for (int by = y - g; by <= y + g; by++)
                    for (int bx = x - g; bx <= x + g; bx++) conBorde[bx, by] = true;
            }

        var px = new Color[ancho * alto];
        // El degradé va de la fila de arriba de la letra a la de abajo; las tildes quedan del color de arriba.
        float arriba = g + (Filas - 7) * escala, altoLetra = 7 * escala;
        for (int y = 0; y < alto; y++)
            for (int x = 0; x < ancho; x++)
            {
                Color c = Color.clear;
                if (lleno[x, y]) c = Color.Lerp(estilo.arriba, estilo.abajo, Mathf.Clamp01((y + 0.5f - arriba) / altoLetra));
                else if (conBorde[x, y]) c = estilo.contorno;
                else if (x >= sx && y >= sy && conBorde[x - sx, y - sy]) c = estilo.sombra;
                px[(alto - 1 - y) * ancho + x] = c;
            }

        var tex = new Texture2D(ancho, alto, TextureFormat.RGBA32, false)
            { filterMode = FilterMode.Point, wrapMode = TextureWrapMode.Clamp };
        tex.SetPixels(px);
        tex.Apply();
        return tex;
    }
}
