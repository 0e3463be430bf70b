/*
 * Reads a level-score entry: CurLevel is the string under "score", and FacebookId is the "id"
 * inside the nested "user" dictionary.
 */
using System.Collections.Generic;
using System.Text;

public class UserLevel
{
	public UserLevel (Dictionary<string, object> dict)
	{
		CurLevel = Parser.GetString(dict, "score");

		dict = Parser.GetDict(dict, "user");
		FacebookId = Parser.GetString (dict, "id");
	}

	public string FacebookId { get; set; }

	public string CurLevel { get; set; }
}
