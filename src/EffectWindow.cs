using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EffectWindow : MonoBehaviour
{

	public Transform CameraPlayer;//игрок
	public MonoBehaviour PersanController;//контроллер игрока
	public NightCountText nightCountText;//номер ночи
	public Image DamageImage;//ui картинки

	private bool IsPause = false;//состояние паузы

	/// <summary>
	/// The night text animation is frozen at time 0 during pause and resumed at 1.
	/// </summary>
	public void PauseChanged(bool value){//при паузе
		IsPause = value;
		nightCountText.anim.playbackTime = IsPause ? 0f : 1f;
	}
	public void SayAboutNumberNight(int night)//при смене ночи
	{
		StartCoroutine("CoroutineSayAboutNumberNight",night);
	}
	/// <summary>
	/// The night number appears one second after the change is reported.
	/// </summary>
	IEnumerator CoroutineSayAboutNumberNight(int night)//остсрочка появления номера ночи
	{
		yield return new WaitForSeconds(1);
		nightCountText.NumberText = night;
		nightCountText.PlayAnimation();
	}
	public void ShowDamage(bool IsLargeDamage)//отображает урон
	{
		// Restarting lets a new hit reset the red flash instead of running two fades at once.
		StopCoroutine("CoroutineShowDamage");
		StartCoroutine("CoroutineShowDamage",IsLargeDamage);
		if(IsLargeDamage)
		{
			// Only large hits shake the camera and vibrate; player control is off until the shake
			// ends.
			StartCoroutine("CoroutineShakeCamera");
		}
	}
	public void ShowDeath()
	{
		PersanController.enabled = false;
		StartCoroutine("CoroutineShowDeath");
	}
	IEnumerator CoroutineShowDamage(bool IsLargeDamage)//кадры урона
	{
		Color color = DamageImage.color;
		color.a = IsLargeDamage ? 1f : 0.5f;
		DamageImage.color = color;
		while(true)
		{
			if(!IsPause)
			{
				// The lerp only approaches zero, so below 0.03 alpha is snapped to 0 to end the
				// loop.
				if (color.a < 0.03f)
				{
					color.a = 0;
					DamageImage.color = color;
					break;
				}
				else
				{
					// Each frame removes about a Time.deltaTime share of the remaining alpha, e.g.
					// at 60 fps 0.5 drops to about 0.49.
					color.a = Mathf.Lerp(color.a, 0, Time.deltaTime);
					DamageImage.color = color;
					yield return new WaitForEndOfFrame();
				}
			}
			else
			{
				yield return null;
			}
		}
	}

	IEnumerator CoroutineShakeCamera()//трясет камеру при получении урона
	{
		int count = 30;
		Handheld.Vibrate();
		PersanController.enabled = false;
		// Saved without tilt, so a shake that starts during another one still ends level.
		Quaternion NormAngle = Quaternion.Euler(CameraPlayer.eulerAngles.SetZ(0));
		// count goes 30, 28 … 2, 0, so it stays even and reaches zero; 15 rounds of three physics
		// steps tilt the camera left, level and right with shrinking angle.
		while(count != 0)
		{
			CameraPlayer.eulerAngles = CameraPlayer.eulerAngles.SetZ(-count);
			yield return new WaitForFixedUpdate(); 
			CameraPlayer.eulerAngles = CameraPlayer.eulerAngles.SetZ(0);
			yield return new WaitForFixedUpdate(); 
			CameraPlayer.eulerAngles = CameraPlayer.eulerAngles.SetZ(count);
			yield return new WaitForFixedUpdate(); 
			count -= 2;
		}
		// The saved rotation is restored so the shake leaves no tilt behind.
		CameraPlayer.rotation = NormAngle;
		PersanController.enabled = true;
	}

	IEnumerator CoroutineShowDeath()//экран затемнения
	{
		// Stops the fading damage flash so it does not fight the darkening, and the camera shake so
		// its end does not give the dead player control back.
		StopCoroutine("CoroutineShowDamage");
		StopCoroutine("CoroutineShakeCamera");
		PersanController.enabled = false;
		
		Color color = DamageImage.color;
		DamageImage.color = color;
		while(true)
		{
			if(!IsPause)
			{
				if (color.a < 0.8f)
				{
					color.a = Mathf.Lerp(color.a, 0.6f , Time.deltaTime);
					DamageImage.color = color;
					yield return new WaitForEndOfFrame();
				}
				else
					break;
			}
			else
			{
				yield return null;
			}
		}
	}
}
