/*
 * Each Update moves toward the target by speed × deltaTime. On arrival it destroys the target and
 * itself, and with no target it only destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public float speed = 10f;
	private Transform _target;

	public void SetTarget (Transform target) {
		_target = target;
	}

	void Update () {
		// Another bullet may have taken the target first.
		if (_target == null) {
			Destroy(this.gameObject);
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, _target.position, speed * Time.deltaTime);
		if (transform.position == _target.position) {
			Destroy(_target.gameObject);
			Destroy(this.gameObject);
		}
	}
}
