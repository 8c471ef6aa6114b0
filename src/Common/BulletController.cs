/*
 * Smoothly damps a bullet toward a point slightly above where its target stood at spawn. The
 * bullet does not track later movement and is destroyed once within 0.1 units.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {
	public GameObject target;
	public Vector3 targetPos;
	private float smoothTime = 0.05f;
	private Vector3 velocity = Vector3.zero;
	private Vector3 bulletOffset = new Vector3(0, 0.3f, 0);

	// Use this for initialization
	void Start() {
		transform.LookAt(target.transform);
		targetPos = target.transform.position;
	}

	void FixedUpdate() {
		transform.position = Vector3.SmoothDamp(transform.position, targetPos + bulletOffset, ref velocity, smoothTime);
		if (Vector3.Distance(transform.position, targetPos + bulletOffset) <= 0.1f) {
			Destroy(gameObject);
		}
	}
}
