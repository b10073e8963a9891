/*
 * Tests that upgrade costs rise with level, and that music plays, stops when switched off, and
 * keeps that setting after a restart.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Pruebas
{
    [Fact]
    public void CostoDelNivelCreceConElNivel()
    {
        Assert.Equal(1500, Mejoras.Buscar("lavador").CostoDelNivel(0));
        Assert.Equal(4860, Mejoras.Buscar("lavador").CostoDelNivel(2));
        Assert.Equal(3000, Mejoras.Buscar("mecanico").CostoDelNivel(5));
    }

    [Fact]
    public void MusicaSuenaSeApagaYSeRecuerda()
    {
        // A temporary file acts as the preferences store, so the second start reads what the first
        // session saved.
        var prefs = Path.GetTempFileName();
        try
        {
            Motor.Arrancar(typeof(Musica).Assembly, prefs);
            Musica.Crear(new GameObject("m"));
            var fuente = Object.FindObjectOfType<AudioSource>();
            Assert.Equal("musica", fuente.clip.name);
            Assert.True(fuente.isPlaying);
            Musica.Encendida = false;
            Assert.False(fuente.isPlaying);

            // Restarting with the same preferences path acts as a new session.
            Motor.Arrancar(typeof(Musica).Assembly, prefs);
            Assert.False(Musica.Encendida);
            Musica.Crear(new GameObject("m"));
            // Two frames pass so any playback begun at startup would show before the check.
            Motor.Cuadros(2);
            Assert.False(Object.FindObjectOfType<AudioSource>().isPlaying);
        }
        finally { File.Delete(prefs); }
    }
}
