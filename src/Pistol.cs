using UnityEngine;

public class Pistol : MonoBehaviour {
	public Animator anim;//компонент анимации
	public GameObject particle;//партикал огня
	public bool IsReady;//игрок готов, для того чтобы нажать кнопку выстрела снова
    public AudioSource pistolSource;
    public AudioClip noAmmoClip;
    public AudioClip FireClip;
	//стрельба из пистолета
	public void Init()//кольдаун
	{
		IsReady = true;
	}

	public void Fire()//игрок произвел выстрел
	{
        pistolSource.clip = FireClip;
        pistolSource.Play();
        // Firing again is blocked until the animation event calls EndAnimationEvent.
        IsReady = false;
		anim.Play("Fire");
	}

	/// <summary>
	/// Called by name from the fire animation; it hides the muzzle flash and allows the next shot.
	/// </summary>
	void EndAnimationEvent()//кольдаун на следуший выстрел
	{
		particle.SetActive(false);
		IsReady = true;
	}

    public void NoAmmo()
    {
        pistolSource.clip = noAmmoClip;
        pistolSource.Play();
    }
}
