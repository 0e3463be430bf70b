/*
 * Pause dialog whose buttons all go through Hide, which unpauses the game and closes the dialog;
 * the other buttons then reload the scene or open the main menu.
 */
using UnityEngine;

public class UIPause : UIDialogBase {
    public void Replay()
    {
        Hide();
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void Hide()
    {
        GameManager.Pause(false);
        UIManager.HideDialog(DialogType.Pause);
    }

    public void MainMenu()
    {
        Hide();
        Singleton<Navigator>.Instance.LoadScene(SceneType.MainMenu, true);
    }
}
