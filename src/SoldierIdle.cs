/*
 * Starts the Idle animation after a random 0.25 to 1 second delay, so soldiers move out of step.
 */
using UnityEngine;
using System.Collections;

public class SoldierIdle : MonoBehaviour {
    public Animator anim;
	// Use this for initialization
	IEnumerator Start () {
        anim = GetComponent<Animator>();
        yield return new WaitForSeconds(Random.Range(0.25f, 1f));
        anim.Play("Idle");
	}
}
