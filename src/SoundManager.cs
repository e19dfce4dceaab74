/*
 * Plays a clip loaded from Resources at a given path, at the world origin; the constants are such
 * paths.
 */
using UnityEngine;

public class SoundManager {

    public const string Click = "Sounds/Click";
    public const string Game_GetGold = "Sounds/Game_GetGold";

    public void PlayMusic(string path) {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(path), Vector3.zero);
    }
}
