/*
 * Fills the level-cleared screen with the saved score and best score, and reloads or advances by
 * the build index saved under "levelIndex".
 */
using UnityEngine;

public class LevelCleared : MonoBehaviour {
	
	public UILabel lblScore, lblHightScore;
	public GameObject[] stars;

	void Start () {

		//Show you score
		lblScore.text = PlayerPrefs.GetString("score");
		lblHightScore.text = GameManager.current_level.BestScore.ToString();
	
	}
	
	
	public void NextLevel() {
		
		Application.LoadLevel(PlayerPrefs.GetInt("levelIndex") + 1);
	}
	
	public void ReplyGame () {
		
		Application.LoadLevel(PlayerPrefs.GetInt("levelIndex"));
	

	
	}
}
