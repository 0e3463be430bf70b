/*
 * Level-failed dialog whose buttons close it and then either reload the current scene or load the
 * quest scene.
 */
using UnityEngine;

public class UILevelFailed : UIDialogBase {
    public override void OnShow(object parameters)
    {

    }


    public void Hide()
    {
        UIManager.HideDialog(DialogType.LevelFail);
    }

    public void Replay()
    {
        Hide();
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void LevelList()
    {
        Hide();
        Singleton<Navigator>.Instance.LoadScene(SceneType.Quest, true);
    }
}
