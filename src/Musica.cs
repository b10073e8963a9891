using UnityEngine;

/// <summary>La música del fondo. Una sola instancia que dura todo el juego, y dentro del juego se apaga
/// y se prende con un botón.</summary>
public class Musica : MonoBehaviour
{
    const string Clave = "agencia_musica";
    const float Volumen = 0.45f;

    static Musica instancia;
    AudioSource fuente;
    bool sonando;

    public static bool Encendida
    {
        // A key that was never saved counts as on.
        get => PlayerPrefs.GetInt(Clave, 1) == 1;
        set
        {
            PlayerPrefs.SetInt(Clave, value ? 1 : 0);
            PlayerPrefs.Save();
            // Without an instance (no clip, or before Crear) the choice is only stored.
            if (instancia != null) instancia.Aplicar();
        }
    }

    /// <summary>La crea una sola vez, al arrancar el juego. Si el clip no está, falla en silencio:
    /// el juego no se puede caer por la música.</summary>
    public static void Crear(GameObject dueno)
    {
        if (instancia != null) return;
        var clip = Resources.Load<AudioClip>("musica");
        // Without a clip instancia stays null, so a later call tries again.
        if (clip == null) return;

        instancia = dueno.AddComponent<Musica>();
        instancia.fuente = dueno.AddComponent<AudioSource>();
        // Se decodifica del todo al cargar: si no, el primer play tiene un silencio mientras lee el
        // audio y pega un corte justo al arrancar el juego.
        clip.LoadAudioData();
        instancia.fuente.clip = clip;
        instancia.fuente.loop = true;
        instancia.fuente.playOnAwake = false;
        instancia.fuente.spatialBlend = 0f;      // plano, no 3D: se escucha igual sin importar dónde esté el jugador
        instancia.fuente.volume = Volumen;
        // Keeps playing while AudioListener.pause is set.
        instancia.fuente.ignoreListenerPause = true;
        instancia.Aplicar();
    }

    void Aplicar()
    {
        // sonando makes repeated calls with the same setting do nothing.
        if (Encendida && !sonando)
        {
            // Si ya había sonado, lo retoma donde iba en vez de reiniciarlo.
            if (fuente.time > 0) fuente.UnPause(); else fuente.Play();
            sonando = true;
        }
        else if (!Encendida && sonando)
        {
            fuente.Pause();
            sonando = false;
        }
    }
}
