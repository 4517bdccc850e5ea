/*
 * AllowEmit makes count copies of solider at the boat's position.
 */
using UnityEngine;

public class Boat : MonoBehaviour {
	public GameObject solider;
	public int count = 3;

	public void AllowEmit () {
		for (int i = 0; i < count; i++)
			Instantiate(solider, transform.position, Quaternion.identity);
	}
}
