using UnityEngine;

/// <summary>
/// The press's own sounds. They are asked for on every held frame, so each starts only when it is
/// not already playing.
/// </summary>
public class PressSoundsScript : MonoBehaviour {

    public static PressSoundsScript pressSoundsInstance;

    public AudioSource downSound, jamSound;

    private void Awake() {
        pressSoundsInstance = this;
    }

    public void PlayDownSound() {
        if (!downSound.isPlaying) {
            downSound.Play();
        }
    }

    public void JamSoundFunction() {
        if (!jamSound.isPlaying) {
            jamSound.Play();
        }
    }
}
