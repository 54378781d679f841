// Stand-in for the sound player (a device): it remembers and logs what plays.
using UnityEngine;

public static class AudioManager
{
    public static string Music { get; private set; }

    public static void PlayMusic(string name, float volume)
    {
        Music = name;
        Debug.Log("Music: " + name + " at volume " + volume);
    }
}
