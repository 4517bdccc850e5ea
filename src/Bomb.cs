/*
 * Awake caches the body for SetVelocity; any collision spawns a copy of bomb at this position and
 * destroys this object.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	public GameObject bomb;
	private Rigidbody2D _rigidbody;

	private void Awake () {
		_rigidbody = GetComponent<Rigidbody2D>();
	}

	public void SetVelocity (Vector3 v) {
		_rigidbody.velocity = v;
	}

	void OnCollisionEnter2D (Collision2D collision) {
		Instantiate(bomb, transform.position, Quaternion.identity);
		Destroy(this.gameObject);
	}
}
