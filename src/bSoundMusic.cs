/*
 * Swaps the button image between on and off sprites. Init must run first, since it caches the
 * Image that SetImage changes.
 */
using UnityEngine;
using UnityEngine.UI;

//кнопка звука и музыки
public class bSoundMusic : MonoBehaviour {

	public Sprite Off;
	public Sprite On;
	Image ImageOfButton;

	public void Init() {
		ImageOfButton = GetComponent <Image>();
	}

	public void SetImage(bool onoff)
	{
		ImageOfButton.sprite = onoff ? On : Off;
	}
}
