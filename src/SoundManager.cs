/*
 * Plays each game sound from its own AudioSource, one method a sound, reached through the
 * soundInstance set in Awake; the three reaction methods pick a random source from their arrays.
 * Nothing here checks isPlaying, so calling a method while its sound plays restarts it from the
 * start.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds, each from its own AudioSource; the reactions pick one of several.
/// </summary>
public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the last SoundManager to wake is the one reached.
    /// </summary>
    public static SoundManager soundInstance;

    public AudioSource clickSound, curtainShowSound, curtainHideSound, touchCurtainSound;
    public AudioSource switchSound, failedCrushSound, successfulCrushSound, pressureReleaseSound1;
    public AudioSource pressureReleaseSound2, freezeSound, unFreezeSound, addDiamondSound;
    public AudioSource midGameDiamondSound, collectTreasureChestSound, startSlowMotionSound, endSlowMotionSound;
    public AudioSource bombReactionSound;
    /// <summary>
    /// Each array needs at least one source, since PlayRandom indexes it directly.
    /// </summary>
    public AudioSource[] startReactionSounds, boringReactionSounds, explosionReactionSounds;

    private void Awake() {
        soundInstance = this;
    }

    public void ClickSoundFunction() {
        clickSound.Play();
    }

    public void CurtainShowSoundFunction() {
        curtainShowSound.Play();
    }

    public void CurtainHideSoundFunction() {
        curtainHideSound.Play();
    }

    public void TouchCurtainSoundFunction() {
        touchCurtainSound.Play();
    }

    public void SwitchSoundFunction() {
        switchSound.Play();
    }

    public void FailedCrushSound() {
        failedCrushSound.Play();
    }

    public void SuccessfulCrushSound() {
        successfulCrushSound.Play();
    }

    public void PressureReleaseSound1function() {
        pressureReleaseSound1.Play();
    }

    public void PressureReleaseSound2function() {
        pressureReleaseSound2.Play();
    }

    public void FreezeSoundFunction() {
        freezeSound.Play();
    }

    public void UnFreezeSoundFunction() {
        unFreezeSound.Play();
    }

    public void AddDiamondFunction() {
        addDiamondSound.Play();
    }

    public void MidGameDiamondFunction() {
        midGameDiamondSound.Play();
    }

    public void CollectTreasureChestSoundFunction() {
        collectTreasureChestSound.Play();
    }

    public void StartSlowMotionFunction() {
        startSlowMotionSound.Play();
    }

    public void EndSlowMotionFunction() {
        endSlowMotionSound.Play();
    }

    public void PlayBombReaction() {
        bombReactionSound.Play();
    }

    public void PlayRandomStartReaction() {
        PlayRandom(startReactionSounds);
    }

    public void PlayRandomReactionBoring() {
        PlayRandom(boringReactionSounds);
    }

    public void PlayRandomReactionExplosion() {
        PlayRandom(explosionReactionSounds);
    }

    void PlayRandom(AudioSource[] sounds) {
        // Range with ints excludes its upper end, so three sources give indexes 0 to 2; an empty
        // array makes Range return 0 and the index then throws.
        sounds[Random.Range(0, sounds.Length)].Play();
    }
}
