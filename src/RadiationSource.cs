/*
 * Inside Radius, adds radiation each physics step, scaled by closeness, and sets the Geiger
 * volume. For example, halfway out with RadiationFonSource 50 adds 0.5.
 */
using UnityEngine;


[ExecuteInEditMode]
public class RadiationSource : MonoBehaviour {
	public float Radius;
	public float RadiationFonSource;
	private Player player;
	public AudioSource audioGeiger;
	public void Init(Player player){
		this.player = player;
	}
	private float nowDist = 100;
	private void FixedUpdate(){
		if ((nowDist = Vector3.Distance(player.transform.position, transform.position)) <= Radius){
			player.AddRadiation((1 - nowDist / Radius) * RadiationFonSource / 50f);
			audioGeiger.volume = 1- nowDist/Radius;
		}
	}
}
