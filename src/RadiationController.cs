/*
 * Passes the player to each source, then about every 2 seconds enables only the sources within the
 * largest radius plus 15 units of the player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RadiationController : MonoBehaviour {
	public List<RadiationSource> Radiationsources;
	public Player player;
	private float maxRadius;
	void Awake () {
		maxRadius = Radiationsources.Max(x => x.Radius) + 15f;
		foreach (var radSource in Radiationsources) {
			radSource.Init(player);
		}
	}
	/// <summary>
	/// Starting at -3 lets the first check run at once.
	/// </summary>
	private float timewait = -3f;
	private void FixedUpdate(){
		if (Time.time - timewait> 2f){
			timewait = Time.time;
			foreach (var radSource in Radiationsources){
				radSource.gameObject.SetActive(Vector3.Distance(player.transform.position,radSource.transform.position) < maxRadius);
			}
		}
	}
}
