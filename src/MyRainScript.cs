using UnityEngine;

// Rain: its intensity (0 to 1) drives the particles' emission and the volume of its looping sound.
public class MyRainScript : MonoBehaviour {
	public ParticleSystem RainParticles;
	public AudioClip RainClip;
	public float MaxEmission;
	LoopingAudioSource loop;

	public float RainIntensity {
		set {
			RainParticles.emissionRate = MaxEmission * value;
			// Made on first use: the weather may set the rain before this Awake has run.
			if (loop == null) loop = new LoopingAudioSource(this, RainClip);
			if (value > 0) loop.Play(value);
			else loop.Stop();
		}
	}
	void Update(){
		if (loop != null) loop.Update();
	}
}
