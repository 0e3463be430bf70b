/*
 * Refreshes a coin label on every frame from the stored user info, once that info exists.
 */
using UnityEngine;

public class UserCoin : MonoBehaviour {
    public UILabel lblCoin;

    void Update()
    {
        if (Singleton<Storage>.Instance.UserInfo != null)
        {
            lblCoin.text = "Coin: " + Singleton<Storage>.Instance.UserInfo.CoinNum;
        }
    }
}
