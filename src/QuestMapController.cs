/*
 * Runs the quest map scene. Awake registers the static instance, sets the fixed scroll positions
 * and scrolls to the area of the current level. Start waits for loading, shows each unlocked level
 * item, waits until FBAPI is no longer busy, sets up to four friend avatars per level, and parents
 * the player's avatar to the current level. When Navigator carries "unlock_new" set to "true",
 * MovePlayerToNewLevel animates the avatar from the previous level to the new one and then pulses
 * the new level's colour without end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestMapController : MonoBehaviour {

	static QuestMapController instance;

	public static QuestMapController Instance
	{
		get { return instance; }
	}

	public GameObject userAvatarPref;
	public GameObject unlockFX;

	public GameObject panel;
	public Transform levels;
	public UILevelItem[] levelItems;

	public Vector3[] focusAreas;

	public AudioSource bgm;
	public AudioSource sfx;

	public GameObject userAvatar;

	void Awake ()
	{
		// Destroy here removes the earlier component, not its GameObject.
		if (instance != null)
			Destroy (instance);
		instance = this;

		// There is one scroll position per block of five levels, chosen by CurLevel / 5 in
		// FocusCurrent.
		focusAreas = new Vector3[] {
			new Vector3(0, 0, 0),
			new Vector3(14, -184, 0),
			new Vector3(-71, -184, 0),
			new Vector3(-341, -152, 0),
			new Vector3(-414, 10, 0)
		};

		FocusCurrent ();
	}

	// Use this for initialization
	IEnumerator Start () 
	{
		while(Application.isLoadingLevel)
			yield return null;

		var curMaxLV = Storage.Instance.GetCurMaxLevel ();
		for(var i = 1; i <= curMaxLV; i++) {
			// Levels past the placed items are skipped: with 20 items and a maximum level of 25,
			// levels 21 to 25 show nothing.
			if(levelItems.Length >= i)
				levelItems[i-1].Show(i);
		}

		// The busy cover is shown only if FBAPI is already busy at this point.
		if (FBAPI.Instance.isBusy)
		{
			UIManager.Busy(true);
		}
		while (FBAPI.Instance.isBusy)
		{
			yield return null;
		}

		// Show friend on map
		for(var i = 0; i < Storage.Instance.GetCurMaxLevel(); i++) {
			var users = Storage.Instance.GetUserByLevel(i + 1);
			if(users == null)
				users = new List<UserLevel>();
			// Up to four friends are shown per level; empty slots are hidden through Set with an
			// empty id. Levels beyond the placed items are skipped here too.
			for(var j = 0; j < 4; j++) {
				if(j < users.Count && i < levelItems.Length)
					levelItems[i].friendAvars[j].Set(users[j].FacebookId);
				else {
					if(i < levelItems.Length)
						levelItems[i].friendAvars[j].Set(string.Empty);
				}
			}
		}

		// Show my avatar
		userAvatar = GameObject.Find ("my_avatar");

		var curLv = Storage.Instance.UserInfo.CurLevel;
		// The child under levels must be named with the level number, for example "7".
		var parent = levels.FindChild(curLv.ToString ());
		if (parent != null) {
			parent = parent.FindChild ("Avatar");
			if (userAvatar == null) {
				userAvatar = NGUITools.AddChild(parent.gameObject, userAvatarPref);
			}
			if (userAvatar.transform.parent != parent)
				userAvatar.transform.parent = parent;
			userAvatar.transform.localPosition = new Vector3(115, 60, 0);
			userAvatar.SetActive(false);
			userAvatar.name = "my_avatar";
		}

		// GetParams removes the key when it reads it, so the move animation runs only once for
		// each time the parameter is set.
		if (Navigator.Instance.GetParams ("unlock_new") == "true") {
			FocusCurrent();
			StartCoroutine(MovePlayerToNewLevel());
		}
		else
			userAvatar.SetActive(true);
	}

	void FocusCurrent()
	{
		var curLv = Storage.Instance.UserInfo.CurLevel;
		// With CurLevel 7, 7 / 5 = 1 selects the second area. Levels 25 and above go past the five
		// areas and leave the panel where it is.
		var areaI = curLv / 5;
		if (areaI <= focusAreas.Length - 1) {
			SpringPanel.Begin(panel, focusAreas [areaI], 8f);
		}
	}

	public IEnumerator MovePlayerToNewLevel()
	{
		var curLv = Storage.Instance.UserInfo.CurLevel;
		var oldLv = curLv - 1;

		// CurLevel must be at least 2 and within levelItems: level 2 uses items 0 and 1.
		var oldRoot = levelItems[oldLv - 1].transform;
		var newRoot =  levelItems[curLv - 1].transform;

		yield return new WaitForSeconds (0.25f);
		NGUITools.AddChild (newRoot.gameObject, unlockFX);
		sfx.Play ();
		yield return new WaitForSeconds (0.5f);
		// The avatar appears on the old level and shrinks over one second, then moves to the new
		// level and bounces from 1.25 to 0.75 to 1.
		userAvatar.transform.parent = oldRoot;
		userAvatar.transform.localPosition = new Vector3 (115, 60, 0);
		userAvatar.SetActive (true);
		iTween.ScaleTo (userAvatar, Vector3.zero, 1);
		yield return new WaitForSeconds (1f);
		userAvatar.transform.parent = newRoot;
		userAvatar.transform.localPosition = new Vector3 (115, 60, 0);
		iTween.ScaleTo (userAvatar, new Vector3 (1.25f, 1.25f, 1.25f), 0.15f);
		yield return new WaitForSeconds (0.15f);
		iTween.ScaleTo (userAvatar, new Vector3 (0.75f, 0.75f, 0.75f), 0.25f);
		yield return new WaitForSeconds (0.25f);
		iTween.ScaleTo (userAvatar, new Vector3 (1f, 1f, 1f), 0.5f);
		yield return new WaitForSeconds (0.5f);

		// SplashColor loops until its object is destroyed or its coroutines are stopped.
		StartCoroutine (SplashColor (newRoot.gameObject));
	}

	public IEnumerator SplashColor (GameObject ob)
	{
		while (true) {
			// The colour alternates between orange and white every 0.75 s, a cycle of 1.5 s.
			TweenColor.Begin (ob, 0.75f, new Color32 (255, 165, 0, 255));
			yield return new WaitForSeconds (0.75f);

			TweenColor.Begin (ob, 0.75f, Color.white);
			yield return new WaitForSeconds (0.75f);
		}
	}

	public void MainMenu ()
	{
		Navigator.Instance.LoadScene(SceneType.MainMenu);
	}

	public static void UnlockLastedLevel()
	{
		// Refreshes the item for CurLevel, at index CurLevel - 1; Awake must already have set
		// instance.
		var levelToUpdate = Storage.Instance.UserInfo.CurLevel - 1;
		instance.levelItems [levelToUpdate].Show (levelToUpdate + 1);
	}
}
