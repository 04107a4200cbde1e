using UnityEngine;
using System;

using UnityEngine.UI;


public class WatchTVWindow : BaseWindow
{//окно просмотра видеокамер

	public Action PressNextCameraEvent;//событие следующая камера
	public Action PressPrevCameraEvent;//событие предыдущая камера
	public Action PressCloseWindowEvent;//событие закрыть окно

	public Text CameraNameText;//имя текущей камеры

	public void PressNextCamera()//нажатие следующий
	{
		if (PressNextCameraEvent != null)
			PressNextCameraEvent();
	}
	public void PressPrevCamera()//нажатие предыдущий
	{
		if (PressPrevCameraEvent != null)
			PressPrevCameraEvent();
	}
	public void PressCloseWindow()//нажатие выхода
	{
		if (PressCloseWindowEvent != null)
			PressCloseWindowEvent();
	}

	public void RefreshCameraName(int IDCamera)//смена имени камеры
	{
		// Camera IDs start at 0, while the shown name starts at 1, e.g. ID 0 shows "Camera 1".
		CameraNameText.text = string.Format("Camera {0}", IDCamera + 1);
	}
}
