/*
 * Holds a friend's id, first and last name, and picture URL. The URL is read from the nested path
 * "picture", then "data", then "url".
 */
using UnityEngine;
using System.Collections.Generic;

public class UserFriend
{
	public string id;
	public string firstName;
	public string lastName;
	public string avatar;

	public UserFriend(Dictionary<string, object> dat)
	{
		id = Parser.GetString(dat, "id");
		firstName = Parser.GetString(dat, "first_name");
		lastName = Parser.GetString(dat, "last_name");

		var pic = Parser.GetDict(dat, "picture");
		pic = Parser.GetDict(pic, "data");
		avatar = pic["url"].ToString();
	}
}
