/*
 * Picks the camera's opening animation from the screen shape. An aspect of 1.5 or less, such as
 * 4:3, plays the ipad clip, while wider screens play the iphone clip. isSeason2 forces the ipad
 * clip.
 */
using UnityEngine;

public class CameraRectFix : MonoBehaviour {
	Camera cam;

	float height;
	float width;

	public bool isSeason2;

	void Awake() {
		cam = GetComponent<Camera>();

		height = (2f * cam.orthographicSize);
		width = height * cam.aspect;

		if (width / height <= 1.5)
		{
			GetComponent<Animator>().Play("camera_start_active_ipad");
		}
		else {
			GetComponent<Animator>().Play("camera_start_active_iphone");
		}

		if (isSeason2) {
			GetComponent<Animator>().Play("camera_start_active_ipad");
		}
	}

	// Update is called once per frame
	void Update() {
	}
}
