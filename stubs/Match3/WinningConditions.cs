// Stands in for the match-3 framework's WinningConditions: the level's clock and target score,
// which end the level once and hand the result to the game. On a clear it also saves the level's
// stars and best score, opens the next level when this was the furthest one, and leaves `score` and
// `levelIndex` in PlayerPrefs for LevelCleared; when time runs out it shows LevelFail.
using UnityEngine;

public class WinningConditions : MonoBehaviour
{
	public int allowedMoves;		// kept as levels give it; there are no swaps to count
	public float timeGiven;
	public int scoreToReach;
	public float timePassed;
	public bool isGameOver;

	GameManager gm;

	void Update()
	{
		if(isGameOver || GameManager.isPaused)
			return;
		if(gm == null)
			gm = GetComponent<GameManager>();
		timePassed += Time.deltaTime;
		if(gm != null && gm.score >= scoreToReach) {
			isGameOver = true;
			levelCleared(gm.score);
		}
		else if(timePassed >= timeGiven) {
			isGameOver = true;
			UIManager.ShowDialog(DialogType.LevelFail);
		}
	}

	void levelCleared(long score)
	{
		int stars = (int)System.Math.Min(3, score / System.Math.Max(1, scoreToReach));
		LevelData lv = GameManager.current_level;
		lv.Stars = System.Math.Max(lv.Stars, stars);
		lv.BestScore = System.Math.Max(lv.BestScore, score);
		Storage.Instance.SaveLevel(lv);

		// Clearing the player's furthest level unlocks the next one on the Quest map.
		if(lv.LevelIndex == Storage.Instance.UserInfo.CurLevel) {
			int next = lv.LevelIndex + 1;
			Storage.Instance.UpdateCurlevel(next);
			Storage.Instance.SaveLevel(new LevelData(next));
			Navigator.Instance.SetParams("unlock_new", "true");
		}

		PlayerPrefs.SetString("score", score.ToString());
		PlayerPrefs.SetInt("levelIndex", lv.LevelIndex);
		PlayerPrefs.Save();
		UIManager.ShowDialog(DialogType.LevelClear, UIManager.Parameterize("star", stars, "score", score));
	}
}
