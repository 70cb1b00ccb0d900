using UnityEngine;

// the three music layers, started by the story's music tags
public class SoundManager : MonoBehaviour {
    public AudioSource backgroundOverlayMusic;
    public AudioSource secondBackgroundOverlayMusic;
    public AudioSource thirdBackgroundOverlayMusic;

    public void StartBackgroundOverlayMusic() {
        backgroundOverlayMusic.Play();
    }

    public void StartSecondBackgroundOverlayMusic() {
        secondBackgroundOverlayMusic.Play();
    }

    public void StartThirdBackgroundOverlayMusic() {
        thirdBackgroundOverlayMusic.Play();
    }
}
