/*
 * Holds a level's local progress: index, stars, best score and best time. Serialize writes the
 * four values to JSON and Deserialize reads back the same four keys. GetID keys the record by its
 * level index.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Level data used for storage on local.
/// </summary>
public class LevelData : ModelSerializer
{

	#region Constructors
	public LevelData (int index)
	{
		LevelIndex = index;
		Stars = 0;
		BestScore = 0;
		BestTime = 0;
	}

	/// <summary>
	/// Starts at index 0 with no progress, and Deserialize then overwrites all four values.
	/// </summary>
	public LevelData ()
	{
		LevelIndex = 0;
		Stars = 0;
		BestScore = 0;
		BestTime = 0f;
	}
	#endregion

	#region Properties
	public int LevelIndex { get; set; }

	public int Stars { get; set; }

	public long BestScore { get; set; }

	public float BestTime { get; set; }
	#endregion

	#region Implement methods
	/// <summary>
	/// Level 3 gives the id "3".
	/// </summary>
	public override string GetID ()
	{
		return LevelIndex.ToString ();
	}

	/// <summary>
	/// These keys must match the ones in Deserialize, or a value is lost when it is read back.
	/// </summary>
	public override string Serialize ()
	{
		var dict = new Dictionary<string, object>();
		dict.Add ("index", LevelIndex);
		dict.Add ("stars", Stars);
		dict.Add ("best_score", BestScore);
		dict.Add ("best_time", BestTime);
		return Json.Serialize (dict);
	}

	public override void Deserialize(Dictionary<string, object> dict)
	{
		LevelIndex = Parser.GetInt (dict, "index");
		Stars = Parser.GetInt (dict, "stars");
		BestScore = Parser.GetLong (dict, "best_score");
		BestTime = Parser.GetFloat (dict, "best_time");
	}
	#endregion
}
