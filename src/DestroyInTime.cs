/*
 * Start runs as a coroutine, waits timeToDestroy seconds, then destroys this game object.
 */
using UnityEngine;
using System.Collections;

public class DestroyInTime : MonoBehaviour {
	public float timeToDestroy = 0.26f;
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(timeToDestroy);
		Destroy(gameObject);
	}
}
