using System.Collections.Generic;
using UnityEngine;

// Plays a clip of Clips by name from anywhere, e.g. Sounder.Play("NoAmmo").
public class Sounder : MonoBehaviour {
	public List<AudioClip> Clips;
	public AudioSource Source;
	static Sounder instance;

	void Awake(){
		instance = this;
	}
	public static void Play(string clipName){
		instance.Source.clip = instance.Clips.Find(x => x.name == clipName);
		instance.Source.Play();
	}
}
