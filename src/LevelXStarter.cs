/*
 * Copies the selected level's stored layout into the GameManager and its rules into
 * WinningConditions, fills the target and level labels, then enables both components. If no layout
 * is stored for the level, neither component is enabled.
 */
using UnityEngine;

public class LevelXStarter : MonoBehaviour {
	
	public GameManager gm;
	public WinningConditions wc;
	public UILabel lblTarget;
	public UILabel lblLevel;
	
	// Use this for initialization
	void Start () {
		// GameManager.current_level must be set before this scene starts; LevelItem sets it on
		// click.
		var lv = Singleton<Storage>.Instance.LoadLevelStruct(GameManager.current_level.LevelIndex);
		Debug.Log(GameManager.current_level.LevelIndex);
		if(lv != null) {
			gm.boardWidth = lv.BoardWidth;
			gm.boardHeight = lv.BoardHeight;
			gm.size = lv.Size;
			gm.paddingPercentage = lv.PaddingPercentage;
			
			wc.allowedMoves = lv.MoveGiven;
			wc.timeGiven = lv.TimeGiven;
			wc.scoreToReach = lv.ScoreToReach;

			lblTarget.text = lv.ScoreToReach.ToString();
			lblLevel.text = "Level " + GameManager.current_level.LevelIndex;
			// Both components are enabled only after every value is set, so they start with this
			// level's settings.
			wc.enabled = true;
			gm.enabled = true;
		} 
	}
}
