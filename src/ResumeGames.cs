/*
 * On click, only plays the pause dialog's "PauseFaceOut" animation.
 */
using UnityEngine;

public class ResumeGames : MonoBehaviour 
{
	public Animation PauseDialog;
	

	void OnClick(){
		PauseDialog.animation.Play("PauseFaceOut");
	}

}
