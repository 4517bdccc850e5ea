/*
 * Flies a plane across the screen and drops bombs from it. Start waits one second before setting
 * the velocity. getBomb passes that velocity to each bomb it spawns. Update counts the plane's
 * passes against GameMNG.current.turnBase.
 */
using UnityEngine;

public class Maybay : MonoBehaviour {
public GameObject bombFall;
    public GameObject position;
    public Vector3 velocity;

    private int _turnCount = 1;

    public void getBomb() {        
        GameObject bomb = Instantiate(bombFall, position.transform.position, Quaternion.identity);
        bomb.GetComponent<Bomb>().SetVelocity(velocity);

    }
	void Start () {
	    Invoke("Go", 1.0F);
	}
    public void Go() {
        GetComponent<Rigidbody2D>().velocity = velocity;
    }
	// Update is called once per frame
	void Update () {
	    // With turnBase 2, the first pass beyond x 8 moves the plane back to -10 (_turnCount goes
	    // from 1 to 2). The second pass stops it (_turnCount becomes 3). After that, neither
	    // branch matches.
	    if (transform.localPosition.x > 8f && GameMNG.current.turnBase > _turnCount)
        {
            _turnCount++;
            transform.localPosition = new Vector3(-10f, transform.localPosition.y, 0);
            GameMNG.current.subTurn();
        }
        else if (transform.localPosition.x > 8f && GameMNG.current.turnBase == _turnCount) {
            _turnCount++;
            GameMNG.current.subTurn();
            GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        }	
	}
}
