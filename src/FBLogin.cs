using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FBLogin : MonoBehaviour {
	public UILabel lblText;
	public UITexture avar;
	// Use this for initialization
	IEnumerator Start () {
		// Check for login if this is start game
		if(!FB.IsLoggedIn && !string.IsNullOrEmpty(Storage.Instance.UserInfo.UserId))
		{
			// A stored user id means this player logged in before, so login is repeated at startup
			// and the label below reflects the result.
			yield return StartCoroutine(Login());
		}

		if(FB.IsLoggedIn)
		{
			lblText.text = "Invite friend and get reward!";
		}
		else
		{
			lblText.text = "Login and play with friend!";
		}
	}

	// Call this from NGUI
	IEnumerator OnClick()
	{
		yield return StartCoroutine(Login());

		UIManager.ShowDialog(DialogType.InviteFriends);
	}

	/// <summary>
	/// Waits every frame until FB.IsLoggedIn turns true; if login never completes, nothing after
	/// the loop runs.
	/// </summary>
	IEnumerator Login()
	{
		if(!FB.IsLoggedIn)
		{
			FBAPI.Instance.CallFBLogin();
			// wait to login
			while (!FB.IsLoggedIn) 
			{
				yield return null;
			}
		}

		// Only the first login records the id; a later login keeps the id already stored.
		if(string.IsNullOrEmpty(Storage.Instance.UserInfo.UserId)) {
			Storage.Instance.UserInfo.UserId = FB.UserId;
			Storage.Instance.SaveUserInfo();
		}

		// The avatar loads in its own coroutine; the score query below starts without waiting for
		// it.
		lblText.text = "Invite friend and get reward!";

		// Load texture in cache
		StartCoroutine(Storage.Instance.LoadTextureFromCache(FB.UserId, (Texture2D texture) => {
			avar.mainTexture = texture;
		}));

		// Query score
		FBAPI.Instance.QueryScores();
	}
}
