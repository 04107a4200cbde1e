using UnityEngine;

/// <summary>
/// Helper class for looping sounds
/// </summary>
public class LoopingAudioSource
{
	public AudioSource AudioSource{get; private set;}
    public float TargetVolume{get; private set;}
    
    public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
	{
		AudioSource = script.gameObject.AddComponent<AudioSource>();
		// Playback begins only through Play, and the clip loops until faded out.
		AudioSource.loop=true;
		AudioSource.clip = clip;
		AudioSource.Stop();

        TargetVolume = 1f;
	}

    public void Play(float targetVolume)
    {
        if(!AudioSource.isPlaying)
        {
            // A fresh start fades in from silence. A source already playing keeps its volume and
            // only retargets.
            AudioSource.volume = 0f;
            AudioSource.Play();
        }

        TargetVolume = targetVolume;
    }

    public void Stop()
    {
        TargetVolume = 0f;
    }

    public void Update()
    {
        if(AudioSource.isPlaying)
        {
            // Each call closes a deltaTime fraction of the gap to the target, so the owner must
            // call Update every frame.
            float newVolume = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
            AudioSource.volume = newVolume;
            // The lerp never quite reaches zero, so a fade-out stops the source once it is inaudible.
            if(TargetVolume == 0f && newVolume < 0.01f)
                AudioSource.Stop();
        }
    }
}
