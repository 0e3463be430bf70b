/*
 * Loads the scene named "LevelList" when this UI object is clicked.
 */
using UnityEngine;

public class LoadLevelList : MonoBehaviour 
{
	void OnClick(){
		Application.LoadLevel("LevelList");
	}

}
