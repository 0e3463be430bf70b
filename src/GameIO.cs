/*
 * Stores a value as JSON in PlayerPrefs under key.ToString(), then flushes.
 */
using UnityEngine;
using MiniJSON;
using UnityEngine.UI;

public class GameIO {
	public GameIO ()
	{
	}
	
	public void SaveKey( object key, object val )
	{
		PlayerPrefs.SetString(key.ToString(), Json.Serialize(val));
		PlayerPrefs.Save();
	}
}
