using UnityEngine;
using System;

[ExecuteInEditMode]
public class Map : MonoBehaviour {
	//карта в меню паузы
	public Camera PlayerCamera;//главная камера
	public Transform Player, mapPlayer;//игрок игрок на карте
	public Renderer rend;//рендер карты

	public Animator anim;//компонент анимации
	
	public Action ActivateChangedEvent;//ивент окончания анимации
	public bool IsOpened = false;//открыта карта или нет
	#region Transform Methods
	private void LateUpdate()//хардкод рассположения значка игрока
	{
		// The player's x and z are mapped onto the map over a 1500-unit square and clamped, e.g. x
		// 750 gives 0.5.
		float x = Mathf.Clamp01(Player.position.x / 1500),
			y = Mathf.Clamp01(Player.position.z / 1500);
		mapPlayer.localPosition = new Vector3(x-0.497f,-0.497f + y,0.0018f);
		
		// The map renderer is toggled every 16 frames, so it blinks.
		if(Time.frameCount % 16 == 0)
			rend.enabled = !rend.enabled;
	}

	#endregion

	
	//хардкод анимации карты
	
	public void EndAnimationStep()//анимация на ускорение
	{
		if(ActivateChangedEvent != null)
			ActivateChangedEvent();
	}
	
	public void OpenMap()//открываем карту
	{
		// Opening and closing only raise the event; ContinueOpenMap and ContinueCloseMap start the
		// animation.
		EndAnimationStep();
	}
	public void ContinueOpenMap()//продолжаем анимацию
	{
		anim.SetBool("Activate",true);
	}
	public void OpenEnd()//окончание анимации
	{
		IsOpened = true;
	}

	public void CloseMap()
	{
		EndAnimationStep();
	}
	public void ContinueCloseMap()
	{
		anim.SetBool("Activate",false);
	}
	public void CloseEnd()
	{
		IsOpened = false;
	}
}
