using UnityEngine;

//иммитация ресурсов, при нажатии на них, игрок их получает
public class GameResource : MonoBehaviour {
	public int Count;//сколько игроку дается ресурсов
	public int Use()//при нажатии
	{
		// Destroy takes effect at the end of the frame, so Count is still returned.
		Destroy(gameObject);
		return Count;
	}
	[ContextMenu("SetForce")]
	private void Setforce()
	{
		// Pushes the resource in a random direction with a strength of 10 to 49.
		GetComponent<Rigidbody>().AddForceAtPosition(new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f)) * Random.Range(10,50),transform.position);
	}
}
