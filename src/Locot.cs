/*
 * Fires aimed shots on a random timer and dies on contact. Every 0.6 to 1.5 seconds Update spawns
 * a bullet and a flash at the fire point, triggers the fire animation and gives the Bullet a
 * random target. Objects tagged "solider" come first; after one has been shot at, "ship" objects
 * are targeted while no soldiers remain.
 */
using UnityEngine;

public class Locot : MonoBehaviour {
    public GameObject bomb;
    public GameObject bullet;
    public GameObject flash;
    public Transform fire;

    private float _emision = 1f;
    /// <summary>
    /// Stays true once a soldier has been fired at, so ships are only targeted after that.
    /// </summary>
    private bool _fireShip = false;
    private float _timeCount = 0F;
    private Animator _animator = null;
	// Use this for initialization
	void Start () {		
        _animator = GetComponent<Animator>();
        _emision = Random.Range(0.6f, 1.5f);
        // Layer collision settings are global, so this affects every object on these layers, not
        // just this one.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Locot"), LayerMask.NameToLayer("ground"), true);
	}

    // Update is called once per frame
    void Update()
    { 
        if (_timeCount < _emision)
        {
            _timeCount = _timeCount + Time.deltaTime;
        }
        else if (fire != null && bullet != null)
        {
            _timeCount = 0;
            // Rerolled after every check, even when no target exists and nothing is fired.
            _emision = Random.Range(0.6f, 1.5f);
            GameObject[] soldiers = GameObject.FindGameObjectsWithTag("solider");            
            if (soldiers.Length > 0)
            {
                
                _fireShip = true;
                GameObject shot = Instantiate(bullet, fire.position, Quaternion.identity);
                Instantiate(flash, fire.position, Quaternion.identity);
                _animator.SetTrigger("fire");
                shot.GetComponent<Bullet>().SetTarget(soldiers[Random.Range(0, soldiers.Length)].transform);
            }
            else if (_fireShip) {
                GameObject[] ships = GameObject.FindGameObjectsWithTag("ship");
                if (ships.Length > 0)
                {
                    GameObject shot = Instantiate(bullet, fire.position, Quaternion.identity);
                    Instantiate(flash, fire.position, Quaternion.identity);
                    shot.GetComponent<Bullet>().SetTarget(ships[Random.Range(0, ships.Length)].transform);
                    _animator.SetTrigger("fire");
           
                }
            }
        }
        
    }
    void OnCollisionEnter2D(Collision2D collision) {
       
        Destroy(this.gameObject);
        // Destroy takes effect at the end of the frame, so this check and the spawn still run
        // after the call above.
        if (collision.gameObject.tag == "bomb") {
            Instantiate(bomb, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
            
        }
    }
}
