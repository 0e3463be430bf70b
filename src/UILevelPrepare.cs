/*
 * Pre-level dialog that shows the target, best score and earned stars from its parameters, then
 * loads the scene for the chosen level.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelPrepare : UIDialogBase {
    public GameObject[] stars;
    public UILabel lblTarget;
    public UILabel lblHighScore;

    int level = 1;

    public override void OnShow(object parameters)
    {
        Dictionary<string, object> data = UIManager.GetUIParams(parameters);
        level = (int)data["index"];
        int nStar = (int)data["star"];
        string target = (string)data["target"];
        long highscore = (long)data["highscore"];

        lblTarget.text = target;
        lblHighScore.text = highscore.ToString();

        for (int i = 0; i < nStar; ++i)
        {
            stars[i].SetActive(true);
        }
    }

    public void Play()
    {
        Hide();
        // Level 12 loads Level_12 when that scene can be loaded, and falls back to Level_x
        // otherwise.
        if (Application.CanStreamedLevelBeLoaded("Level_" + level.ToString()))
        {
            Application.LoadLevel("Level_" + level.ToString());
        }
        else
        {
            Application.LoadLevel("Level_x");
        }
        
    }

    public void Hide()
    {
        UIManager.HideDialog(DialogType.LevelPrepare);
    }

    public void Close()
    {
        Hide();
    }
}
