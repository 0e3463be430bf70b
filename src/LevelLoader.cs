using UnityEngine;

/// <summary>
/// Level loader.
/// </summary>
public class LevelLoader : Singleton<LevelLoader>
{
	/// <summary>
	/// Load level play by level number
	/// </summary>
	/// <param name="level">Level number</param>
	public void Load (int level)
	{
		// The returned level is not kept here.
		Storage.Instance.LoadLevelStruct (level);
	}
}
