/*
 * Swings the door 90 degrees about the vertical axis through its own position and turns off two
 * box colliders while a Player-tagged object is in the trigger, then undoes both on exit.
 */
using UnityEngine;

public class otworzDrzwi : MonoBehaviour {

    //Odpowiada za otworzenie drzwi.

    public GameObject drzwi;
    public BoxCollider bc1;
    public BoxCollider bc2;

    private void OnTriggerEnter(Collider coll)
    {
        if(coll.tag=="Player")
        {
            drzwi.transform.RotateAround(drzwi.transform.position, Vector3.up, -90);
            bc1.enabled = false;
            bc2.enabled = false;
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.tag == "Player")
        {
            // Turning back by the same 90 degrees restores the closed angle after each matched
            // enter and exit.
            drzwi.transform.RotateAround(drzwi.transform.position, Vector3.up, 90);
            bc1.enabled = true;
            bc2.enabled = true;
        }
    }
}
