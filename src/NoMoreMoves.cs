/*
 * On start, bounces the object to double its x and y scale over half a second.
 */
using UnityEngine;

public class NoMoreMoves : MonoBehaviour
{
	void Start ()
	{
		LeanTween.scale(gameObject, Vector3.Scale(gameObject.transform.localScale, new Vector3(2f,2f,1f)), 0.5f, new object[]{"ease", LeanTweenType.easeOutBounce});
	}
}
