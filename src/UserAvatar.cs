/*
 * Shows one friend's avatar. An empty id hides the object; otherwise it stores the id, shows the
 * object and loads the cached texture as its sprite. When the id is the logged-in user's, it
 * renames itself "my_avatar", the name QuestMapController looks up.
 */
using UnityEngine;
using System.Collections;

public class UserAvatar : MonoBehaviour {

	public UI2DSprite sprAvatar;

	public string fbId;

	public void Set(string id)
	{
		if(string.IsNullOrEmpty(id)) {
			gameObject.SetActive(false);
		}
		else {
			fbId = id;
			gameObject.SetActive(true);
			StartCoroutine(LoadImage());

			if(id == FB.UserId)
				name = "my_avatar";
		}
	}

	public IEnumerator LoadImage()
	{
		yield return StartCoroutine(Storage.Instance.LoadTextureFromCache(fbId, (Texture2D texture) => {
			sprAvatar.sprite2D = Storage.Instance.TextureToSprite(texture);
		}));
	}
}
