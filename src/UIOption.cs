/*
 * Options dialog that shows the saved music and sound-effect settings on its toggles when opened;
 * HideAndSave stores both values before closing, while Hide closes without saving.
 */
using UnityEngine;

public class UIOption : UIDialogBase {
    public UIToggle toggleBGM;
    public UIToggle toggleSFX;

    public override void OnShow(object parameters)
    {
        toggleBGM.value = Singleton<Storage>.Instance.LoadBGMSetting();
        toggleSFX.value = Singleton<Storage>.Instance.LoadSFXSetting();
    }

    public void Hide()
    {
        UIManager.HideDialog(DialogType.Option);
    }

    public void HideAndSave()
    {
        Singleton<Storage>.Instance.SaveBGMSetting(toggleBGM.value);
        Singleton<Storage>.Instance.SaveSFXSetting(toggleSFX.value);
        Hide();
    }
}
