/*
 * Plays the page flip or page rip clip as a UI sound at 0.65 volume, one method per clip.
 */
using UnityEngine;

public class CalendarSoundEvents : MonoBehaviour {

    public AudioClip PageFlipSound;
    public AudioClip PageRipSound;
    
    public void PlayFlipSound() {
        msAudio.PlayUISound(PageFlipSound, 0.65f);
    }
    public void PlayRipSound() {
        msAudio.PlayUISound(PageRipSound, 0.65f);
    }
}
