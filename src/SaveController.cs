/*
 * Each setting lives in PlayerPrefs under its own key, and a saved game counts as present exactly
 * when the "Data" key is set, which also decides IsFirstPlay.
 */
using UnityEngine;

// Saves over PlayerPrefs: data as JSON through JsonUtility, the sound level, the last TV slot.
public static class SaveController {
	public static void SavePrefData<T>(string key, T data){
		PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
	}
	public static T LoadPrefData<T>(string key){
		return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
	}
	public static bool HasSaveGame(){
		return PlayerPrefs.HasKey("Data");
	}
	public static void DeleteAll(){
		// This clears every PlayerPrefs key, so the sound level and the last TV slot are lost
		// along with the save.
		PlayerPrefs.DeleteAll();
	}
	public static bool IsFirstPlay { get { return !HasSaveGame(); } }
	public static float GetDefaultSound { get { return 1f; } }
	public static float GetSound { get { return PlayerPrefs.GetFloat("Sound", GetDefaultSound); } }
	public static float SetSound { set { PlayerPrefs.SetFloat("Sound", value); } }
	public static int IDLastShowedCamera {
		// Slot 0 when none has been stored yet.
		get { return PlayerPrefs.GetInt("IDLastShowedCamera", 0); }
		set { PlayerPrefs.SetInt("IDLastShowedCamera", value); }
	}
}
