/*
 * Level-list dialog that creates or reuses an object named LevelN for each level up to the stored
 * maximum, then shows and positions its LevelItem. Buttons are laid out in two rows that step
 * right by 90 units.
 */
using UnityEngine;

public class UILevelList : UIDialogBase {
    public GameObject root;
    public GameObject lvItemPreb;

    public override void OnShow(object parameters)
    {
        // Create buttons
        int maxLevel = Singleton<Storage>.Instance.GetCurMaxLevel();
        for (int i = 1; i <= maxLevel; ++i)
        {
            string objName = "Level" + i.ToString();
            // Reusing an existing object with that name keeps a reopened dialog from creating
            // duplicate buttons.
            GameObject lvItem = GameObject.Find(objName);
            if (lvItem == null)
            {
                lvItem = NGUITools.AddChild(root, lvItemPreb, objName);
            }
            LevelItem itemScr = lvItem.GetComponent<LevelItem>();
            LevelStruct lvStruct = Singleton<Storage>.Instance.LoadLevelStruct(i);
            // Without a level structure the item is shown with no arguments and keeps its current
            // position.
            if (lvStruct == null)
            {
                itemScr.Show();
            }
            else
            {
                itemScr.Show(i, lvStruct.ScoreToReach);
                GameObject preObj = null;
                Vector3 newPos = Vector3.zero;
                // Level 3 is placed 90 units right of Level2 at y 0, and level 4 is placed 90
                // units right of Level2 at y -90.
                if (i % 2 == 0)
                {
                    preObj = GameObject.Find("Level" + (i-2).ToString());
                    newPos = new Vector3(preObj.transform.localPosition.x + 90, -90, 0);
                }
                else
                {
                    preObj = GameObject.Find("Level" + (i - 1).ToString());
                    newPos = new Vector3(preObj.transform.localPosition.x + 90, 0, 0);
                }
                lvItem.transform.localPosition = newPos;
            }
        }
    }

    public void Hide()
    {
        UIManager.HideDialog(DialogType.LevelList);
    }
}
