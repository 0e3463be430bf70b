/*
 * Shows one level entry in the level list. Show reads the saved LevelData from Storage: a played
 * level is unlocked and shows its stars, and an unplayed level above the user's CurLevel gets the
 * locked mask. Clicking an unlocked entry opens the prepare dialog and records the level as
 * current. Clicking a locked entry either asks for the previous level first or offers a 1000-coin
 * unlock.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {

	public int sceneNumber;
	public GameObject lockedMask;
	public UILabel lblIndex;
	public GameObject[] stars;
	public string strRequest;
	public string strTarget;

	private LevelData lvData;

	public void Show(int sceneNum, int target)
	{
		sceneNumber = sceneNum;
		strTarget = target.ToString();
		Show ();
	}

	public void Show()
	{
		lvData = Storage.Instance.GetLevel (sceneNumber);
		if (lvData != null) {
			lockedMask.SetActive (false);
			lblIndex.text = sceneNumber.ToString ();
			//Show stars
			if (lvData.Stars > 0) {
				// Stars must not exceed the length of stars, or the indexing fails.
				for (var i=0; i<lvData.Stars; i++) {
					stars [i].SetActive (true);
				}
			}
		} else {
			// An unplayed level gets an empty record, so OnClick can still read Stars and
			// BestScore. For levels at or below CurLevel the mask keeps the state it already had.
			lvData = new LevelData(sceneNumber);

			if(sceneNumber > Storage.Instance.UserInfo.CurLevel) {
				lockedMask.SetActive(true);
			}
		}
	}

	void OnClick()
	{
		if (!lockedMask.activeSelf) {
			UIManager.HideDialog(DialogType.LevelList);
			UIManager.ShowDialog(DialogType.LevelPrepare, UIManager.Parameterize("index", sceneNumber, "star", lvData.Stars, "target", strTarget, "highscore", lvData.BestScore));
			// LevelXStarter reads this value to load the level's layout in the game scene.
			GameManager.current_level = lvData;
		}
		else {
			// Only the level right after CurLevel can be bought: with CurLevel 4, level 5 offers
			// the unlock and level 6 asks for level 5 first.
			if(sceneNumber > Storage.Instance.UserInfo.CurLevel + 1) {
				UIManager.ShowMessageDialog("Please unlock previous level before unlock this level!", "OK", string.Empty);
			}
			else {
				if(Storage.Instance.UserInfo.CoinNum < 1000) {
					UIManager.ShowMessageDialog("Not enough coin to unlock this level!", "OK", string.Empty);
				}
				else {
					UIManager.HideDialog(DialogType.LevelList);
					UIManager.ShowMessageDialog("Do you want to unlock this level with 1000 coin?", "YES", "NO", "UnlockLastedLevel", "ShowLevelList");
				}
			}
		}
	}
}
