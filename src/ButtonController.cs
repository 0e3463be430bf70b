/*
 * Button handlers that pass closing the level dialog and toggling the hint on to the
 * AnimController, found by object name at start. The hint hides when lblMessage is active and
 * shows otherwise.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour {
	AnimController animController;

	// Use this for initialization
	void Start () {
		animController = GameObject.Find("AnimController").GetComponent<AnimController>();
	}

	public UIButton btnCloseDialog;
	public GameObject lblMessage;

	public void CloseLevelListDialog() {
		animController.LevelSelectFaceOut();
	}

	public void ShowHintInfo() {
		if(lblMessage.activeInHierarchy)
			animController.HideHint();
		else
			animController.ShowHint();
	}

}
