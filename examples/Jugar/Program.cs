// The host example: starts the game as Unity would and plays the engine's part, reading one
// command a line from a file (first argument) or from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static KeyCode K(string s) => (KeyCode)Enum.Parse(typeof(KeyCode), s, true);
    static string N(float v) => Mathf.RoundToInt(v).ToString(CultureInfo.InvariantCulture);

    static int Main(string[] args)
    {
        Motor.Arrancar(typeof(Juego).Assembly);
        var entrada = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string linea;
        while (!Motor.Cerrado && (linea = entrada.ReadLine()) != null)
        {
            linea = linea.Trim();
            if (linea.Length == 0 || linea.StartsWith("#")) continue;
            Console.WriteLine("> " + linea);
            var p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var resto = linea.Substring(p[0].Length).Trim();
            try
            {
                switch (p[0])
                {
                    case "cuadros": Motor.Cuadros(int.Parse(p[1])); break;
                    case "segundos": Motor.Segundos(F(p[1])); break;
                    case "tecla": Motor.Tecla(K(p[1])); break;
                    case "mantener": Motor.Mantener(K(p[1]), F(p[2])); break;
                    case "click": Motor.Click(F(p[1]), F(p[2])); break;
                    case "rueda": Motor.Rueda(F(p[1]), F(p[2]), F(p[3])); break;
                    case "boton": if (!Motor.Boton(resto)) Console.WriteLine("  (no hay nada que diga \"" + resto + "\")"); break;
                    case "pantalla": Pantalla(); break;
                    case "salir": return 0;
                    default: Console.WriteLine("  (no entiendo \"" + p[0] + "\")"); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("  (mal escrito: " + e.Message + ")");
            }
        }
        if (Motor.Cerrado) Console.WriteLine("(el juego se cerró)");
        return 0;
    }

    static void Pantalla()
    {
        foreach (var d in Motor.Dibujados)
            Console.WriteLine($"  [{N(d.rect.x)},{N(d.rect.y)} {N(d.rect.width)}x{N(d.rect.height)}] {d.texto.Replace('\n', ' ')}");
        foreach (var (nombre, pantalla) in Motor.Objetos())
            Console.WriteLine($"  * {nombre} ({N(pantalla.x)}, {N(pantalla.y)})");
    }
}
