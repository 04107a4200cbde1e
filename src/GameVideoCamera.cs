using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameVideoCamera : MonoBehaviour {

	public Light DLNV;//свет камеры
	public Camera videoCamera;//камера
	public int IDCamera;//номер камеры
	private Transform myTransform;
	public GameObject Lamp;//лампочка для наблюдения камеры
	public float minAngle;
	public float maxAngle;

	public Action<GameVideoCamera> CameraDestroyEvent;//ивент сломанной камеры
	public Transform WhereSee;//кого след камера сломанная
	public bool IsRotate;//вращается камера или нет
	/// <summary>
	/// Three hits destroy a camera: the first only flashes, the second dims it, the third fades it
	/// out.
	/// </summary>
	private int countDamage = 3;//сколько раз камера получит урон

	void Awake()//по старту сцены
	{
		WhereSee = null;
		myTransform = transform;
		IsRotate = true;
	}
	public void Init ()
	{
		IsRotate = true;
		countDamage = 3;
	}
	void Update () {
		if(IsRotate)//если вращается
		{
			//вращаем камеру
			myTransform.eulerAngles = myTransform.eulerAngles.SetY(Mathf.PingPong(Time.time * 5, maxAngle - minAngle) + minAngle);
			// PingPong between 0 and 2 cast to int gives 0 or 1, so the lamp blinks about every
			// 0.2 s.
			Lamp.SetActive(Convert.ToBoolean((int)Mathf.PingPong(Time.time * 5, 2)));
		}
		if(WhereSee != null)//если видит цель
		{
			// A camera tracking a target points at it and overrides the sweep set above.
			myTransform.rotation = Quaternion.LookRotation(WhereSee.position - transform.position);
		}
	}

	public void CameraDestroy()//произойдет когда камера сломанна
	{
		if(CameraDestroyEvent != null)
			CameraDestroyEvent(this);
	}
	public bool ActiveCamera//работоспособность камеры
	{
		get
		{
			return videoCamera.gameObject.activeInHierarchy;
		}
		set
		{
			// Any change of state cancels ongoing damage effects and restores the normal light.
			StopCoroutine("Damaging");
			DefaultLight();
			videoCamera.gameObject.SetActive(value);
			DLNV.gameObject.SetActive(value);
		}
	}

	public void Damage()//нанесение урона камере
	{
		// Restarting cancels the previous stage, so each hit moves the camera one stage on.
		StopCoroutine("Damaging");
		DefaultLight();
		StartCoroutine("Damaging");
	}

	public void DefaultLight()//возвращает свет к стандартному положению
	{
		DLNV.color = new Color32(0,255,12,255);
		DLNV.intensity = 5.02f;
	}

	IEnumerator Damaging()//обрабатывает истощающуюся камеру
	{	
		Debug.Log("start");
		DLNV.color = Color.red;
		// The first hit flashes red and fades back to green; this loop never ends by itself and
		// stops only when cancelled.
		if(countDamage > 2)
		{
			countDamage--;
			Color32 color = new Color32(0,255,12,255);
			while(true)
			{
				DLNV.color = Color.Lerp(DLNV.color, color, Time.deltaTime * 5);
				Debug.Log(DLNV.color);
				yield return new WaitForEndOfFrame();
			}
		}
		if(countDamage > 1)
		{
			countDamage--;
			while(true)
			{
				DLNV.color = Color.Lerp(DLNV.color, Color.red, Time.deltaTime * 3);
				DLNV.intensity = Mathf.Lerp(DLNV.intensity,0.81f,Time.deltaTime * 3);
				// Lerp only approaches 0.81, so just above it the value is snapped to end the
				// loop.
				if(DLNV.intensity < 0.82f)
				{
					DLNV.intensity = 0.81f;
					break;
				}
				yield return new WaitForEndOfFrame();
			}
		}
		//сломалась полностью
		else
		{
			DLNV.intensity = 0.81f;
			while(true)
			{
				DLNV.intensity = Mathf.Lerp(DLNV.intensity, 0f, Time.deltaTime);
				// When the light is almost out the broken event is raised before the object is
				// destroyed.
				if(DLNV.intensity < 0.02f)
				{
					DLNV.intensity = 0;
					//событие сломанной камеры
					CameraDestroy();
					Destroy(gameObject);
					break;
				}
				yield return new WaitForEndOfFrame();
			}
		}
	}

	public void StartDestroy(Quaternion lookRotation)//камера летит
	{
		CameraThrow();
		transform.rotation = lookRotation;
		Damage();
	}

	public void CameraThrow()//кидает камеру
	{
		WhereSee = null;
		// Turning off kinematic hands the camera to physics so it falls.
		GetComponent<Rigidbody>().isKinematic = false;
	}


    [ContextMenu("RL")]
	public void RotateLeft()//вращает камеру
	{
		// The sweep moves in 45-degree steps and wraps from 0-45 to 315-360.
		if(minAngle == 0)
		{
			minAngle = 315;
			maxAngle = 360;
			return;
		}
		minAngle -= 45;
		maxAngle -= 45;
	}
	
    [ContextMenu("RR")]
    public void RotateRight()//вращает камеру
	{
		// The sweep wraps from 315-360 back to 0-45.
		if(maxAngle == 360)
		{
			minAngle = 0;
			maxAngle = 45;
			return;
		}
		minAngle += 45;
		maxAngle += 45;
	}
}
