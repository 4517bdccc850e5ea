/*
 * A projectile that gets its velocity from outside and turns to face its travel while it moves
 * right. It ignores ship-layer collisions and, when it hits "ground", spawns the bomb prefab and
 * destroys itself.
 */
using UnityEngine;

public class bulletForShip : MonoBehaviour {
    public GameObject bomb;
    private Transform _target;
    private Rigidbody2D _rigidbody;
    private Vector3 _velocity = Vector3.zero;

    /// <summary>
    /// Instantiate runs Awake at once, so SetVelocity works right after spawning.
    /// </summary>
    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _rigidbody.velocity = _velocity;
    }
    // Use this for initialization
    void Start () {
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("bulletforship"), LayerMask.NameToLayer("ship"), true);		
	}
    public void SetVelocity(Vector3 v) {
        _rigidbody.velocity = v;      
    }
	/// <summary>
	/// Uses the velocity cached by the most recent Update.
	/// </summary>
	public float getAngle(){
		float angle = Mathf.Atan (_velocity.y / _velocity.x) * 180 / Mathf.PI;
		return angle;
	}
	void Update () {
        _velocity = _rigidbody.velocity;
        // The x > 0 guard avoids dividing by zero. Velocity (2, 2) gives Atan(1) = 45 degrees.
        if (_velocity.x > 0)
        {
            float angle = Mathf.Atan(_velocity.y / _velocity.x) * 180 / Mathf.PI;
            transform.eulerAngles = new Vector3(0f, 0f, angle); 
        }        
    }
    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "ground") {
            Instantiate(bomb, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
