/*
 * Copies a backpack entry's kind and Value into a form JsonUtility can serialize.
 */
using System;

[Serializable]
public class BackpackObjectForSave {
	public Tags type;
	public int Value;
	public BackpackObjectForSave(){}// for JsonUtility
	public BackpackObjectForSave(BackpackObject obj){
		type = obj.type;
		Value = obj.Value;
	}
}
