using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Content sync manager. Provides method of Updating new contents(level maps, monster) through WWW and download storage.
/// </summary>
public class ContentSyncManager : Singleton<ContentSyncManager>
{

	public int myBunleVersion = 1;			//Version of current bundle resources
	public int lastedVersion = 1;			//New version from server
	public int curMaxLv = 1;				//Maximum level from server
	public TextAsset server;				//Server remote, used to get URL of bundle distribute post.
	
	public List<int> lvForUpdate;			//Distribute level which need update
	public int curDownload;					//Current downloaded
	public WWW downloader;					//WWW loader

	private bool isCancelled = false;		//Downloading is cancelled

	#region Private mothods
	/// <summary>
	/// Kept across scene loads because UpdateLV loads the Update scene while its own loop is still
	/// running.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}
	#endregion

	// Use this for initialization
	void Start ()
	{
		lvForUpdate = new List<int>();
		StartCoroutine (CheckForUpdate());
	}

	#region Public & Exporting Methods
	/// <summary>
	/// Check for update map level from server
	/// </summary>
	/// <returns>Coroutine as seedsheet</returns>
	public IEnumerator CheckForUpdate()
	{
		// Called before the comparison below, which uses myBunleVersion and curMaxLv.
		Storage.Instance.GetBundleVersion();
		Storage.Instance.GetCurMaxLevel();

		// The asset text is a URL that returns a JSON list of entries, each holding a version and
		// a level list.
		WWW w = new WWW(server.text);
		yield return w;
		if(string.IsNullOrEmpty(w.error)) {
			var versionList = MiniJSON.Json.Deserialize(w.text) as List<object>;
			foreach (var version in versionList) {
				var versionDict = version as Dictionary<string, object>;
				var bundleVersion = Parser.GetInt(versionDict, "version");
				// Only newer entries count. With local version 1 and entries 2 and 3, the levels
				// of both are queued and lastedVersion becomes 3. A level listed in two entries is
				// queued twice.
				if(bundleVersion > myBunleVersion) {
					if(lastedVersion < bundleVersion)
						lastedVersion = bundleVersion;

					var lvs = Parser.GetListInt(versionDict, "level");
					foreach (var lv in lvs) {
						lvForUpdate.Add(lv);
						if(curMaxLv < lv)
							curMaxLv = lv;
					}
				}
			}

			if(lvForUpdate.Count > 0)
			{
				UIManager.ShowMessageDialog("New level is available!\nDo you want to update?", "UPDATE", "LATER", "UpdateLevel");
			}
		}
	}

	/// <summary>
	/// Update new level
	/// </summary>
	/// <returns>Coroutine as seedsheet</returns>
	public IEnumerator UpdateLV()
	{
		if(lvForUpdate == null || lvForUpdate.Count == 0) 
			yield break;

		isCancelled = false;
		// Switches to the progress scene before downloading; this object survives the load.
		Application.LoadLevel("Update");

		curDownload = 0;
		foreach (int lv in lvForUpdate)
		{
			if(isCancelled)
				break;

			var lvURL = server.text + "/lv_" + lv;
			// Levels download one at a time, each awaited before the next starts.
			yield return StartCoroutine("DownloadLevel", lvURL);

			curDownload++;

			// Version and max level are saved only after every level has been handled, so a
			// cancelled run leaves them unchanged and the next check offers the update again.
			if(curDownload == lvForUpdate.Count)
			{
				myBunleVersion = lastedVersion;
				lvForUpdate.Clear();

				Storage.Instance.SaveBundleVersion();
				Storage.Instance.SaveCurMaxLevel();

				UIManager.ShowMessageDialog("Update is completed!", "OK", "UpdateComplete");

				break;
			}
		}
	}

	/// <summary>
	/// Downloads the level.
	/// </summary>
	/// <returns>Coroutine as seedsheet</returns>
	/// <param name="url">URL.</param>
	public IEnumerator DownloadLevel(string url)
	{
		downloader = new WWW(url);
		yield return downloader;

		// Forces the progress bar to full once a download finishes.
		if(UIDownloadProgress.Instance != null)	// Use in level editor
			UIDownloadProgress.Instance.progressBar.value = 1;

		// A download that errors or is not a JSON object saves nothing but still counts toward
		// curDownload.
		if(string.IsNullOrEmpty(downloader.error))
		{
			var lvStruct = MiniJSON.Json.Deserialize(downloader.text) as Dictionary<string, object>;
			if(lvStruct != null) {
				var lv = new LevelStruct(lvStruct);
				Storage.Instance.SaveLevelStruct(lv);
			}
		}
	}

	/// <summary>
	/// Cancels the download.
	/// </summary>
	public void CancelDownload() {
		// Stops the running download; UpdateLV sees isCancelled at its next iteration.
		StopCoroutine("DownloadLevel");
		ContentSyncManager.Instance.isCancelled = true;
	}
	#endregion
}
