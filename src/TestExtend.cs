/*
 * Extension methods for components: one sets the owning object active or inactive, the other plays
 * the click sound.
 */
using UnityEngine;

public static class TestExtend {

    public static void SetActive(this Component component, bool active) {
        component.gameObject.SetActive(active);
    }

    /// <summary>
    /// The click sound.
    /// </summary>
    public static void PlayAudio(this Component component) {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Click);
    }
}
