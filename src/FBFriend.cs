/*
 * Builds a friend record from a JSON string, reading the id from "fid" and the avatar from
 * "avatar" through Parser.
 */
using MiniJSON;
using System.Collections.Generic;

public class FBFriend
{
	public FBFriend (string json)
	{
		var dict = Json.Deserialize (json) as Dictionary<string, object>;
		FacebookId = Parser.GetString (dict, "fid");
		AvatarImg = Parser.GetString(dict, "avatar");
	}

	public string FacebookId {get; set; }
	public string AvatarImg {get; set; }
}
