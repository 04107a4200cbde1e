using UnityEngine;

/// <summary>
/// Adds nothing to BaseEnemy; Start and Update are empty.
/// </summary>
public partial class ZombieEnemy : BaseEnemy {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
