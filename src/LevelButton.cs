/*
 * A clickable level button whose GameObject name is both the text it shows and the scene index it
 * loads.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public int levelNo;

	// Use this for initialization
	void Start () {
		this.transform.FindChild("Text").GetComponent<TextMesh>().text = this.name;
	}

	void OnMouseDown()
	{
		// int.Parse throws if the object's name is not a whole number.
		Application.LoadLevel(int.Parse(this.name));
	}
}
