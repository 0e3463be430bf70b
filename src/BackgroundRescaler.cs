/*
 * Sets the background scale from the screen aspect ratio: 18 for ratios up to 1.4 (4:3 gives
 * 1.33), and 9 for wider screens (16:9 gives 1.78).
 */
using UnityEngine;

public class BackgroundRescaler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(((float)Screen.width / Screen.height) <= 1.4f) {
			transform.localScale = new Vector3(18f, 18f, 1f);
		}
		else {
			transform.localScale = new Vector3(9f, 9f, 1f);
		}
	}
}
