/*
 * Holds inspector references to a car's audio sources, grouped by header. It also offers two
 * helpers. ConfigureAudioSource sets the distances, volume, clip, loop and 2D or 3D blend of a
 * source that is not playing, and can start it. NewHighPassFilter adds a high-pass filter
 * component to a source's object.
 */
using UnityEngine;
using UnityEngine.Audio;

public class DRATAVIO_CarAudioManager : MonoBehaviour {

    [Header("AUDIO SOURCES ENGINE")]
    public AudioSource engineSoundOn;
    public AudioSource engineSoundOff;
    public AudioSource engineSoundIdle;
    public AudioSource reversingSound;
    public AudioSource engineStartSound;
    public AudioSource gearShiftingSound;

    [Header("EXAUST")]
    public AudioSource flameSource;

    [Header("CRASH")]
    public AudioSource[] crashSound;
    [Header("WIND")]
    public AudioSource windSound;
    [Header("BRAKES")]
    public AudioSource brakeSound;

    [Header("WHEELS")]
    public AudioSource wheelAudioSource_FL;
    public AudioSource wheelAudioSource_FR;
    public AudioSource wheelAudioSource_RL;
    public AudioSource wheelAudioSource_RR;

    [Header("TURBO (optional)")]
    public AudioSource turboSound;
    public AudioSource blowSound;

    [Header("NOS (optional)")]
    public AudioSource NOSSound;

	[Header("INDICATORS (Optional")]
	public AudioSource indicatorSound;

	public void ConfigureAudioSource(ref AudioSource source, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
	{
		// A playing source is left unchanged, so its clip and settings cannot be replaced in the
		// middle of playback.
		if(source.isPlaying){
			return;
		}
		
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		source.volume = volume;
		source.clip = audioClip;
		source.loop = loop;
		// Doppler is fixed at half strength for every configured source.
		source.dopplerLevel = .5f;

        // Both distances at zero give a 2D source; any other pair makes it fully 3D.
        if (minDistance == 0 && maxDistance == 0)
        {
            source.spatialBlend = 0;
        } else
        {
            source.spatialBlend = 1;
        }

		if (playNow)
        {
            // playOnAwake is set as well, so the source also plays when its object is enabled
            // again.
            source.playOnAwake = true;
            if (!source.isPlaying)
            {
                source.Play();
            }
        }
		else
        {
            source.playOnAwake = false;
        }
	}

	public void NewHighPassFilter(AudioSource source, float freq, int level) {
		
		if (source == null) {
			return;
		}

		// Each call adds a new filter component, so calling it twice on one object stacks two
		// filters.
		AudioHighPassFilter filter = source.gameObject.AddComponent<AudioHighPassFilter> ();
		filter.cutoffFrequency = freq;
		// The integer level becomes the filter's resonance Q.
		filter.highpassResonanceQ = level;
	}

}
