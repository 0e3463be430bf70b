/*
 * One friend slot in the invite list. Show fills in the name, stores the friend's id and starts
 * loading the avatar, and a click sends a Facebook app request to that single id. isReady blocks a
 * second request while one is pending or after one succeeded. InviteResult sets it again only when
 * the dialog was cancelled; on success it grants 1000 coins, saves the user info and records the
 * friend as invited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFriendItem : MonoBehaviour {

    public UITexture avatar;
    public UILabel lblName;
    public bool isReady = false;

    /// <summary>
    /// A one-element array because FB.AppRequest is given its recipients as an array; Show
    /// overwrites slot 0.
    /// </summary>
    private string[] fbID = new string[1];

    private void OnClick()
    {
        if (!isReady)
        {
            UIManager.ShowMessageDialog("Cannot invite user more than one times!", "OK", string.Empty);
            return;
        }

        FB.AppRequest(
            "Hey! I got a new great game, beat my score here!",
            fbID,
            null,
            null,
            1,
            "Hey!",
            "Candy invitation",
            InviteResult
        );

        // Cleared before the callback arrives, so further taps during the request are rejected.
        isReady = false;
    }


    public void Show(UserFriend friend)
    {
        lblName.text = friend.firstName;
        fbID[0] = friend.id;
        isReady = true;
        StartCoroutine(LoadImage(friend.avatar));
    }

    public void NotReady()
    {
        lblName.text = "???";
        isReady = false;
    }

    IEnumerator LoadImage(string url)
    {
        WWW w = new WWW(url);
        yield return w;

        avatar.mainTexture = w.texture;
    }

    public void InviteResult(FBResult result)
    {
        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Text);
            // A cancellation comes back without an error, so it is detected by matching these
            // exact response texts, and the slot is made ready again.
            if (result.Text == "{\"cancelled\":true}" || result.Text == "{\"error_code\":\"4201\",\"error_message\":\"User+canceled+the+Dialog+flow\"}")
            {
                isReady = true;
                return;
            }

            Singleton<Storage>.Instance.UserInfo.CoinNum += 1000;
            Singleton<Storage>.Instance.SaveUserInfo();
            Singleton<Storage>.Instance.SaveInvitedFriend(fbID[0]);

            UIManager.ShowMessageDialog("Invite friend succuesfull!\nYou rewarded 1000 coin.", "OK", string.Empty);
        }
    }
}
