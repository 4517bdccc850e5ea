/*
 * Awake makes the newest instance current; play ends once subTurn has run turnBase times.
 */
using UnityEngine;

public class GameMNG : MonoBehaviour {

	static public GameMNG current;
	public int turnBase = 3;
	private int _turnUsed = 0;

	void Awake () {
		current = this;
	}

	public bool isPlaying () {
		return _turnUsed < turnBase;
	}

	public void subTurn () {
		_turnUsed++;
	}
}
