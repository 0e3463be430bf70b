// Stand-in for the LeanTween tweening library: scale only, handed to the iTween stand-in.
using UnityEngine;

public enum LeanTweenType { easeOutBounce }

public static class LeanTween
{
	public static void scale(GameObject target, Vector3 to, float time, object[] options)
	{
		iTween.ScaleTo(target, to, time);
	}
}
