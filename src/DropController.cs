using System.Collections.Generic;
using UnityEngine;

// Drops one random loot pickup where a dead enemy lies.
public class DropController : MonoBehaviour {
	public static DropController Instance;
	public List<GameObject> LootPrefabs;

	void Awake(){
		Instance = this;
	}
	public void DropLoot(BaseEnemy enemy){
		var loot = Instantiate(LootPrefabs[Random.Range(0, LootPrefabs.Count)]);
		loot.SetActive(true);
		loot.transform.position = enemy.transform.position.SetY(0);// on the ground
	}
}
