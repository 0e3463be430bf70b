using UnityEngine;


//responsible for the check sprite in the settings
public class ToggleCheck : MonoBehaviour
{
	UIToggle toggle;
	UIButton checkOff;


	void Start(){
		toggle = GetComponent<UIToggle>();
		checkOff = gameObject.GetComponent<UIButton>();

		// Check sprite starts hidden and shows only while the toggle reads off.
		checkOff.tweenTarget.SetActive(false);

	}

	void OnClick(){

		if(!toggle.value){
			//Toggled OFF
			checkOff.tweenTarget.SetActive(true);
		}else{

			//Toggle ON
			checkOff.tweenTarget.SetActive(false);
		}
	}


}
