using System;
using System.Collections.Generic;

// Data shared by both scenes; Init runs once, from whichever scene starts first.
public static class StaticData {
	public static bool IsInited;
	public static List<BackpackObject> Backpackobjects;// one template per pickup kind
	public static PlayerSaveData playerSaveData;
	public static float Sound;
	public static float daySpeedMultiplier = 1f;// how fast days and weather blends run; 1 is normal

	public static void Init(){
		Backpackobjects = new List<BackpackObject>();
		foreach (Tags tag in Enum.GetValues(typeof(Tags))){
			// Tags.None gets no template; every other tag starts with Value 0.
			if (tag != Tags.None) Backpackobjects.Add(new BackpackObject(tag, 0));
		}
		playerSaveData = new PlayerSaveData();
		Sound = SaveController.GetSound;
		// Set last, so a true flag means every field above is filled.
		IsInited = true;
	}
}
