// Stand-in for the NGUI user-interface library: widgets hold what a player would see (text,
// toggle value, progress, sprite name, colour, image); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIProgressBar : UIWidget
{
	public float value;
}

public class UIPanel : MonoBehaviour
{
	public int depth;
}

/// <summary>A click runs the onClick delegates.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white;
	public GameObject tweenTarget;

	void OnClick()
	{
		foreach (EventDelegate del in onClick.ToArray()) del.Execute();
	}
}

/// <summary>A click flips the value.</summary>
public class UIToggle : MonoBehaviour
{
	public bool value = true;

	void OnClick()
	{
		value = !value;
	}
}

/// <summary>Calls the named method of its target.</summary>
public class EventDelegate
{
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target != null) Engine.Call(target, methodName);
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab, string name)
	{
		GameObject go = AddChild(parent, prefab);
		go.name = name;
		return go;
	}

	public static void Destroy(Object obj)
	{
		Object.Destroy(obj);
	}
}

/// <summary>Moves the panel to the spot.</summary>
public class SpringPanel : MonoBehaviour
{
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		go.transform.localPosition = pos;
		return go.GetComponent<SpringPanel>();
	}
}

/// <summary>Turns the object's button to the colour once the duration is over.</summary>
public class TweenColor : MonoBehaviour
{
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		Engine.After(duration, () => { UIButton button = go.GetComponent<UIButton>(); if (button != null) button.defaultColor = color; });
		return go.GetComponent<TweenColor>();
	}
}
