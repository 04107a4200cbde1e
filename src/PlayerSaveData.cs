using System;
using System.Collections.Generic;
using UnityEngine;

// The saved game, stored as JSON under the "Data" key.
[Serializable]
public class PlayerSaveData {
	public Vector3 PlayerPosition, PlayerRotation;
	public float PlayerHP, PlayerSatiety, PlayerRadiation;
	public List<BackpackObjectForSave> backpack;
	public List<int> Resources;// indices into ResourcesController.Resources
}
