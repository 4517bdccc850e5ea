using UnityEngine;

public class Solider : MonoBehaviour {

    private float _time = 0;

    public Animator animator;
    private float _pauseTime = 2.5f;
	// Use this for initialization
	void Start () {		
	    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Solider"), LayerMask.NameToLayer("Solider"), true);
        // Each soldier walks for a random 0.5 to 2.5 s, so they halt at different spots.
        _pauseTime = Random.Range(0.5f, 2.5f);
        this.GetComponent<Rigidbody2D>().velocity = new Vector3(1, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
        if (_time<_pauseTime)
        {
            // Walking speed is set again every frame, between 0.8 and 1.2.
            this.GetComponent<Rigidbody2D>().velocity = new Vector3(Random.Range(0.8f, 1.2f), 0, 0);
            _time = _time + Time.deltaTime;
        }
        else
        {
            animator.SetBool("Idle", true);
            // A kinematic body still moves by its velocity, so the soldier's is zeroed too.
            this.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            this.GetComponent<Rigidbody2D>().isKinematic = true;
        }
      
	}
}
