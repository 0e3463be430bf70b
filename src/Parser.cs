/*
 * Gives the JSON readers one lookup, Get, which treats a null dictionary like a missing key, so
 * every getter falls back to its empty value instead of throwing. For example, FB.Login passes
 * null when me.json is absent and gets an empty id. The number getters accept text as well as
 * numbers, and they throw only on text or values that will not convert. ParseEnum is the one
 * string extension here.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads values out of the dictionaries MiniJSON gives, where numbers come as long or double.
/// A missing key gives 0, an empty string, or an empty list or dictionary.
/// </summary>
public static class Parser
{
	public static long GetLong(Dictionary<string, object> dict, string key)
	{
		object val = Get(dict, key);
		if(val == null)
			return 0;
		// Numeric text is parsed, so "12" gives 12, but any other text throws rather than giving
		// 0.
		if(val is string)
			return long.Parse((string)val);
		// Convert rounds a double to the nearest whole number, with halves going to the even one,
		// so 2.5 gives 2 and 3.5 gives 4.
		return Convert.ToInt64(val);
	}

	public static int GetInt(Dictionary<string, object> dict, string key)
	{
		return (int)GetLong(dict, key);
	}

	public static float GetFloat(Dictionary<string, object> dict, string key)
	{
		object val = Get(dict, key);
		if(val == null)
			return 0f;
		if(val is string)
			return float.Parse((string)val, System.Globalization.CultureInfo.InvariantCulture);
		return Convert.ToSingle(val);
	}

	public static string GetString(Dictionary<string, object> dict, string key)
	{
		object val = Get(dict, key);
		// Any value that is present is turned into text, so a long 42 gives "42".
		return val == null ? string.Empty : val.ToString();
	}

	public static Dictionary<string, object> GetDict(Dictionary<string, object> dict, string key)
	{
		// A value under the key that is not a dictionary also gives a new, empty dictionary.
		return Get(dict, key) as Dictionary<string, object> ?? new Dictionary<string, object>();
	}

	public static List<int> GetListInt(Dictionary<string, object> dict, string key)
	{
		List<int> result = new List<int>();
		List<object> list = Get(dict, key) as List<object>;
		if(list != null)
			foreach(object val in list)
				result.Add(Convert.ToInt32(val));
		return result;
	}

	public static List<Dictionary<string, object>> GetListDict(Dictionary<string, object> dict, string key)
	{
		List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
		List<object> list = Get(dict, key) as List<object>;
		if(list != null)
			foreach(object val in list)
				result.Add(val as Dictionary<string, object>);
		return result;
	}

	/// <summary>
	/// "LevelList".ParseEnum&lt;DialogType&gt;() gives DialogType.LevelList; an unknown name throws.
	/// </summary>
	public static T ParseEnum<T>(this string value)
	{
		return (T)Enum.Parse(typeof(T), value);
	}

	static object Get(Dictionary<string, object> dict, string key)
	{
		object val;
		// A null dictionary counts as a missing key, which is what gives the empty defaults.
		if(dict != null && dict.TryGetValue(key, out val))
			return val;
		return null;
	}
}
