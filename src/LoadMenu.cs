/*
 * Loads the scene named "MainMenu" when this UI object is clicked.
 */
using UnityEngine;

public class LoadMenu : MonoBehaviour 
{
	void OnClick(){
		Application.LoadLevel("MainMenu");
	}

}
