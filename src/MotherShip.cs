/*
 * Passes AllowEmitSolider calls on to the assigned boat's AllowEmit.
 */
using UnityEngine;

public class MotherShip : MonoBehaviour {
    public Boat boat;
    public void AllowEmitSolider() {
        boat.AllowEmit();
    }
}
