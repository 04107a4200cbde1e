using UnityEngine;
using UnityEngine.UI;

public class NiceFillBar : MonoBehaviour {
	public Image main_fill;//нижний спрайт
	public Image aux_fill;//верхний спрайт
	public float animation_speed;//скорость смены заливки

	float value;
	bool animating;//синхронизация спрайтов
	bool main_fill_animated;//верхний спрайт загружен
	float smooth_duration;// время смены
	float current_animation_speed;//текущая скорость смены


	public void SetValue(float val)//установка значений
	{

		// Sets both fills at once without animation and stops any running animation.
		value = val;//устанавливает новое значение
		main_fill.fillAmount = val;//заполняет нижний спрайт
		aux_fill.fillAmount = val;//заполняет верхний спрайт
		animating = false;
	}
	public float Value
	{
		get
		{

			return value;
		}
		set
		{

			// Only this setter clamps to 0-1; it starts a two-step animation, main fill first,
			// then aux.
			this.value = Mathf.Clamp(value,0,1f);
			animating = true;
			current_animation_speed = animation_speed;
			smooth_duration = 0;
			main_fill_animated = false;
		}
	}
	void Update(){
		if( !animating )
			return;

		if( main_fill_animated )
		{//если верхняя полоска готова то анимируем нижнюю
			smooth_duration += Time.deltaTime;
			// The smooth time grows each frame, so later steps slow down; below 0.02 away the fill
			// snaps to the target.
			aux_fill.fillAmount = Mathf.SmoothDamp( aux_fill.fillAmount, value, ref current_animation_speed, smooth_duration, animation_speed );
			if( Mathf.Abs( aux_fill.fillAmount - value ) < 0.02f )
			{//калибровка по округлению
				aux_fill.fillAmount = value;
				animating = false;
				main_fill_animated = false;
			}
		}
		else
		{//иначе анимируем верхнюю
			smooth_duration += Time.deltaTime;
			main_fill.fillAmount = Mathf.SmoothDamp( main_fill.fillAmount, value, ref current_animation_speed, smooth_duration, animation_speed );
			if( Mathf.Abs( main_fill.fillAmount - value ) < 0.02f )
			{//калибровка по округлению
				main_fill.fillAmount = value;
				main_fill_animated = true;
				smooth_duration = 0;
				// Speed and time are reset so the aux fill starts its animation fresh.
				current_animation_speed = animation_speed;
			}
		}
	}
}
