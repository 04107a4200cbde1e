using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The player's backpack: one entry per kind, shown one line each in ItemsText.
public class BackpackWindow : BaseWindow {
	public Player player;
	public Text ItemsText;
	List<BackpackObject> items = new List<BackpackObject>();

	public void Init(){
		items.Clear();
		Refresh();
	}
	// A kind already held only gains the added Value.
	public void AddItem(BackpackObject obj){
		var held = items.Find(x => x.type == obj.type);
		if (held != null) held.Value += obj.Value;
		else items.Add(new BackpackObject(obj));
		Refresh();
	}
	public List<BackpackObjectForSave> GetBackPackItemsForSave(){
		return items.ConvertAll(x => new BackpackObjectForSave(x));
	}
	public void LoadOldBackPackFromSave(List<BackpackObjectForSave> saved){
		Init();
		foreach (var item in saved) AddItem(new BackpackObject(item.type, item.Value));
	}
	// UI entry: line is 0-based, as shown in ItemsText.
	public void UseItem(int line){
		if (line >= 0 && line < items.Count) Use(items[line]);
	}
	public void UseItemFromCode(BackpackObject template){
		var held = items.Find(x => x.type == template.type);
		if (held != null) Use(held);
	}
	// Taken out before it is handed on, so a weapon put back by UseWeapon gets its own line.
	// A weapon tapped while a swap is under way (the held weapon changes only when the holster ends)
	// stays in the backpack.
	void Use(BackpackObject obj){
		var weapons = player.weaponController;
		if (obj.type != Tags.Conserve && obj.type != Tags.Aid && obj.type != Tags.RadiationCure
			&& weapons.NextActiveWeapon != TypeWeapon.None && weapons.NextActiveWeapon != weapons.ActiveWeapon) return;
		items.Remove(obj);
		Refresh();
		switch (obj.type){
			case Tags.Conserve: player.AddSatiety(obj.Value); break;
			case Tags.Aid: player.AddHealth(obj.Value); break;
			case Tags.RadiationCure: player.AddRadiation(-obj.Value); break;
			default: player.UseWeapon(obj); break;
		}
	}
	void Refresh(){
		ItemsText.text = string.Join("\n", items.ConvertAll(x => x.type + ": " + x.Value));
	}
}
