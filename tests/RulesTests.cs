/*
 * Checks game helpers directly in the test process, without starting the game: Parser reading
 * MiniJSON output, CircleBrush containment, and GameIO saving into PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// The parsed top level is cast to a dictionary, so the text must be a JSON object.
	/// </summary>
	static Dictionary<string, object> Json(string text) { return (Dictionary<string, object>)MiniJSON.Json.Deserialize(text); }

	[Fact]
	public void ParserReadsEveryNumberType()
	{
		// Covers an integer above int range, a whole number written with a decimal point, numbers
		// given as strings, and a list that mixes both number forms.
		Dictionary<string, object> d = Json("{\"l\":12345678901,\"d\":2.0,\"s\":\"7\",\"f\":\"1.5\",\"list\":[1,2.0]}");
		Assert.Equal(12345678901L, Parser.GetLong(d, "l"));
		Assert.Equal(2, Parser.GetInt(d, "d"));
		Assert.Equal(7, Parser.GetInt(d, "s"));
		Assert.Equal(1.5f, Parser.GetFloat(d, "f"));
		Assert.Equal(new List<int> { 1, 2 }, Parser.GetListInt(d, "list"));
	}

	[Fact]
	public void ParserGivesEmptyValuesForMissingKeys()
	{
		Dictionary<string, object> d = Json("{}");
		Assert.Equal(0, Parser.GetInt(d, "x"));
		Assert.Equal(0f, Parser.GetFloat(d, "x"));
		Assert.Equal("", Parser.GetString(d, "x"));
		Assert.Empty(Parser.GetListInt(d, "x"));
		Assert.Empty(Parser.GetDict(d, "x"));
		// A null dictionary also yields an empty list.
		Assert.Empty(Parser.GetListDict(null, "x"));
	}

	[Fact]
	public void CircleContainsOnlyPointsStrictlyInside()
	{
		CircleBrush c = new CircleBrush(new Vector2(1, 1), 2);
		// (2,2) is about 1.41 from (1,1), (3,1) exactly 2 and (2.5,2.5) about 2.12, so with 2 as
		// the limit only the first point counts.
		Assert.True(c.Contain(new Vector2(2, 2)));
		Assert.False(c.Contain(new Vector2(3, 1)));
		Assert.False(c.Contain(new Vector2(2.5f, 2.5f)));
	}

	[Fact]
	public void SaveKeyKeepsTheValue()
	{
		// Each run uses a fresh folder. The value is still read back, as the text 5, after that
		// folder has been deleted.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
		new GameIO().SaveKey("k", 5);
		Directory.Delete(Application.persistentDataPath, true);
		Assert.Equal("5", PlayerPrefs.GetString("k"));
	}
}
