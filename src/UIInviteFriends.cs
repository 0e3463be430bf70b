/*
 * Invite-friends dialog that queries the Facebook friend list and fills its slots with friends not
 * yet invited. FriendsCallback parses the JSON response's data array and shows each uninvited
 * friend in the next free slot, in order. It then marks the remaining slots up to index 7 as not
 * ready. The busy indicator started in OnShow is stopped on the error, success and exception
 * paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInviteFriends : UIDialogBase {
    public List<UIFriendItem> friendUIs;

    public override void OnShow(object parameters)
    {
        UIManager.Busy(true);
        FBAPI.Instance.QueryFriends(FriendsCallback);
    }

    public void Refresh()
    {
        FBAPI.Instance.QueryFriends(FriendsCallback);
    }

    public void Hide()
    {
        UIManager.HideDialog(DialogType.InviteFriends);
    }


    public void FriendsCallback(FBResult result)
    {
        // Some error occurred
        if (result.Error != null)
        {
            UIManager.Busy(false);
            return;
        }

        Dictionary<string, object> jsonObj = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
        try
        {
            List<Dictionary<string, object>> accs = Parser.GetListDict(jsonObj, "data");
            int counter = 0;
            foreach (Dictionary<string, object> account in accs)
            {
                UserFriend target = new UserFriend(account);
                if (Singleton<Storage>.Instance.IsFriendAlreadyInvited(target.id))
                {
                    continue;
                }
                else
                {
                    friendUIs[counter].Show(target);
                    ++counter;
                }
            }

            // Slots after the filled ones, up to a fixed count of eight, show a placeholder name
            // and refuse clicks.
            for (int i = counter; i < 8; ++i)
            {
                friendUIs[i].NotReady();
            }

            UIManager.Busy(false);
        }
        catch
        {
            UIManager.Busy(false);
            Debug.LogWarning("Some error occurred!");
        }
    }
}
