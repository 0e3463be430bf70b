using UnityEngine;


public class FXTracker : MonoBehaviour 
{

	public soundButtonType IamA;		//the sound effect Im supposed to be


	private FXToggle myMaster;			//Cache my master
	private bool isScriptBroken;		//set when the master could not be found




	void OnMouseUpAsButton(){
		if(!isScriptBroken){
			myMaster.slaveClick(IamA);
		}
	}	



	void Awake(){
		// Found once by the object name "Sound Buttons"; renaming that object disables every
		// tracker.
		GameObject master = GameObject.Find("Sound Buttons");
		myMaster = master == null ? null : master.GetComponent<FXToggle>();
		if(myMaster == null){
			Debug.Log ("You changed the \"Sound Button\" game object! revise the FXTracker script!");
			isScriptBroken = true;
		}
	}



}
