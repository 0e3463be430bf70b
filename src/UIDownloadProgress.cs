/*
 * Each frame shows how many levels ContentSyncManager has downloaded out of those queued, and sets
 * the bar from the current download's progress. Cancelling stops the download and shows a message.
 */
using UnityEngine;

public class UIDownloadProgress : Singleton<UIDownloadProgress> {

	public UIProgressBar progressBar;
	public UILabel lblProgress;
	
	// Update is called once per frame
	void Update () {
		// Instance returns null only once the application is quitting; otherwise the getter finds
		// or creates one.
		if (ContentSyncManager.Instance != null)
		{
			lblProgress.text = string.Format("Downloading new level... ({0}/{1})"
			                                 , ContentSyncManager.Instance.curDownload, ContentSyncManager.Instance.lvForUpdate.Count);
			progressBar.value = ContentSyncManager.Instance.downloader.progress;
		}
	}

	public void CancelUpdate ()
	{
		ContentSyncManager.Instance.CancelDownload ();

		UIManager.ShowMessageDialog("Update is manual cancelled!", "OK", "CancelUpdate");
	}
}
