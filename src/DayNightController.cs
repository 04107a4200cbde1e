using System;
using UnityEngine;

// Keeps the time of day (0..1) and counts five nights; each night is the last quarter of its day.
public class DayNightController : MonoBehaviour {
	public Transform Clouds;
	public float cloudRotationSpeed;// degrees a second
	public float DayLength;// seconds of a whole day at multiplier 1
	public float TimeOfDay;
	public Action<int> NightStartEvent;// 0 for the first night up to 4 for the last
	public Action LastNightEndEvent;
	const float NightStart = 0.75f;
	const int Nights = 5;
	int day;
	bool night;

	void Update(){
		Clouds.localEulerAngles = Clouds.localEulerAngles.SetY(Clouds.localEulerAngles.y + cloudRotationSpeed * Time.deltaTime);
		if (day >= Nights) return;
		TimeOfDay += Time.deltaTime / DayLength * StaticData.daySpeedMultiplier;
		if (!night && TimeOfDay >= NightStart){
			night = true;
			if (NightStartEvent != null) NightStartEvent(day);
		}
		// A night ends with its day.
		if (TimeOfDay >= 1f){
			TimeOfDay -= 1f;
			night = false;
			if (++day == Nights && LastNightEndEvent != null) LastNightEndEvent();
		}
	}
}
