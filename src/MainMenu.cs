/*
 * Main menu button handlers that open the options dialog or load the quest scene.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public void ShowOption()
    {
        UIManager.ShowDialog(DialogType.Option);
    }

    public void LevelList()
    {
        Singleton<Navigator>.Instance.LoadScene(SceneType.Quest, true);
    }
}
