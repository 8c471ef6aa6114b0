/*
 * Acts as a trigger area on a child of the player that chooses its attack target. While enemies
 * stay inside, it switches the parent's PlayerController to the one with the lowest x and restarts
 * the attack. It clears the target when that enemy leaves.
 */
using UnityEngine;

public class AtkRangeController : MonoBehaviour {

	public GameObject[] enemys;

	// Use this for initialization
	void Start() {

	}

	// Update is called once per frame
	void Update() {

	}

	void OnTriggerStay2D(Collider2D other) {

		if (other.tag == "Enemy") {
			if (transform.parent.GetComponent<PlayerController>().target == null ||
				other.gameObject.transform.position.x < transform.parent.GetComponent<PlayerController>().target.transform.position.x) {
				// The running attack coroutines are stopped before the target changes, so the old
				// attack loop does not continue alongside the new one.
				transform.parent.GetComponent<PlayerController>().StopAllCoroutines();
				transform.parent.GetComponent<PlayerController>().target = other.gameObject;
				transform.parent.GetComponent<PlayerController>().StartAttack();
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {

		if (other.gameObject == transform.parent.GetComponent<PlayerController>().target) {
			transform.parent.GetComponent<PlayerController>().target = null;
		}
	}
}
