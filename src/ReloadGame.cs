/*
 * On click, reloads the current scene by its build index.
 */
using UnityEngine;

public class ReloadGame : MonoBehaviour 
{
	void OnClick(){
		Application.LoadLevel(Application.loadedLevel);
	}

}
