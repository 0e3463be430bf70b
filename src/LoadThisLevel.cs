/*
 * Loads the scene at build index sceneNumber when this collider is clicked.
 */
using UnityEngine;

public class LoadThisLevel : MonoBehaviour 
{
	public int sceneNumber;
	
	void OnMouseUpAsButton(){
		Application.LoadLevel(sceneNumber);	
	}
	

}
