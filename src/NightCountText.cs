using UnityEngine;
using System;
using UnityEngine.UI;

[ExecuteInEditMode]
public class NightCountText : MonoBehaviour {
	//отображает ночь
	string[] texts = new string[]{"Night 1", "Night 2", "Night 3", "Night 4", "Last Night"};//текст
	public Text countDownText;//компонент текста
	public Animator anim;//компонент анимации
	public Action AnimationEndEvent;//ивент окончания анимации

	public float FontSize;
	public float NumberText = -1;//какой отображать текст

	public void PlayAnimation()//старт анимации
	{
		anim.SetTrigger("Play");
		anim.SetBool("Playing",true);
	}
	public void StopPlayAnimation()//остановит анимацию
	{
		if(anim.GetBool("Playing"))
		{
			anim.SetTrigger("Stop");
			anim.SetBool("Playing",false);
		}
	}

	public void LateUpdate()
	{
		// -1 means no night is shown; the text is cleared every frame.
		if(NumberText == -1)
		{
			countDownText.text = string.Empty;
			return;
		}
		countDownText.fontSize = (int)FontSize;
		// NumberText is cast to an index into texts, so it must be between 0 and 4; 4 shows the
		// last night.
		countDownText.text = texts[(int)NumberText];
	}

	/// <summary>
	/// Called by name, for example from an animation event, so it is not referenced in code.
	/// </summary>
	protected void AnimationEndPlay()//при конце анимации
	{
		anim.SetBool("Playing",false);
		if(AnimationEndEvent != null)
			AnimationEndEvent();
	}
}
