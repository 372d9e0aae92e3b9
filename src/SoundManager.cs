using UnityEngine;

/// <summary>
/// Plays the move and miss sounds once on the effects source, and switches the music source between the menu
/// and game music; the menu music plays from the start.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource effectsSource, musicSource;
    public AudioClip moveSound, missSound, menuMusic, gameMusic;

    void Start() {
        PlayMenuMusic();
    }

    public void playMoveSound() {   //  gate passed
        effectsSource.PlayOneShot(moveSound);
    }

    public void playMissSound() {   //  gate missed
        effectsSource.PlayOneShot(missSound);
    }

    public void PlayMenuMusic() {
        playMusic(menuMusic);
    }

    public void PlayMusicGame() {
        playMusic(gameMusic);
    }

    private void playMusic(AudioClip music) {
        musicSource.clip = music;
        musicSource.Play();
    }
}
