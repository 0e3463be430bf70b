/*
 * Drives the level-detail panel through one Animation component. LevelSelectFaceIn plays the
 * fade-in, fills the level, target and request labels and the stars, and stores the level number.
 * LoadGamePlay later fades the panel out and loads the scene with that stored number, so
 * LevelSelectFaceIn has to run first.
 */
using UnityEngine;
using System.Collections;

public class AnimController : MonoBehaviour {
	
	public Animation animLevelSelect ;
	public GameObject PlayLevel;
	public UILabel LevelName;
	public UILabel lblTarget;
	public GameObject message;
	public UILabel lblMessage;

	public UISprite[] stars;

	public int numberScene;
	
	/// <summary>
	/// star sets that many of the three sprites to yellow and the rest to gray.
	/// </summary>
	public void LevelSelectFaceIn(int level, string strRequest, string strTarget, int star) {
		animLevelSelect.Play("LevelDetailFaceIn");
		LevelName.text = "Level "+level.ToString();
		this.numberScene = level;

		// Values outside 0 to 3 are clamped by the loop: a star of 5 still lights three sprites,
		// and 0 or a negative value lights none.
		for(int i = 0; i < 3; i++)
			stars[i].spriteName = i < star ? "star_yellow" : "star_gray";

		lblTarget.text = strTarget;
		lblMessage.text = strRequest;
		
	}
	
	public void LevelSelectFaceOut() {
		if(message.activeInHierarchy)
			message.SetActive(false);

		HideHint();
		animLevelSelect.Play("LevelDetailFaceOut");
	}
	
	public void LoadGamePlay () {
		StartCoroutine("LoadGame");
	}
	
	public IEnumerator LoadGame() {
		LevelSelectFaceOut();
		// The half-second wait gives the fade-out animation time to play before the scene is
		// replaced.
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(numberScene);
	}

	public void ShowHint () {
		animLevelSelect.Play("LevelInfoFaceIn");
	}

	public void HideHint () {
		animLevelSelect.Play("LevelInfoFaceOut");
	}
}
