/*
 * Message dialog created by UIManager.ShowMessageDialog, with either a two-button or a
 * single-button layout. Button callbacks are passed as method names and bound to this component
 * with NGUI EventDelegate, so they must name methods here such as Hide, UnlockLastedLevel or
 * ShowLevelList. An empty callback falls back to Hide, which pops the manager's dialog stack and
 * destroys the dialog.
 */
using UnityEngine;

public class UIMessageDialog : MonoBehaviour {
    public UIButton btn1;
    public UIButton btn2;
    public UIButton btn3;

    public UILabel lblButton3;
    public UILabel lblButton1;
    public UILabel lblButton2;
    public UILabel lblMessage;

    public void Show(string dlgButton1, string dlgButton2, string message, string callback1, string callback2 = "")
    {
        if (lblButton1 != null)
        {
            lblButton1.text = dlgButton1;
        }
        if (lblButton2 != null)
        {
            lblButton2.text = dlgButton2;
        }

        lblMessage.text = message;
        btn1.onClick.Add(new EventDelegate(this, callback1));

        if (callback2 != string.Empty)
        {
            btn2.onClick.Add(new EventDelegate(this, callback2));
        }
        else
        {
            btn2.onClick.Add(new EventDelegate(this, "Hide"));
        }
    }

    public void Show(string dlButton, string message, string callback = "")
    {
        // The single-button layout hides the first two buttons and uses only the third.
        btn1.gameObject.SetActive(false);
        btn2.gameObject.SetActive(false);
        btn3.gameObject.SetActive(true);
        if (lblButton3 != null)
        {
            lblButton3.text = dlButton;
        }

        lblMessage.text = message;

        if (callback != string.Empty)
        {
            btn3.onClick.Add(new EventDelegate(this, callback));
        }
        else
        {
            btn3.onClick.Add(new EventDelegate(this, "Hide"));
        }
    }

    public void Hide()
    {
        UIManager.Pop();
        NGUITools.Destroy(gameObject);
    }

    public void UpdateLevel()
    {
        Singleton<ContentSyncManager>.Instance.StartCoroutine(Singleton<ContentSyncManager>.Instance.UpdateLV());
        Hide();
    }

    public void UpdateComplete()
    {
        Application.LoadLevel("MainMenu");
    }

    public void CancelUpdate()
    {
        Application.LoadLevel("MainMenu");
    }

    public void UnlockLastedLevel()
    {
        // Hidden before the next dialog is shown, so that Pop removes this dialog's stack entry
        // and not the new one's.
        Hide();
        UIManager.ShowMessageDialog("Level is unlocked!", "OK", "ShowLevelList");
        // Unlocking raises CurLevel, saves a new LevelData for it and charges 1000 coins, which
        // matches the coin check in UILevelItem.
        Singleton<Storage>.Instance.UserInfo.CurLevel++;
        LevelData updateLv = new LevelData(Singleton<Storage>.Instance.UserInfo.CurLevel);
        Singleton<Storage>.Instance.SaveLevel(updateLv);

        Singleton<Storage>.Instance.UserInfo.CoinNum -= 1000;
        Singleton<Storage>.Instance.SaveUserInfo();

        QuestMapController.UnlockLastedLevel();
    }

    public void ShowLevelList()
    {
        Hide();
        // Goes to the quest scene only when the loaded scene is not already named Quest.
        if (Application.loadedLevelName != "Quest")
        {
            Singleton<Navigator>.Instance.LoadScene(SceneType.Quest, true);
        }
    }
}
