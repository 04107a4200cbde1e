using UnityEngine;

public class EnemySoundsComponent : MonoBehaviour {
	
	public AudioClip Idle; //заружает компонент звука
	public AudioClip Walk;
	public AudioClip Damage;
	public AudioClip Death;
	public AudioClip Attack;

	private AudioSource source;


	/// <summary>
	/// Each creature gets its own 3D source so its sounds fade with distance, reaching silence at
	/// 30 units.
	/// </summary>
	public void Awake(){//Изменяет и создает свой источник звука
		source = gameObject.AddComponent<AudioSource>();
		source.spatialBlend = 1;
		source.volume = 0.5f;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.maxDistance = 30;
	}

	/// <summary>
	/// Each Play call replaces the current clip, so a new sound cuts off the one still playing.
	/// </summary>
	public void PlayIdle(){//проигрывает звук бездействия
		source.clip = Idle;
		source.Play();
	}
	public void PlayWalk(){//проигрывает звук ходьбы
		source.clip = Walk;
		source.Play();
	}
	public void PlayDamage(){//проигрывает звук поранения
		source.clip = Damage;
		source.Play();
	}
	public void PlayDeath(){//проигрывает звук умирания
		source.clip = Death;
		source.Play();
	}
	public void PlayAttack(){//проигрывает звук атаки
		source.clip = Attack;
		source.Play();
	}
}
