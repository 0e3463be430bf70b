/*
 * Base dialog whose OnShow does nothing and whose OnHide destroys the dialog's GameObject;
 * useCover starts as true.
 */
using UnityEngine;

public class UIDialogBase : MonoBehaviour {
	
	public bool useCover = true;

	public virtual void OnShow(object parameters = null) {
		
	}
	
	public virtual void OnHide() {
		Destroy(gameObject);
	}
}
