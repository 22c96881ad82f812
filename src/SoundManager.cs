/*
 * Each frame mirrors the global audio flags onto the AudioSources: element 0 follows
 * GlobalData.Music and every later one follows GlobalData.Sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public AudioSource[] Sounds;

    void Update()
    {
        // Нормальный звук
        if (GlobalData.Music) Sounds[0].enabled = true;
        else Sounds[0].enabled = false;

        if (GlobalData.Sound)
        {
            for (int i = 1; i < Sounds.Length; i++)
                Sounds[i].enabled = true;
        }

        // Без звука
        else
        {
            for (int i = 1; i < Sounds.Length; i++)
                Sounds[i].enabled = false;
        }
    }

    /// <summary>
    /// Flips Music or Sound by name; other strings change nothing, and Update applies the result
    /// next frame.
    /// </summary>
    void OffMusic(string _type)
    {
        if (_type == "Music")
        {
            if (GlobalData.Music) GlobalData.Music = false;
            else GlobalData.Music = true;
        }
        else if (_type == "Sound")
        {
            if (GlobalData.Sound) GlobalData.Sound = false;
            else GlobalData.Sound = true;
        }
    }
}
