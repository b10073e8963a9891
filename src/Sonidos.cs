using UnityEngine;

/// <summary>Los efectos de sonido: clicks, ventas, el jackpot. Se prenden y se apagan desde las
/// opciones, igual que la música.</summary>
public static class Sonidos
{
    const string Clave = "agencia_sonidos";

    static AudioSource fuente;

    public static bool Encendidos
    {
        // A key that was never saved counts as on, as in Musica.
        get => PlayerPrefs.GetInt(Clave, 1) == 1;
        set
        {
            PlayerPrefs.SetInt(Clave, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>Toca una vez el clip Resources/nombre. Sin el clip no suena nada.</summary>
    public static void Tocar(string nombre, float volumen)
    {
        if (!Encendidos) return;
        var clip = Resources.Load<AudioClip>(nombre);
        if (clip == null) return;
        if (fuente == null)
        {
            fuente = new GameObject("Sonidos").AddComponent<AudioSource>();
            fuente.playOnAwake = false;
            fuente.spatialBlend = 0f;
            // Suena también con la ruleta abierta, que pone el tiempo en cero.
            fuente.ignoreListenerPause = true;
        }
        fuente.PlayOneShot(clip, volumen);
    }
}
