/*
 * One level button on the level list. Show looks up the saved LevelData for its level; a missing
 * record means the level is locked, so the button is grayed out and its number hidden. Otherwise
 * the earned star graphic and the score target are loaded. Clicking an unlocked level opens the
 * prepare dialog with its index, stars, target and best score, and sets it as the current level.
 * Clicking a locked level either refuses or offers to unlock it for 1000 coins.
 */
using UnityEngine;

public class UILevelItem : MonoBehaviour {
    public UIButton button;
    public int level;
    public UILabel lblLevel;

    public GameObject[] lvStar;     // Displays
    public string strTarget;           // Displays
    public LevelStruct lvStruct;
    public LevelData lvData;

    public UserAvatar[] friendAvars;

    public bool isUnlocked;


    public void Show(int lv)
    {
        button = GetComponent<UIButton>();
        level = lv;
        lvData = Singleton<Storage>.Instance.GetLevel(lv);
        if (lvData == null)
        {
            button.defaultColor = Color.gray;
            isUnlocked = false;
            lblLevel.gameObject.SetActive(false);
            return;
        }
        else
        {
            button.defaultColor = Color.white;
            isUnlocked = true;
            lblLevel.gameObject.SetActive(true);
        }

        // Load Stars
        for (int i = 0; i < lvStar.Length; ++i)
        {
            // Only the star whose position equals the star count is active; for example, 2 stars
            // enables lvStar[1] alone.
            if (i + 1 == lvData.Stars) lvStar[i].SetActive(true);
            else lvStar[i].SetActive(false);
        }

        // Load target
        lvStruct = Singleton<Storage>.Instance.LoadLevelStruct(level);
        strTarget = lvStruct.ScoreToReach.ToString();
    }

    void OnClick()
    {
        if (isUnlocked)
        {
            UIManager.HideDialog(DialogType.LevelList);
            UIManager.ShowDialog(DialogType.LevelPrepare, UIManager.Parameterize(
                    "index", level,
                    "star", lvData.Stars,
                    "target", strTarget,
                    "highscore", lvData.BestScore
                ));

            GameManager.current_level = lvData;


        }
        else
        {
            // Only the level right after the current one can be bought; with CurLevel 4, level 5
            // is offered and level 6 is refused.
            if (level > Singleton<Storage>.Instance.UserInfo.CurLevel+1)
            {
                UIManager.ShowMessageDialog("Please unlock previous level before unlock this level!", "OK", string.Empty);
            }
            else
            {
                if (Singleton<Storage>.Instance.UserInfo.CoinNum < 1000)
                {
                    UIManager.ShowMessageDialog("Not enough coin to unlock this level!", "OK", string.Empty);
                }
                else
                {
                    UIManager.HideDialog(DialogType.LevelList);
                    // The named handlers are methods on UIMessageDialog, called on YES and NO.
                    UIManager.ShowMessageDialog("Do you want to unlock this level with 1000 coin?", "YES", "NO", "UnlockLastedLevel", "ShowLevelList");
                }
            }
        }
    }

    void Update()
    {
        // Keeps a locked button gray on every frame.
        if (!isUnlocked && button != null)
        {
            button.defaultColor = Color.gray;
        }
    }
}
