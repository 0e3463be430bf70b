/*
 * Toggle button that spreads the other transforms out to fixed local positions by index, or
 * gathers them back to one shared position, with each move a 0.25-second linear iTween.
 */
using UnityEngine;

public class UIShowMoreFriends : MonoBehaviour {

    public Transform[] others;
    public bool isShow;

    void OnClick()
    {
        if (isShow)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    public void Show()
    {
        isShow = true;
        
        for (int i = 0; i < others.Length; ++i )
        {
            // Stopping the current tween first lets a quick second tap reverse a move that is
            // still in progress.
            iTween.Stop(others[i].gameObject);
            Vector3 newPos = Vector3.zero;
            // Only indices 0 to 2 have target positions; any further entry moves to the local
            // origin.
            switch (i)
            {
                case 0:
                    newPos = new Vector3(248, 60, 0);
                    break;
                case 1:
                    newPos = new Vector3(115, 196, 0);
                    break;
                case 2:
                    newPos = new Vector3(248, 196, 0);
                    break;
            }

            iTween.MoveTo(others[i].gameObject, iTween.Hash(
                "position", newPos,
                "islocal", true,
                "time", 0.25f,
                "easetype", "linear"
                ));
        }
    }

    public void Hide()
    {
        isShow = false;

        foreach (Transform other in others)
        {
            iTween.Stop(other.gameObject);
            iTween.MoveTo(other.gameObject, iTween.Hash(
                "position", new Vector3(125, 70, 0),
                "islocal", true,
                "time", 0.25f,
                "easetype", "linear"
                ));
        }
    }

}
