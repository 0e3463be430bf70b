/*
 * Holds a level's layout and rules (board size, cell size, padding, moves, time and target score)
 * and maps them to and from a JSON dictionary. Downloaded level data is turned into one of these,
 * and LevelXStarter copies its values into the board and the win conditions.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Level struct.
/// </summary>
public class LevelStruct : ModelSerializer {

	#region Constructors
	public LevelStruct ()
	{
	}

	/// <summary>
	/// Fills every property from the dictionary through Deserialize.
	/// </summary>
	public LevelStruct (Dictionary<string, object> dict)
	{
		Deserialize (dict);
	}
	#endregion
	
	#region Properties
	public string Id {get; set;}
	public int Level { get; set; }
	public int BoardWidth { get; set; }
	public int BoardHeight { get; set; }
	public float Size { get; set; }
	public float PaddingPercentage { get; set; }
	public int MoveGiven { get; set; }
	public float TimeGiven { get; set; }
	public int ScoreToReach { get; set; }
	#endregion

	#region Implement methods
	/// <summary>
	/// The id comes from the "id" key rather than from Level, unlike LevelData, which is keyed by
	/// its index.
	/// </summary>
	public override string GetID ()
	{
		return Id;
	}

	/// <summary>
	/// Each key here must match the one in Deserialize. For example, Level goes under "lv" and
	/// ScoreToReach under "target_score", and renaming only one side loses that value when it is
	/// read back.
	/// </summary>
	public override string Serialize ()
	{
		var dict = new Dictionary<string, object> ();
		dict.Add ("id", Id);
		dict.Add ("lv", Level);
		dict.Add ("width", BoardWidth);
		dict.Add ("height", BoardHeight);
		dict.Add ("size", Size);
		dict.Add ("padding", PaddingPercentage);
		dict.Add ("time", TimeGiven);
		dict.Add ("moves", MoveGiven);
		dict.Add ("target_score", ScoreToReach);

		return Json.Serialize (dict);
	}

	public override void Deserialize(Dictionary<string, object> dict)
	{
		Id = Parser.GetString (dict, "id");
		Level = Parser.GetInt (dict, "lv");
		BoardWidth = Parser.GetInt (dict, "width");
		BoardHeight = Parser.GetInt (dict, "height");
		Size = Parser.GetFloat (dict, "size");
		PaddingPercentage = Parser.GetFloat(dict, "padding");
		TimeGiven = Parser.GetFloat (dict, "time");
		MoveGiven = Parser.GetInt (dict, "moves");
		ScoreToReach = Parser.GetInt (dict, "target_score");
	}
	#endregion
}
