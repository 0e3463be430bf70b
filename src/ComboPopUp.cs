/*
 * Pops up one of five combo objects by scaling it past its rest size, then under it, settling,
 * holding, and finally shrinking it to zero. The four target scales are set in Start, so
 * displayCombo must run as a coroutine only after Start has run.
 */
using UnityEngine;
using System.Collections;

public class ComboPopUp : MonoBehaviour 
{
	
	public GameObject[] comboParticle;
	
	Vector3 hiddenScale, overshootScale, undershootScale, restScale;
	void Start () {
		hiddenScale = new Vector3(0,0,0);
		overshootScale = new Vector3(3.4f,3.4f,3.4f);
		undershootScale = new Vector3(2.8f,2.8f,2.8f);
		restScale = new Vector3(3,3,3);
	}
	
	public IEnumerator displayCombo(ComboType type){
		GameObject popUp = null;
		
		// ComboType maps to comboParticle indices 0 to 4, so the array needs five entries; any
		// other value leaves popUp null and nothing plays.
		switch (type) {
		case  ComboType.Nice: 
			popUp = comboParticle[0];
			break;
		case ComboType.Cool:
			popUp = comboParticle[1];
			break;
		case ComboType.Perfect:
			popUp = comboParticle[2];
			break;
		case ComboType.Awesome:
			popUp = comboParticle[3];
			break;
		case ComboType.Fantastic:
			popUp = comboParticle[4];
			break;
		}
		
		if(popUp != null){
			// Cancels any tween still running on this object from an earlier combo before the new
			// sequence starts.
			iTween.Stop(popUp);
			
			iTween.ScaleTo(popUp,overshootScale,0.18f);
			yield return new WaitForSeconds(0.18f);
			iTween.ScaleTo(popUp,undershootScale,0.2f);
			yield return new WaitForSeconds(0.2f);
			iTween.ScaleTo(popUp,restScale,0.25f);
			// Waits 0.4 s after a 0.25 s tween, so the popup holds at rest scale for about 0.15 s
			// before hiding.
			yield return new WaitForSeconds(0.4f);
			iTween.ScaleTo(popUp,hiddenScale,0.4f);
		}
	}
}
