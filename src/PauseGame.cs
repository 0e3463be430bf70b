/*
 * On click, pauses the game through GameManager and opens the pause dialog.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour 
{
	void OnClick()
	{
		GameManager.Pause(true);
		UIManager.ShowDialog(DialogType.Pause, null);

	}

}
