using UnityEngine;

/// <summary>
/// Start and Update are empty; the zombie's AI is in ZombieEnemy.AI.cs.
/// </summary>
public partial class ZombieEnemy : BaseEnemy {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
