using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The game's calls to Facebook: login, the friends' levels (kept as app scores) and the friend list.
/// </summary>
public class FBAPI : Singleton<FBAPI>
{
	public bool isBusy;		// true while the scores query is running

	/// <summary>
	/// Starts the login; callers wait for FB.IsLoggedIn.
	/// </summary>
	public void CallFBLogin()
	{
		FB.Login("public_profile,user_friends", LoginCallback);
	}

	void LoginCallback(FBResult result)
	{
		if(string.IsNullOrEmpty(result.Error))
			Debug.Log("FB login as " + FB.UserId);
		else
			Debug.LogWarning("FB login failed: " + result.Error);
	}

	/// <summary>
	/// Fills Storage.usersLv with the level each friend reached; isBusy clears however it ends.
	/// </summary>
	public void QueryScores()
	{
		isBusy = true;
		FB.API("/app/scores?fields=score,user", HttpMethod.GET, ScoresCallback);
	}

	void ScoresCallback(FBResult result)
	{
		try
		{
			if(!string.IsNullOrEmpty(result.Error)) {
				Debug.LogWarning("FB scores failed: " + result.Error);
				return;
			}
			var users = new List<UserLevel>();
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			foreach(var entry in Parser.GetListDict(dict, "data"))
				users.Add(new UserLevel(entry));
			Storage.Instance.usersLv = users;
		}
		finally
		{
			isBusy = false;
		}
	}

	public void QueryFriends(FacebookDelegate callback)
	{
		FB.API("/me/friends?fields=id,first_name,last_name,picture", HttpMethod.GET, callback);
	}
}
